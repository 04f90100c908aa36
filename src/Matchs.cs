/*
 * Fetches the list of match rooms over HTTP each time the object is enabled, builds one cell per
 * room from a template under a grid, and, when a cell's button is clicked, stores that room in
 * Match_Global and then shows or creates the match info panel. The loaded list in matchRooms is
 * shared by the loader and the click handler. The click handler finds the room by the list index
 * written into the button's name. LoadMatchRooms needs the template and grid that Start looks up.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Matchs : MonoBehaviour
{

    private List<GameRoom> matchRooms;
    private GameObject matchPrefab;
    private Transform vMatch;
    /// <summary>
    /// Sent as the room_type query value exactly as written, a comma-separated list in one
    /// parameter.
    /// </summary>
    private readonly string roomType = "6,7,14";

    void Start()
    {
        matchPrefab = transform.Find("matchs/match_cell").gameObject;
        vMatch = transform.Find("matchs/Grid");

        UIEventListener.Get(transform.FindChild("Button_close").gameObject).onClick = ButtonCloseHandle;
    }

    void OnEnable()
    {
        StartCoroutine(DoLoadMatchRooms());
    }

    private IEnumerator DoLoadMatchRooms()
    {
        UIHelper.ShowProgressHUD(null, string.Empty);
        System.Random ro = new System.Random();
        // The random double at the end makes each request URL different from the last. The minv
        // and maxv bounds are fixed in the query.
        string url = ConnectDefine.ROOM_LIST_URL + PlatformGameDefine.game.GameID + "/?room_type=" + roomType + "&minv=20000&maxv=39999&" + ro.NextDouble();
        var www = HttpConnect.Instance.HttpRequest(url, null);
        // The first enable reaches this wait before Start runs, so Start has set vMatch and
        // matchPrefab by the time LoadMatchRooms uses them.
        yield return www;
        HttpResult result = HttpConnect.Instance.RoomListResult(www);
        UIHelper.HideProgressHUD();
        if (result.resultType == HttpResult.ResultType.Sucess)
        {
            // The cast relies on RoomListResult putting a List<GameRoom> in resultObject when it
            // reports success.
            matchRooms = (List<GameRoom>)result.resultObject;
            LoadMatchRooms();
        }
        else
        {
            UIHelper.ShowMessage(result.resultObject as string, 1f);
        }
    }

    private void LoadMatchRooms()
    {
        // Old cells are cleared first so that enabling the panel again does not stack a second set
        // of rows.
        ZentezaTools.ClearChildren(vMatch);
        if (matchRooms.Count == 0)
        {
            UIHelper.ShowMessage("当前没有比赛", 1f);
            return;
        }
        for (int i = 0; i < matchRooms.Count; i++)
        {
            // go first points at the template but is replaced by a clone, so the template itself
            // is never reparented or edited.
            GameObject go = matchPrefab;
            GameRoom gr = matchRooms[i];
            string title = gr.title;

            go = GameObject.Instantiate(matchPrefab);
            go.transform.parent = vMatch;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            // Only the first cell's tab starts selected, which gives the toggle group one active
            // tab.
            if (i == 0)
            {
                go.transform.FindChild("Tab").GetComponent<UIToggle>().startsActive = true;
            }

            go.transform.Find("title").GetComponent<UILabel>().text = title;

            GameObject btn = go.transform.Find("button").gameObject;
            // The button name carries the list index, so the third room's button is named "2" and
            // OnClickMatchRoomEntry parses it back.
            btn.name = i.ToString();
            UIEventListener.Get(btn).onClick = OnClickMatchRoomEntry;
            go.SetActive(true);
        }
        // Asks the grid to lay out the new children on its next update instead of leaving them
        // stacked at the origin.
        vMatch.GetComponent<UIGrid>().repositionNow = true;
    }

    private void OnClickMatchRoomEntry(GameObject roomEntry)
    {
        int idx = int.Parse(roomEntry.name);
        // An index outside the current list does nothing.
        if (idx >= 0 && idx < matchRooms.Count)
        {
            GameRoom gr = matchRooms[idx];

            Match_Global.roomInfo = gr;
            Match_Global.roomTitle = gr.title;

            //加载比赛信息面板
            Transform infoPanel = GameObject.FindGameObjectWithTag("BYGui").transform.FindChild("Panel_MatchInfo");
            // An existing panel under the BYGui-tagged object is reused. Otherwise it is created
            // by name.
            if (infoPanel != null)
            {
                infoPanel.gameObject.SetActive(true);
            }
            else
            {
                BYResourceManager.Instance.CreateLuaPanel(string.Empty, "Panel_MatchInfo", false, null);
            }
        }
    }

    private void ButtonCloseHandle(GameObject go)
    {
        gameObject.SetActive(false);
    }
}
