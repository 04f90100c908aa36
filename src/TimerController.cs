/*
 * Runs named one-shot and repeating callbacks from Unity's Update, with one timer per key. Adds
 * and deletes are queued in addList and deleteList and applied at the start of the next Update,
 * deletes first, so callbacks can add or delete timers while timeDic is being enumerated. A timer
 * counts from Time.time at the moment it is added, not from when it is merged into timeDic.
 */
using System.Collections.Generic;
using UnityEngine;

public class TimerController : MonoBehaviour
{
    private static TimerController controller;

    private Dictionary<string, Timer> timeDic;
    private Dictionary<string, Timer> addList;
    private List<string> deleteList;

    /// <summary>
    /// Looks for a controller in the scene on first use, and creates one on a new GameObject if
    /// none exists.
    /// </summary>
    public static TimerController Instance
    {
        get
        {
            if (controller == null)
            {
                controller = FindObjectOfType<TimerController>();
                if (controller == null)
                {
                    var timer = new GameObject("TimerController");
                    controller = timer.AddComponent<TimerController>();
                }
            }
            return controller;
        }
    }

    void Awake()
    {
        // A second controller that wakes after Instance has been resolved to another one removes
        // only this component and never builds its own tables.
        if (controller != null && controller != this)
        {
            Destroy(this);
            return;
        }

        timeDic = new Dictionary<string, Timer>();
        addList = new Dictionary<string, Timer>();
        deleteList = new List<string>();
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Deletes run before adds. When a one-shot callback re-adds its own key, the next Update
        // removes the old entry and then inserts the new timer, so the re-added timer survives.
        if (deleteList != null && deleteList.Count > 0)
        {
            for (int i = 0, max = deleteList.Count; i < max; i++)
            {
                string timerName = deleteList[i];
                if (timeDic.ContainsKey(timerName))
                {
                    timeDic[timerName] = null;
                    timeDic.Remove(timerName);
                }
            }
            deleteList.Clear();
        }

        if (addList != null && addList.Count > 0)
        {
            foreach (KeyValuePair<string, Timer> item in addList)
            {
                if (!string.IsNullOrEmpty(item.Key) && item.Value != null)
                {
                    if (timeDic.ContainsKey(item.Key))
                    {
                        // An add for a key that already exists replaces the running timer.
                        timeDic[item.Key] = item.Value;
                    }
                    else
                    {
                        timeDic.Add(item.Key, item.Value);
                    }
                }
            }
            addList.Clear();
        }

        if (timeDic != null && timeDic.Count > 0)
        {
            foreach (Timer timer in timeDic.Values)
            {
                timer.Refresh();
            }
        }
    }

    public void DeleteTimer(string timerName)
    {
        if (string.IsNullOrEmpty(timerName))
        {
            return;
        }

        deleteList.Add(timerName);
    }

    /// <summary>
    /// A null or empty prefix deletes every running timer; otherwise only keys starting with the
    /// prefix are deleted. Timers still waiting in addList are untouched, and deletions take effect
    /// on the next Update.
    /// </summary>
    public void Clear(string prefix = null)
    {
        if (timeDic == null || timeDic.Count == 0)
        {
            return;
        }

        foreach(string key in timeDic.Keys)
        {
            if (!string.IsNullOrEmpty(prefix))
            {
                if (key.StartsWith(prefix))
                {
                    DeleteTimer(key);
                }
            }
            else
            {
                DeleteTimer(key);
            }
        }
    }

    public void AddNormalTimer(string key, float delay, CallBack callBack, params object[] args)
    {
        AddTimer(this, key, Type.Normal, Time.time, delay, callBack, args);
    }

    public void AddRepeatTimer(string key, float delay, CallBack callBack, params object[] args)
    {
        AddTimer(this, key, Type.Repeat, Time.time, delay, callBack, args);
    }

    void AddTimer(TimerController controller, string key, Type type, float start, float delay, CallBack callBack, object[] args)
    {
        Timer timer = new Timer(controller, key, type, start, delay, callBack, args);
        // If the same key is added twice in one frame, only the latest timer is kept.
        if (addList.ContainsKey(key))
        {
            addList.Remove(key);
        }
        addList.Add(key, timer);
    }

    public delegate void CallBack(params object[] args);

    public enum Type
    {
        Normal,
        Repeat
    }

    class Timer
    {
        private TimerController controller;
        private string timerName;
        private Type timerType;
        private float startTime;
        private float delay;
        private CallBack callBack;
        private object[] args;

        public Timer(TimerController controller, string timerName, Type timerType, float startTime, float delay, CallBack callBack, object[] args)
        {
            this.controller = controller;
            this.timerName = timerName;
            this.timerType = timerType;
            this.startTime = startTime;
            this.delay = delay;
            this.callBack = callBack;
            this.args = args;
        }

        public Timer(string timerName, Type timerType, float startTime, float delay, CallBack callBack, object[] args)
        {
            this.controller = TimerController.Instance;
            this.timerName = timerName;
            this.timerType = timerType;
            this.startTime = startTime;
            this.delay = delay;
            this.callBack = callBack;
            this.args = args;
        }

        /// <summary>
        /// Example: a timer added at Time.time 10 with delay 2.5 fires on the first frame where
        /// Time.time reaches 12.5.
        /// </summary>
        public float RemainTime { get { return delay + startTime - Time.time; } }

        public void Refresh()
        {
            if (RemainTime > 0)
            {
                return;
            }

            if (callBack != null)
            {
                callBack(args);
            }

            // One-shot timers queue their own deletion. Repeating timers restart from the current
            // time, so any frame overshoot is added to the interval.
            if (timerType == Type.Normal)
            {
                controller.DeleteTimer(timerName);
            }
            else if (timerType == Type.Repeat)
            {
                startTime = Time.time;
            }
        }

    }
}
