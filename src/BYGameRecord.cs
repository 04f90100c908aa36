/*
 * Controls a record panel: a button toggles the content panel and shows the breakeven view only
 * while that panel is hidden, and a row of room toggles sets currentRoomId, which refreshes
 * whichever of the revenue, fish or desk record views is active. Start wires the UI callbacks,
 * finds a BYServer in the scene and hands each assigned record view a back reference to this
 * object.
 */
using UnityEngine;
using Altelix.Debuger;



public class BYGameRecord : MonoBehaviour
{
    public UIButton btnShowRecord;
    public GameObject content;
    public RevenueRecord revenueRecord;
    public FishRecord fishRecord;
    public DeskRecord deskRecord;
    public PlayerBreakeven playerBreakeven;
    /// <summary>
    /// Filled in Start by FindObjectOfType; the public property lets other objects replace it.
    /// </summary>
    BYServer _byServer;
    public BYServer byServer { get { return _byServer; } set { _byServer= value; } }

    public UIToggle togRoom_1;
    public UIToggle togRoom100000;
    public UIToggle togRoom10000;
    public UIToggle togRoom1000;
    public UIToggle togRoom100;
    public UIToggle togRoom10;
    public UIToggle togRoom1;
    public UIToggle togRoom0;

    /// <summary>
    /// Starts at -1, the value onChangeRoom gives togRoom_1, so selecting that toggle first
    /// triggers no refresh.
    /// </summary>
    public int currentRoomId = -1;

    void Start()
    {
        EventDelegate.Set(btnShowRecord.onClick, onClickShowPanel);
        EventDelegate.Set(togRoom_1.onChange, onChangeRoom);
        EventDelegate.Set(togRoom100000.onChange, onChangeRoom);
        EventDelegate.Set(togRoom10000.onChange, onChangeRoom);
        EventDelegate.Set(togRoom1000.onChange, onChangeRoom);
        EventDelegate.Set(togRoom100.onChange, onChangeRoom);
        EventDelegate.Set(togRoom10.onChange, onChangeRoom);
        EventDelegate.Set(togRoom1.onChange, onChangeRoom);
        EventDelegate.Set(togRoom0.onChange, onChangeRoom);
        _byServer = FindObjectOfType<BYServer>();
        if (content != null)
        {
            content.SetActive(false);
        }
        if (revenueRecord != null)
        {
            revenueRecord.gameRecord = this;
        }
        if (fishRecord != null)
        {
            fishRecord.gameRecord = this;
        }
        if (deskRecord != null)
        {
            deskRecord.gameRecord = this;
        }
        // Shown at start to match the hidden content panel; onClickShowPanel keeps the two in
        // opposite states afterwards.
        if (playerBreakeven != null)
        {
            playerBreakeven.init(this);
            playerBreakeven.gameObject.SetActive(true);
        }
    }

    void onClickShowPanel()
    {
        // bact is the state before the click: opening the panel hides the breakeven view, closing
        // it shows it again.
        bool bact = content.activeInHierarchy;
        content.SetActive(!bact);
        playerBreakeven.gameObject.SetActive(bact);
        if (!bact)
        {
            int roomid = 0;
            // A room id that fails to parse leaves roomid at 0 and selects togRoom0; ids outside
            // the listed values select no toggle.
            int.TryParse(SocketConnectInfo.Instance.roomId, out roomid);
            if (roomid == 100000)
            {
                togRoom100000.value = true;
            }
            else if (roomid == 10000)
            {
                togRoom10000.value = true;
            }
            else if (roomid == 1000)
            {
                togRoom1000.value = true;
            }
            else if (roomid == 100)
            {
                togRoom100.value = true;
            }
            else if (roomid == 10)
            {
                togRoom10.value = true;
            }
            else if (roomid == 1)
            {
                togRoom1.value = true;
            }
            else if (roomid == 0)
            {
                togRoom0.value = true;
            }
        }   
    }

    void onChangeRoom()
    {
        // Toggles are checked in a fixed order and the first one set wins; if none is set,
        // currentRoomId keeps its old value and nothing refreshes.
        int oldRoomId = currentRoomId;
        if (togRoom_1.value)
        {
            currentRoomId = -1;
        }
        else if (togRoom100000.value)
        {
            currentRoomId = 100000;
        }
        else if (togRoom10000.value)
        {
            currentRoomId = 10000;
        }
        else if (togRoom1000.value)
        {
            currentRoomId = 1000;
        }
        else if (togRoom100.value)
        {
            currentRoomId = 100;
        }
        else if (togRoom10.value)
        {
            currentRoomId = 10;
        }
        else if (togRoom1.value)
        {
            currentRoomId = 1;
        }
        else if (togRoom0.value)
        {
            currentRoomId = 0;
        }

        // Only a real change of room refreshes, and then only the first active view in the order
        // revenue, fish, desk.
        if (oldRoomId != currentRoomId)
        {
            if (revenueRecord.gameObject.activeInHierarchy)
            {
                revenueRecord.RefreshPanel();
            }
            else if (fishRecord.gameObject.activeInHierarchy)
            {
                fishRecord.RefreshPanel();
            }
            else if (deskRecord.gameObject.activeInHierarchy)
            {
                deskRecord.RefreshPanel();
            }
        }
    }
}
