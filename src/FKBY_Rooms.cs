/*
 * Runs the lobby scene. Start sets up a camera that the player drags sideways within bounds, and
 * taps on an island run through a raycast. A first tap selects an island and starts a two-second
 * timer. A second tap on the same island, or the timer running out, opens the room list or match
 * panel. Room cards are built from a room list fetched over HTTP, with one fish model and effect
 * per card, and are kept in parallel arrays indexed by room position. OnUpdate scales and enables
 * each card by its distance from the screen centre.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LuaInterface;
using UnityStandardAssets.ImageEffects;

public class FKBY_Rooms : MonoBehaviour
{
    #region private member var

    /// <summary>
    /// pannel_list, ani_list, btn_list and eff_list are parallel arrays rebuilt by LoadRooms: index
    /// i always refers to the same room card, its fish Animator, its button and its particle
    /// systems.
    /// </summary>
    public GameObject[] pannel_list;
    public Animator[] ani_list;
    public UIButton[] btn_list;
    public ParticleSystem[][] eff_list;

    public Camera uiCamera;
    public GameObject practiceRoom;
    public Transform vRooms;
    public GameObject kRoomCellPrefab;
    public GameObject room_effect;

    /// <summary>
    /// Filled by DoLoadRooms from a successful response, and read by LoadRooms, which needs it to
    /// be non-null.
    /// </summary>
    private List<GameRoom> mRooms;

    private Camera mCam;
    private Camera uCam;
    #endregion

    #region public member var

	//岛屿Obj集合
	public GameObject[] islands;

	//AllRoomInfo
	public Transform vRoomInfo;
	//price slot Prefab
	public GameObject roomInfoPrefab;

    public GameObject panel_roomList;



    //拖动相机控制碰撞体
    public GameObject dragCamCollider;

    //白天修改的参数
    public float dragLeftBound;         //可拖拽左边界  (沙漠海岸左边界)
    public float dragRightBound;        //可拖拽右边界  (火山海岸右边界)
    #endregion






    /// <summary>
    /// Fish ids taken in order by room card index: the card at index i shows the fish fishsId[i].
    /// </summary>
    private int[] fishsId = {11,13,9,6,8,10,12 };
    private bool isProgress = true;


    #region 调整大小时新加入变量和方法
    //拖拽速度
    public float dragSpeed = 0.005f;
    //相机速度
    private Vector3 cameraVelocity = Vector3.zero;
    //放大比例
    private float scale = 1.1f;
    //控制放大比例
    private float sc = 2f;
    //半个屏幕像素
    private int cx = Screen.width / 2;
    #endregion

    #region private function
    //最后点击的岛屿
    private Transform lastIsland;
    //最后点击的岛屿Obj
    private GameObject islandObj;



    /// <summary>
    /// Runs once. It prepares the cameras, sets the drag range from the aspect ratio, and wires tap
    /// and drag input on the drag collider.
    /// </summary>
    void Start()
    {
        mCam = Camera.main;
        // On Android and iOS the Bloom image effect on the main camera is turned off; on other
        // platforms it is left as configured.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (mCam != null)
            {
                Bloom mBloom = mCam.GetComponent<Bloom>();
                if (mBloom != null)
                    mBloom.enabled = false;
            }
        }

        uCam = UICamera.mainCamera;

        // Screen.width is read again here, so the half-width that OnUpdate uses for centring
        // matches the screen at scene start.
        cx = Screen.width / 2;

        double kfloat = Convert.ToDouble(Screen.width);
        double kStep = Convert.ToDouble(Screen.height);
        float _h = (float)kfloat / (float)kStep;
        // Screens whose width-to-height ratio is below this threshold get 0.3 more drag range on
        // each side.
        if (_h < 1.4953271f)
        {
            dragLeftBound -= 0.3f;
            dragRightBound += 0.3f;
        }

        // Both handlers sit on the one collider, so a tap raycasts for islands and a drag pans the
        // camera.
        UIEventListener.Get(dragCamCollider).onClick = OnClickHandle;
        UIEventListener.Get(dragCamCollider).onDrag = OnDragHandle;
    }


    /// <summary>
    /// Coroutine that fetches the room list. The progress HUD is shown before the request and
    /// hidden once the response arrives, whether it succeeded or failed.
    /// </summary>
    IEnumerator DoLoadRooms()
    {
        UIHelper.ShowProgressHUD();

        //房间信息
        System.Random ro = new System.Random();
        // The coin range query is fixed, and a random double is added so that each request URL is
        // different.
        string url = ConnectDefine.ROOM_LIST_URL + PlatformGameDefine.game.GameID + "/?room_type=" + PlatformGameDefine.game.GameTypeIDs + "&minv=20000&maxv=39999&" + ro.NextDouble();
        WWW www = HttpConnect.Instance.HttpRequest(url);

        yield return www;

        HttpResult result = HttpConnect.Instance.RoomListResult(www);

        UIHelper.HideProgressHUD();

        if (result.resultType == HttpResult.ResultType.Sucess)
        {

            mRooms = (List<GameRoom>)result.resultObject;

            LoadRoomsInfo();

        }
        else
        {

            // On failure resultObject is taken to be the error text shown to the player.
            UIHelper.ShowMessage(result.resultObject as string);

        }
    }

    //建立房间入口
    public void OnClickRoomEntry(GameObject roomEntry)
    {
        // The entry's name must parse as an integer; it becomes the special gun id.
        Global.SetSpecialGunId(int.Parse(roomEntry.name));
        Global.gameMode = Global.GameMode.NORMAL;
        // Only an object in the islands array gets an index. A room card button is not in it, so
        // it gets -1 and falls to the default room list branch.
        int idx = System.Array.IndexOf(islands, roomEntry);
        switch (idx)
        {
            case 6:
                // Index 6 opens the match panel. An existing panel under the "BYGui" tagged object
                // is reactivated; only when none is found is a new Lua panel created.
                Transform trans = GameObject.FindGameObjectWithTag("BYGui").transform.FindChild("Panel_Match");
                if (trans != null)
                {
                    trans.gameObject.SetActive(true);
                }
                else
                {
                    BYResourceManager.Instance.CreateLuaPanel("", "Panel_Match", false);
                }
                break;
            default:
                Transform trans1 = GameObject.FindGameObjectWithTag("BYGui").transform.FindChild("Panel_RoomList");
                if (trans1 != null)
                {
                    trans1.gameObject.SetActive(true);
                }
                else
                {
                    BYResourceManager.Instance.CreateLuaPanel("", "Panel_RoomList", false);
                }
                break;
        }
    }

    /// <summary>
    /// 更新房间信息
    /// </summary>
    void LoadRoomsInfo()
    {
    }

    void OnClickHandle(GameObject go)
    {
        OnClickIsland();
    }

    /// <summary>
    /// Pans the main camera on x only. Example: a 100 px drag at dragSpeed 0.005 moves it by 0.5,
    /// then the result is clamped to the drag bounds.
    /// </summary>
    void OnDragHandle(GameObject go, Vector2 delta)
    {
        Vector3 tempV3 = mCam.transform.localPosition;

        tempV3.x = Mathf.Clamp(tempV3.x += (delta.x * dragSpeed), dragLeftBound, dragRightBound);


        mCam.transform.localPosition = tempV3;
    }

    /// <summary>
    /// 加载房间
    /// </summary>
    void LoadRooms()
    {
        //加载鱼
        FishDefine.load();

        // The four card arrays are resized to the room count, so their indexes match the order of
        // mRooms.
        int count = mRooms.Count;
        pannel_list = new GameObject[count];
        ani_list = new Animator[count];
        btn_list = new UIButton[count];
        eff_list = new ParticleSystem[count][];


        int i = 0;
        foreach (GameRoom room in mRooms)
        {
            Transform panel_slot = Instantiate(kRoomCellPrefab).transform;
            Transform room_effect_obj = Instantiate(room_effect).transform;

            // Rooms are matched to fishsId by position, so room i gets fish id fishsId[i].
            GameObject fish = FishDefine.getFish(fishsId[i]);
            Transform fish_obj = Instantiate(fish).transform;


            GameObject btn_room_obj = panel_slot.GetComponentInChildren<UIButton>().gameObject;
            UIEventListener.Get(btn_room_obj).onClick = ButtonSceneHandle;
            // The button is named by its card index. ButtonSceneHandle later parses this name to
            // pick the scene.
            btn_room_obj.name = + i + "";


            panel_slot.parent = vRooms;
            panel_slot.localPosition = Vector3.zero;
            panel_slot.localScale = Vector3.one;

            room_effect_obj.parent = panel_slot;
            room_effect_obj.localPosition = new Vector3(0, 8, 0);

            // Game_Fish is disabled so the fish stays a fixed display model on the card instead of
            // running its in-game behaviour.
            fish_obj.GetComponent<Game_Fish>().enabled = false;
            fish_obj.parent = panel_slot;
            fish_obj.localPosition = new Vector3(0, 20, -250);
            fish_obj.localRotation = Quaternion.Euler(new Vector3(0f, -135F, 0f));
            

            int scaleFactor = 150;
            // Fish ids 6, 8 and 10 are scaled to 250 instead of 150. Id 6 also swaps its "hetun"
            // child for "hetun02".
            if (fishsId[i] == 6 || fishsId[i] == 8 || fishsId[i] == 10)
            {
                scaleFactor = 250;
                if (fishsId[i] == 6)
                {
                    fish_obj.Find("hetun").gameObject.SetActive(false);
                    fish_obj.Find("hetun02").gameObject.SetActive(true);
                }
            }
            fish_obj.localScale = Vector3.one * scaleFactor;

            pannel_list.SetValue(panel_slot.gameObject, i);
            ani_list.SetValue(fish_obj.gameObject.GetComponent<Animator>(), i);
            btn_list.SetValue(panel_slot.gameObject.GetComponentInChildren<UIButton>(), i);
            // OnUpdate later uses elements [0] and [1], so each card prefab needs at least two
            // ParticleSystems.
            eff_list.SetValue(panel_slot.gameObject.GetComponentsInChildren<ParticleSystem>(), i);

            // onlineNum arrives as a string and must be numeric. Up to 10 shows idle, 11 to 30
            // normal, over 80 crowded in red, and 31 to 80 keeps the default smooth in green.
            // Example: 25 gives normal in green, and 90 gives crowded in red.
            int onlineCount = int.Parse(room.onlineNum);
            string pople = "流畅";
            Color ccc = Color.green;
            if (onlineCount <= 10)
            {
                pople = "空闲";
            }
            else if (onlineCount <= 30)
            {
                pople = "正常";
            }
            else if (onlineCount > 80)
            {
                pople = "拥挤";
                ccc = Color.red;
            }

            UILabel state = (UILabel)panel_slot.Find("State").GetComponent(typeof(UILabel));
            state.text = pople;
            state.color = ccc;


            ((UILabel)panel_slot.Find("title").GetComponent(typeof(UILabel))).text = room.title;

            ((UILabel)panel_slot.Find("condition").GetComponent(typeof(UILabel))).text = room.minMoney + "-" + room.maxMoney;

            i++;
        }

        // The grid is repositioned only after every card is parented, and centring is enabled only
        // afterwards.
        vRooms.GetComponent<UIGrid>().Reposition();
        vRooms.GetComponent<UICenterOnChild>().enabled = true;
        UIHelper.On_UI_Show(gameObject);
        isProgress = false;
    }


    /// <summary>
    /// Click handler for room card buttons, which are named by card index. Name 4 loads the farm
    /// scene. Name 0 gives mScene -1, so a random scene is picked and the room list opens. Other
    /// names open the room list only when mScene lies between 0 and pannel_list.Length - 2.
    /// </summary>
    public void ButtonSceneHandle(GameObject go)
    {
        AudioHelper.getInstance().PlayOnClickAudio("onClick");

        // OnUpdate disables the buttons of cards that are off centre, so only a centred card gets
        // this far.
        if (!go.GetComponent<UIButton>().enabled)
        { return; }
        // The collider is disabled before any branch, which blocks repeat taps while a scene or
        // panel opens.
        go.GetComponent<BoxCollider>().enabled = false;

        if (int.Parse(go.name) == 4)
        {
            BYResourceManager.LoadLevel("FKBY_GameFarm");
            return;
        }

        Global.mScene = int.Parse(go.name) - 1;

        if (Global.mScene == -1)
        {
            Global.mScene = NGUITools.RandomRange(0, 2);
            OnClickRoomEntry(go);
            return;
        }

        if ((Global.mScene >= 0) && (Global.mScene < (pannel_list.Length - 1)))
        {
            OnClickRoomEntry(go);
        }
    }



    private void Update()
    {
    }
    #endregion

    #region 点击岛屿事件
    /// <summary>
    /// Tap handling for islands. It raycasts up to 100 units against the "Island" layer only, using
    /// the first touch when there is one and the mouse position otherwise.
    /// </summary>
    void OnClickIsland()
    {
        Ray ray;
        if (Input.touchCount > 0)
            ray = mCam.ScreenPointToRay(Input.GetTouch(0).position);
        else
        {
            ray = mCam.ScreenPointToRay(Input.mousePosition);
        }
        RaycastHit hitInfo;
        if (Physics.Raycast(ray, out hitInfo, 100, 1 << LayerMask.NameToLayer("Island")))
        {
            Transform islandId = hitInfo.transform;
            // A tap on a new island resets the old one to idle, plays click and restarts the
            // two-second auto-enter timer. A second tap on the same island enters at once and
            // clears the selection.
            if (lastIsland != islandId)
            {
                //播放前一个点击动画为idle
                if (lastIsland != null)
                {
                    islandAniPlay(lastIsland, "idle");
                }
                //播放当前点击动画为click
                islandAniPlay(islandId, "click");
                lastIsland = islandId;

                islandObj = islandId.gameObject;
                StopCoroutine("waitEnterRoomEntry");
                // The coroutine is started by name because StopCoroutine with a string only stops
                // coroutines that were started by name.
                StartCoroutine("waitEnterRoomEntry");
            }
            else
            {
                StopCoroutine("waitEnterRoomEntry");
                //进入房间
                OnClickRoomEntry(islandObj);
                //播放前一个点击动画为idle
                islandAniPlay(lastIsland, "idle");
                lastIsland = null;
            }
        }
    }

    /// <summary>
    /// Runs two seconds after an island is selected and then enters it as if it were tapped again.
    /// A tap on any island stops it first.
    /// </summary>
    IEnumerator waitEnterRoomEntry()
    {
        yield return new WaitForSeconds(2);
        //进入房间
        OnClickRoomEntry(islandObj);
        //播放前一个点击动画为idle
        islandAniPlay(lastIsland, "idle");
        lastIsland = null;
    }
    /// <summary>
    /// 动画播放
    /// </summary>
    /// <param name="t"></param>
    /// <param name="name"></param>
    void islandAniPlay(Transform t, string name)
    {
        Animation ani = t.GetComponent<Animation>();
        ani.Play(name);
        //idle2是idle的备用动画
        if (ani.GetClipCount() == 3 && !name.Equals("idle"))
        {
            StartCoroutine(PlayIdle2(ani, ani.GetClip(name).length));
        }

        Transform fish = t.FindChild("fish");
        if (fish != null)
        {
            Animator fishAni = fish.GetComponent<Animator>();
            if (fishAni != null)
            {
                // A fish with an Animator is shown and triggered only when its controller has a
                // clip named "select_" plus the animation name; otherwise it is hidden.
                bool selectAniExist = false;
                RuntimeAnimatorController rac = fishAni.runtimeAnimatorController;
                for (int i = 0; i < rac.animationClips.Length; i++)
                {
                    AnimationClip ac = rac.animationClips[i];
                    if (ac.name.Equals("select_" + name))
                    {
                        selectAniExist = true;
                        break;
                    }
                }
                if (selectAniExist)
                {
                    if (!fish.gameObject.activeSelf)
                    {
                        fish.gameObject.SetActive(true);
                    }
                    fishAni.SetTrigger(name);
                }
                else
                {
                    fish.gameObject.SetActive(false);
                }
            }
            else
            {
                if (name.Equals("idle"))
                {
                    //FPS信用度低下 做这点处理
                    fish.gameObject.SetActive(false);
                }
                else if (name.Equals("click"))
                {
                    fish.gameObject.SetActive(true);
                    // A fish without an Animator runs the staggered child sequence on click,
                    // except on the island named "14".
                    if (!t.name.Equals("14"))
                    {
                        StartCoroutine(jianyubossAni(fish));
                    }
                }
            }
        }

        Transform effect = t.FindChild("effect");
        if (effect != null)
        {
            if (name.Equals("idle"))
            {
                effect.gameObject.SetActive(false);
            }
            else if (name.Equals("click"))
            {
                effect.gameObject.SetActive(true);
            }
        }

        Transform sound = t.FindChild("sound");
        if (sound != null)
        {
            if (name.Equals("idle"))
            {
                sound.gameObject.SetActive(false);
            }
            else if (name.Equals("click") && AudioHelper.getInstance().getEffectState())
            {
                sound.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 挑一个动画剪辑
    /// </summary>
    /// <param name="ani"></param>
    /// <returns></returns>
    IEnumerator AniClick(GameObject ani)
    {
        //找出最长的动画剪辑
        Animation maxLengthAni = null;
        float lastLength = 0f;
        int count = 0;
        foreach (Transform child in ani.transform)
        {
            Animation _ani = child.GetComponent<Animation>();
            if (_ani.clip.length > lastLength)
            {
                maxLengthAni = _ani;
            }
            lastLength = maxLengthAni.clip.length;
            count++;
        }
        //等待最长动画播放完毕
        yield return new WaitForSeconds(maxLengthAni.clip.length + 0.1f);
        if (!maxLengthAni.isPlaying)
        {
            ani.SetActive(false);
        }
    }

    /// <summary>
    /// 剪辑备用
    /// </summary>
    /// <param name="ani"></param>
    /// <param name="time"></param>
    /// <returns></returns>
    IEnumerator PlayIdle2(Animation ani, float time)
    {
        yield return new WaitForSeconds(time + 0.1f);
        if (!ani.isPlaying)
        {
            ani.Play("idle2");
        }
    }

    /// <summary>
    /// 播放循环音效
    /// </summary>
    /// <param name="sound"></param>
    /// <param name="time"></param>
    /// <returns></returns>
    IEnumerator PlayLoopSound(Transform sound, float time)
    {
        yield return new WaitForSeconds(time);
        Transform loopSound = sound.FindChild("loop");
        if (loopSound != null && sound.gameObject.activeSelf)
        {
            loopSound.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// jianyuboss跳舞Ani
    /// </summary>
    /// <param name="fish"></param>
    /// <returns></returns>
    IEnumerator jianyubossAni(Transform fish)
    {
        foreach (Transform t in fish)
        {
            t.gameObject.SetActive(false);
        }

        float waitTime = 0.3f;
        float clipLength = waitTime;
        for (int i = 0; i < fish.childCount; i++)
        {
            GameObject _fish = fish.GetChild(i).gameObject;
            _fish.SetActive(true);
            Animator fishAni = _fish.GetComponent<Animator>();
            RuntimeAnimatorController rac = fishAni.runtimeAnimatorController;
            clipLength = rac.animationClips[0].length;
            StartCoroutine(waitJybossAni(_fish, clipLength));
            yield return new WaitForSeconds(waitTime);
        }
        yield return new WaitForSeconds((clipLength - waitTime) * 3);
        fish.gameObject.SetActive(false);
    }


    /// <summary>
    /// 等待jianyuboss动画播放完毕
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="time"></param>
    /// <returns></returns>
    IEnumerator waitJybossAni(GameObject go, float time)
    {
        yield return new WaitForSeconds(time);
        // The child is hidden only if its parent is still active; once the parent is off, the
        // child is left as it is.
        if (go.transform.parent.gameObject.activeSelf)
        {
            go.SetActive(false);
        }
    }
    #endregion



    #region 自己封装方法
    //*****************************自动滚动 中间画面随着改变

    void OnUpdate()
    {
        for (int i = 0; i < pannel_list.Length; i++)
        {
            Vector3 info = uiCamera.WorldToScreenPoint(pannel_list[i].transform.position);
            float finalScale = scale - ((int)Mathf.Abs(info.x - cx)) / (cx * sc);
            pannel_list[i].transform.localScale = Vector3.one * finalScale;
            if (finalScale > (scale - 0.1f))
            {
                // The enabled flag of each button records the card's state. Animator, button and
                // particle alpha change only when a card crosses the threshold, not every call.
                if (!btn_list[i].enabled)
                {
                    ani_list[i].enabled = true;
                    btn_list[i].enabled = true;
                    eff_list[i][0].startColor = new Color(eff_list[i][0].startColor.r, 1, 1, 200f / 255);
                    eff_list[i][1].startColor = new Color(eff_list[i][1].startColor.r, 1, 1, 120f / 255);
                }
            }
            else
            {
                if (btn_list[i].enabled)
                {
                    ani_list[i].enabled = false;
                    btn_list[i].enabled = false;
                    eff_list[i][0].startColor = new Color(eff_list[i][0].startColor.r, 1, 1, 0f / 255);
                    eff_list[i][1].startColor = new Color(eff_list[i][1].startColor.r, 1, 1, 0f / 255);
                }
            }
        }
    }
    #endregion
}
