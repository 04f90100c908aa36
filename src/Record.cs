/*
 * Shows the player's game records one page at a time. On enable outside client mode, it requests
 * the current page with the session, and on success it rebuilds one row per record from a prefab.
 * recordPage and maxRecordPage come from the server's page info and limit which pages the previous
 * and next methods can request.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Record : MonoBehaviour
{

    public Transform vRecords;
    public GameObject recordPrefab;
    private int recordPage = 1;
    private int maxRecordPage = 1;
    /// <summary>
    /// Sent as pagesize with each request, so the server returns at most five records per page.
    /// </summary>
    private readonly int recordPageSize = 5;

    void Start()
    {
    }

    void OnEnable()
    {
        if (!Global.IsClient)
        {
            StartCoroutine(OnLoadRecord(recordPage));
        }
    }

    //加载游戏记录
    private IEnumerator OnLoadRecord(int page)
    {
        // Pages outside 1 to maxRecordPage do nothing. From page 1, "previous" asks for 0 and is
        // ignored, and before the first reply only page 1 can load.
        if (page > 0 && page <= maxRecordPage)
        {
            UIHelper.ShowProgressHUD(null, string.Empty);
            WWWForm form = new WWWForm();
            form.AddField("pageindex", page);
            form.AddField("pagesize", recordPageSize);
            var www = HttpConnect.Instance.HttpRequestWithSession(ConnectDefine.GAME_RECORD_URL, form);
            yield return www;
            HttpResult result = HttpConnect.Instance.BaseResult(www);
            UIHelper.HideProgressHUD();
            if (result.resultType == HttpResult.ResultType.Sucess)
            {
                UpdateRecord((JSONObject)result.resultObject);
            }
            else
            {
                UIHelper.ShowMessage(result.resultObject as string, 1f);
            }
        }

    }

    //上一页
    private void OnClickLastRecord()
    {
        int page = recordPage - 1;
        StartCoroutine(OnLoadRecord(page));
    }

    //下一页
    private void OnClickNextRecord()
    {
        int page = recordPage + 1;
        StartCoroutine(OnLoadRecord(page));
    }

    //更新记录
    private void UpdateRecord(JSONObject obj)
    {
        recordPage = (int)obj["page"]["pageindex"].n;
        // A page count below 1 is raised to 1, so page 1 stays loadable even when there are no
        // records.
        maxRecordPage = Mathf.Max(1, (int)obj["page"]["pagecount"].n);
        ZentezaTools.ClearChildren(vRecords);
        List<JSONObject> info = obj["data"].list;
        int count = 0;
        foreach (JSONObject data in info)
        {
            // The first null entry ends the list, and any entries after it are skipped.
            if (data.type == JSONObject.Type.NULL)
            {
                break;
            }
            GameObject kRecord = GameObject.Instantiate(recordPrefab) as GameObject;
            kRecord.transform.parent = vRecords;
            // Rows are placed 100 units apart going down, so row 2 sits at y -200.
            kRecord.transform.localPosition = new Vector3(0, count * -100, 0);
            kRecord.transform.localScale = Vector3.one;
            string endTime = data["end_time"].str;
            // Keeps only the first ten characters of the end time.
            if (endTime.Length > 10)
            {
                endTime = endTime.Substring(0, 10);
            }
            (kRecord.transform.Find("Label_0").GetComponent(typeof(UILabel)) as UILabel).text = data["game_type"].str + data["room_type"].str;
            (kRecord.transform.Find("Label_1").GetComponent(typeof(UILabel)) as UILabel).text = data["win_money"].str;
            (kRecord.transform.Find("Label_2").GetComponent(typeof(UILabel)) as UILabel).text = data["start_money"].str;
            (kRecord.transform.Find("Label_3").GetComponent(typeof(UILabel)) as UILabel).text = data["end_money"].str;
            (kRecord.transform.Find("Label_4").GetComponent(typeof(UILabel)) as UILabel).text = endTime;
            // Odd rows hide their translucent backing, so row shading alternates.
            if (count % 2 != 0)
                kRecord.transform.Find("translucence").gameObject.SetActive(false);
            count++;
        }
    }
}
