/*
 * One class for both apps; Instance finds or makes the persistent "OutLog" object.
 * Captures Unity log output and appends it to a text file named for the current day in the
 * StreamingAssets folder. Start sets the path and subscribes HandleLog to
 * Application.logMessageReceived. HandleLog only buffers entries in memory, and Update writes the
 * buffer to disk about every 0.3 seconds, so logging calls never touch the disk themselves. The
 * static Log method keeps a separate short rolling list of recent lines in memory.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Text;

public class OutLog : MonoBehaviour {

    private static OutLog _instance;

    public static OutLog Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = GameObject.Find("OutLog");
                if (go == null)
                {
                    go = new GameObject("OutLog");
                }
                _instance = go.GetComponent<OutLog>();
                if (_instance == null)
                {
                    _instance = go.AddComponent<OutLog>();
                }
            }
            return _instance;
        }
    }


    private static List<string> mLines = new List<string>();
    private List<string> mWriteTxt = new List<string>();
    private static string windowText = string.Empty;
    private string path = string.Empty;
    private float keepTime = 0.3f;
  
    private void Path()
    {
        // The date is taken once, in Start, so a session that runs past midnight keeps appending
        // to the earlier day's file.
        string timeName = "/OutLog" + DateTime.Now.ToString("yyyyMMdd") + ".txt";
        this.path = Application.dataPath+"/StreamingAssets" + timeName;
    }

	// Use this for initialization
	void Start ()
    {
        Path();
        Application.logMessageReceived += HandleLog;
        DontDestroyOnLoad(this.gameObject);
    }
	
	// Update is called once per frame
	void Update () {
      
        // Until Start has set the path, nothing is written and entries keep building up in memory.
        if(string.IsNullOrEmpty(path))
        {
            return;
        }

        // The timer counts down from 0.3 s. Only on the frame it reaches zero or below does it
        // reset and fall through to the write.
        if(keepTime <= 0)
        {
            keepTime = 0.3f;
        }
        else
        {
            keepTime -= Time.deltaTime;
            return;
        }

        if (mWriteTxt.Count > 0)
        {

            // The list is copied and emptied before writing, so each buffered entry reaches the
            // file once. The file is opened in append mode as UTF-8.
            string[] temp = mWriteTxt.ToArray();
            mWriteTxt.Clear();
            using (StreamWriter writer = new StreamWriter(path, true, Encoding.UTF8))
            {
                foreach (string item in temp)
                {
                    writer.WriteLine(item);
                }
                writer.Close();
            }
        }
    }

    void HandleLog(string logString, string stackTrace, LogType type)
    {
        string log = string.Empty;
        //过滤部分log
        if (type == LogType.Exception || type == LogType.Error)
        {
            // Errors and exceptions keep their stack trace on the following lines; plain logs keep
            // only the message.
            log = type + "__"+logString+Environment.NewLine + stackTrace;
        }
        else if (type == LogType.Log)
        {
            log = type + "__"+ logString;
        }

        if (!string.IsNullOrEmpty(log))
        {
            mWriteTxt.Add(log);
        }
    }


    /// <summary>
    /// 运行时打印
    /// </summary>
    /// <param name="objs"></param>
    static public void Log(params object[] objs)
    {
        string text = string.Empty;

        // Joins the arguments with ", ". Example: Log(1, "a") gives "1, a".
        for (int i = 0; i < objs.Length; ++i)
        {
            if (i == 0)
                text += objs[i].ToString();
            else text += ", " + objs[i].ToString();
        }

        if (Application.isPlaying)
        {
            // The check runs before the add, so the list holds at most 21 lines. Lines are stored
            // only while the application is playing.
            if (mLines.Count > 20) mLines.RemoveAt(0);
            mLines.Add(text);
        }
    }

    void OnGUI()
    {
    }
   

}
