/*
 * Runs the fish farm scene's main HUD. It hooks the buttons to handlers and keeps the gold,
 * diamond, level, experience and capacity displays in step with static events from
 * FishingFarmMaster and BagData. It opens panels so that at most one tracked panel, activePanel,
 * is shown at a time. Start must run before any handler because it fetches farmMaster from
 * GameEngine, and OnDestroy removes each event handler that Start added. Choosing a feed type
 * switches the farm's mouse state, and Update then swaps the system cursor for the mouseSight
 * sprite whenever the pointer is off the UI.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using Msg;
using Altelix.Debuger;

public class UI_Farm : MonoBehaviour
{
    #region button
    public GameObject panelBlack;
    public GameObject buttonSales;
    public GameObject buttonBag;
    public GameObject buttonMyFish;
    public GameObject buttonFeed;
    public GameObject buttonTool;
    public GameObject buttonCollect;
    public GameObject btttonCompound;
    public GameObject buttonUpgradeFarmSize;
    public GameObject buttonRecharge;
    public GameObject buttonPlusDiamond;
    public GameObject buttonMyFishPlusDiamond;
    public GameObject buttonRank;
    public GameObject buttonSetting;
    public GameObject buttonHelp;
    public List<GameObject> buttonsSiliao;
    public List<UISprite> sp_Siliao;
    public List<UILabel> labelsSiliao;
    
    public GameObject panelSales;
    public GameObject panelBag;
    public GameObject panelMyFish;
    public GameObject panel_Slliao;
    public GameObject panel_Compound;
    public GameObject panelRank;
    public GameObject panelMoreInfo;
    public GameObject panelGetFish;
    public GameObject panelMoreStoneInfo;
    public GameObject panelHelp;
    public GameObject panelUpgradeFarmSize;

    //Misc
    public GameObject panelBagClose;
    public GameObject panelMyFishClose;
    public GameObject panelCompoundClose;
    public GameObject panelRankClose;
    public GameObject panelMoreInfoClose;
    public GameObject panelGetFishClose;
    public GameObject panelMoreStoneInfoClose;
    public GameObject panelHelpClose;
    public GameObject panelUpgradeFarmSizeClose;

    public GameObject buttonBack;

    #endregion

    #region Labels
    /// <summary>
    /// Every label in each array is set together, so several views can show the same currency.
    /// </summary>
    public UILabel[] LabelGold;
    public UILabel[] LabelDiamond;
    public UILabel LabelLevel;
    public UILabel LabelExp;
    public UIProgressBar progressFarmSize;
    public UIProgressBar progressFarmExp;

    #endregion

    /// <summary>
    /// The one panel that MainButtonClick and EnterOtherButton treat as open; each of them
    /// deactivates it before opening another.
    /// </summary>
    [HideInInspector]public GameObject activePanel;
    public UILabel labelFarmSize;
    /// <summary>
    /// Taken from GameEngine.Instance in Start. Every handler reads it, and OnDestroy clears it.
    /// </summary>
    private FishingFarmMaster farmMaster;
    public GameObject stoneItem;//通用宝石item
    public UIGrid gridStone;//通用宝石存放grid
    public GameObject fishItem;
    public UIGrid gridFishList;
    public GameObject shopItem;//商城item
    public UIGrid gridMainShop;//商城Grid
    public GameObject fishMakeItem;//化石食材item
    public UIGrid gridFishMake;//化石食材Grid
    public GameObject bagItem;//背包item
    public UIGrid gridBag;//读包Grid
    public ParticleSystem expEffect;
    public GameObject panelDialog;
    public UISprite mouseSight;
    bool isFeed;
    void Start()
    {
        // When Lua is in use, a new root object carrying a LuaBehaviour is created.
        if (Global.useLua)
        {
            var root = new GameObject("FKBY_GameFarm");
            root.AddComponent<SimpleFramework.LuaBehaviour>();
        }
        if (farmMaster == null)
        {
            farmMaster = GameEngine.Instance.farmMaster;
        }

        // Under Lua these three buttons get no C# handler here; the remaining buttons are hooked
        // in both modes.
        if (!Global.useLua)
        {
            UIEventListener.Get(buttonBag).onClick = MainButtonClick;
            UIEventListener.Get(buttonSales).onClick = MainButtonClick;
            UIEventListener.Get(buttonMyFish).onClick = MainButtonClick;
        }
        UIEventListener.Get(buttonFeed).onClick = MainButtonClick;
        UIEventListener.Get(buttonTool).onClick = MainButtonClick;
        UIEventListener.Get(buttonCollect).onClick = MainButtonClick;
        UIEventListener.Get(btttonCompound).onClick = MainButtonClick;
        UIEventListener.Get(buttonRecharge).onClick = MainButtonClick;
        UIEventListener.Get(buttonPlusDiamond).onClick = MainButtonClick;
        UIEventListener.Get(buttonMyFishPlusDiamond).onClick = MainButtonClick;
        UIEventListener.Get(buttonRank).onClick = MainButtonClick;
        UIEventListener.Get(buttonUpgradeFarmSize).onClick = MainButtonClick;
        UIEventListener.Get(buttonSetting).onClick = MainButtonClick;
        UIEventListener.Get(buttonHelp).onClick = MainButtonClick;


        //Misc
        UIEventListener.Get(panelBagClose).onClick = CloseButtonClick;
        UIEventListener.Get(panelMyFishClose).onClick = CloseButtonClick;
        UIEventListener.Get(panelCompoundClose).onClick = CloseButtonClick;
        UIEventListener.Get(panelRankClose).onClick = CloseButtonClick;
        UIEventListener.Get(panelMoreInfoClose).onClick = CloseButtonClick;
        UIEventListener.Get(panelGetFishClose).onClick = CloseButtonClick;
        UIEventListener.Get(panelMoreStoneInfoClose).onClick = CloseButtonClick;
        UIEventListener.Get(panelHelpClose).onClick = CloseButtonClick;
        UIEventListener.Get(panelUpgradeFarmSizeClose).onClick = CloseButtonClick;
        UIEventListener.Get(buttonBack).onClick = ButtonBackClick;
        for (int i = 0; i < buttonsSiliao.Count; i++) {
            UIEventListener.Get(buttonsSiliao[i]).onClick = SiliaoButtonClick;
        }

        // The labels are filled once here; later changes arrive through the BagData events
        // subscribed below.
        for (int i = 0; i < LabelGold.Length; i++)
        {
            LabelGold[i].text =BagData.GoldText();
        }

        for (int i = 0; i < LabelDiamond.Length; i++)
        {
            LabelDiamond[i].text =BagData.Diamond.ToString("N0") ;
        }
        // These are static events, so the matching removals in OnDestroy are needed to stop them
        // calling into a destroyed HUD.
        FishingFarmMaster.OnFarmFishChanged += OnFarmFishChanged;
        FishingFarmMaster.OnFarmSizeLevelChanged += OnFarmSizeChanged;
        FishingFarmMaster.OnFarmLevelChanged += FishingFarmMaster_OnFarmLevelChanged;
        FishingFarmMaster.OnFarmExpChanged += FishingFarmMaster_OnFarmExpChanged;
        FishingFarmMaster.OnGetFish += FishingFarmMaster_OnGetFish;
        BagData.OnDiamondChanged += BagData_OnDiamondChanged; ;
        BagData.OnGoldChanged += BagData_OnGoldChanged;
        BagData.OnItemChanged += BagData_OnItemChanged;

        BindLabelsSiliao();
        // init data
        FishingFarmMaster_OnFarmLevelChanged(farmMaster.CurrentFarmData.FarmLevel);
        FishingFarmMaster_OnFarmExpChanged();
        // set the cursor to mouse
        CursorSet();
    }



    void FishingFarmMaster_OnFarmLevelChanged(int level)
    {
        LabelLevel.text = "[b]" + level.ToString();
    }

    /// <summary>
    /// Reads its state from farmMaster instead of the event value. The bar is PoolExperience over
    /// the NeedXP of the next level; for example, 150 against 600 gives 0.25 and the label
    /// "150/600".
    /// </summary>
    void FishingFarmMaster_OnFarmExpChanged(int exp = 0)
    {
        int nextXp = farmMaster.GetNextLevel(farmMaster.CurrentFarmData.FarmLevel + 1).NeedXP;
        progressFarmExp.value = (float)farmMaster.PoolExperience / (float)nextXp;
        LabelExp.text = string.Format("{0}/{1}", farmMaster.PoolExperience, nextXp);
    }
    void BagData_OnDiamondChanged(int num)
    {
        for (int i = 0; i < LabelDiamond.Length; i++)
        {
            LabelDiamond[i].text =BagData.Diamond.ToString("N0") ;
        }
    }

    void BagData_OnGoldChanged(long num)
    {
        for (int i = 0; i < LabelGold.Length; i++)
        {
            LabelGold[i].text =BagData.GoldText();
        }
    }
    /// <summary>
    /// Only fish food updates the feed counters. A fish change refreshes the my-fish panel only
    /// while that panel is open, and stone changes are ignored.
    /// </summary>
    void BagData_OnItemChanged(Msg.Item it)
    {
        if (it.Type == ItemType.FishFood)
        {
            Debuger.Log("OnFishFoodChange");
            BindLabelsSiliao();
        }
        else if (it.Type == ItemType.Fish)
        {
            if (panelMyFish.activeSelf)
            {
                panelMyFish.GetComponent<UI_MyFish>().Init();
            }
        }
        else if (it.Type == ItemType.Stone)
        {
        }
    }

    void FishingFarmMaster_OnGetFish(int fishId)
    {
    }

    void Update()
    {
        // Over any NGUI element the system cursor is always shown and the sight hidden, whatever
        // the feed mode. The activeSelf checks avoid calling SetActive on every frame.
        if (UICamera.isOverUI)
        {
            Cursor.visible = true;
            if (mouseSight.gameObject.activeSelf) {
                mouseSight.gameObject.SetActive(false);
            }
        }
        else {
            // In any feed mode the sight follows the pointer, with the mouse position turned into
            // a world point through the UI camera on each frame.
            if (farmMaster.MouseState != FarmMouseState.Normal)
            {
                Cursor.visible = false;
                if (!mouseSight.gameObject.activeSelf) {
                    mouseSight.gameObject.SetActive(true);
                }
                Vector3 p = UICamera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
                mouseSight.transform.position = p;
            }
            else
            {
                Cursor.visible = true;
                if (mouseSight.gameObject.activeSelf) {
                    mouseSight.gameObject.SetActive(false);
                }
            }
        }
    }

    void OnFarmFishChanged(int total)
    {
        // The event's total is ignored, and the used space comes from GameEngine. For example, 30
        // used of a capacity of 120 gives 0.25 and the label "30/120".
        progressFarmSize.value = GameEngine.Instance.GetFishSpace() / (float)farmMaster.CurrentFarmSizeData.FarmCapacity;
        labelFarmSize.text = string.Format("{0}/{1}",GameEngine.Instance.GetFishSpace() ,farmMaster.CurrentFarmSizeData.FarmCapacity);
    }

    void OnFarmSizeChanged(int lv)
    {
        progressFarmSize.value = GameEngine.Instance.GetFishSpace() / (float)farmMaster.CurrentFarmSizeData.FarmCapacity;
        labelFarmSize.text = string.Format("{0}/{1}",GameEngine.Instance.GetFishSpace() , farmMaster.CurrentFarmSizeData.FarmCapacity);
        // The upgrade panel is re-initialised with the new size level so that it reflects the
        // change.
        panelUpgradeFarmSize.GetComponent<UI_ExtendFarm>().Init(lv);
    }

    /// <summary>
    /// Fills the four feed counters from BagData.FishFoodItem, with ids 2077 to 2080 going to
    /// labels 0 to 3 in that order. An id missing from the bag shows 0.
    /// </summary>
    void BindLabelsSiliao() {
        int id = 2077;
        int num = 0;
        if (BagData.FishFoodItem.ContainsKey(id))
        {
            num = BagData.FishFoodItem[id].Num;
        } else {
            num = 0;
        }
        labelsSiliao[0].text = num.ToString();

        id = 2078;
        if (BagData.FishFoodItem.ContainsKey(id))
        {
            num = BagData.FishFoodItem[id].Num;
        } else {
            num = 0;
        }
        labelsSiliao[1].text = num.ToString();

        id = 2079;
        if (BagData.FishFoodItem.ContainsKey(id))
        {
            num = BagData.FishFoodItem[id].Num;
        } else {
            num = 0;
        }
        labelsSiliao[2].text = num.ToString();

        id = 2080;
        if (BagData.FishFoodItem.ContainsKey(id))
        {
            num = BagData.FishFoodItem[id].Num;
        } else {
            num = 0;
        }
        labelsSiliao[3].text = num.ToString();
    }

    void SiliaoButtonClick(GameObject button) {
        // The digits are tested in the order 1 to 4, and a digit counts only after the name's
        // first character. For example, "Siliao2" selects the second feed type.
        if (button.name.IndexOf("1") > 0)
        {
            // Clicking the feed type that is already selected returns to Normal and resets all
            // four icons. Any other click selects it, sets the sight sprite and highlights its
            // icon.
            if (farmMaster.MouseState != FarmMouseState.FeedCommon) {
                farmMaster.ChangeMouseState(FarmMouseState.FeedCommon);
                mouseSight.spriteName = "yu_siliao3";
                SetSiliaoSprite(1);
            } else {
                farmMaster.ChangeMouseState(FarmMouseState.Normal);
                SetSiliaoSprite(0);
            }
        } else if (button.name.IndexOf("2") > 0) {
            if (farmMaster.MouseState != FarmMouseState.FeedValuable) {
                farmMaster.ChangeMouseState(FarmMouseState.FeedValuable);
                mouseSight.spriteName = "yu_siliao1";
                SetSiliaoSprite(2);
            } else {
                farmMaster.ChangeMouseState(FarmMouseState.Normal);
                SetSiliaoSprite(0);
            }
        } else if (button.name.IndexOf("3") > 0) {
            if (farmMaster.MouseState != FarmMouseState.FeedRarely) {
                farmMaster.ChangeMouseState(FarmMouseState.FeedRarely);
                mouseSight.spriteName = "yu_siliao7";
                SetSiliaoSprite(3);
            } else {
                farmMaster.ChangeMouseState(FarmMouseState.Normal);
                SetSiliaoSprite(0);
            }
        } else if (button.name.IndexOf("4") > 0) {
            if (farmMaster.MouseState != FarmMouseState.FeedHighest) {
                farmMaster.ChangeMouseState(FarmMouseState.FeedHighest);
                mouseSight.spriteName = "yu_siliao5";
                SetSiliaoSprite(4);
            } else {
                farmMaster.ChangeMouseState(FarmMouseState.Normal);
                SetSiliaoSprite(0);
            }
        }
    }

    /// <summary>
    /// 0 puts all four icons back to their default sprites, and 1 to 4 swap only icon num-1 to its
    /// selected sprite. Any other value changes nothing.
    /// </summary>
    void SetSiliaoSprite(int num) {
        switch (num) {
            case 0:
                sp_Siliao[0].spriteName = "yu_siliao4";
                sp_Siliao[1].spriteName = "yu_siliao2";
                sp_Siliao[2].spriteName = "yu_siliao8";
                sp_Siliao[3].spriteName = "yu_siliao6";
                break;
            case 1:
                sp_Siliao[0].spriteName = "si_l_k";
                sp_Siliao[1].spriteName = "yu_siliao2";
                sp_Siliao[2].spriteName = "yu_siliao8";
                sp_Siliao[3].spriteName = "yu_siliao6";
                break;
            case 2:
                sp_Siliao[0].spriteName = "yu_siliao4";
                sp_Siliao[1].spriteName = "si_l_k1";
                sp_Siliao[2].spriteName = "yu_siliao8";
                sp_Siliao[3].spriteName = "yu_siliao6";
                break;
            case 3:
                sp_Siliao[0].spriteName = "yu_siliao4";
                sp_Siliao[1].spriteName = "yu_siliao2";
                sp_Siliao[2].spriteName = "si_l_k2";
                sp_Siliao[3].spriteName = "yu_siliao6";
                break;
            case 4:
                sp_Siliao[0].spriteName = "yu_siliao4";
                sp_Siliao[1].spriteName = "yu_siliao2";
                sp_Siliao[2].spriteName = "yu_siliao8";
                sp_Siliao[3].spriteName = "si_l_k3";
                break;
        }
    }
    /// <summary>
    /// Buttons are matched by name, so each hooked button needs a distinct name. The sales button
    /// and both plus-diamond buttons all open the shop.
    /// </summary>
    void MainButtonClick(GameObject button)
    {
        AudioHelper.getInstance().PlayOnClickAudio("onClick");
        bool showBlack = true;
        // Any open tracked panel is closed first, even for buttons such as feed, tool and collect
        // that open no tracked panel.
        if (activePanel != null)
        {
            activePanel.SetActive(false);
            activePanel = null;
        }
        if (button.name.Equals(buttonSales.name) || button.name.Equals(buttonPlusDiamond.name)||button.name.Equals(buttonMyFishPlusDiamond.name))
        {
            showBlack = false;
            activePanel = panelSales;
            activePanel.SetActive(true);
            UIHelper.On_UI_Show(activePanel);
            farmMaster.SendShopMessage();
        }
        else if (button.name.Equals(buttonBag.name))
        {
            showBlack = false;
            Debuger.Log("bag");
            activePanel = panelBag;
            activePanel.SetActive(true);
            UIHelper.On_UI_Show(activePanel);
            // The stone list is drawn only after the bag's stone data finishes loading in the
            // coroutine.
            StartCoroutine(BagData.LoadItemData(Msg.ItemType.Stone, delegate()
            {
                BindStones();
            }));
        }
        else if (button.name.Equals(buttonFeed.name))
        {
            farmMaster.SendFeedAllFishMessage();
            showBlack = false;
        }
        else if (button.name.Equals(buttonTool.name))
        {
            // The feed panel toggles on its own and is never stored in activePanel, so other main
            // buttons do not close it.
            if (panel_Slliao.activeSelf)
            {
                NGUITools.SetActive(panel_Slliao, false);
            }
            else
            {
                NGUITools.SetActive(panel_Slliao, true);
                StartCoroutine(BagData.LoadItemData(Msg.ItemType.FishFood, delegate()
                {
                    BindLabelsSiliao();
                }));
            }
            showBlack = false;
        }
        else if (button.name.Equals(buttonCollect.name))
        {
            // Feeding and collecting act only through farmMaster and open no panel.
            farmMaster.CollectCoin();
            Debuger.Log("collect");
            showBlack = false;
        }
        else if (button.name.Equals(buttonMyFish.name))
        {
            // Under Lua the my-fish panel is built from a Lua script and is not tracked as
            // activePanel.
            if (Global.useLua)
            {
                LuaScriptMgr lsm = AppFacade.Instance.GetManager<LuaScriptMgr>("LuaScriptMgr");
                lsm.Start();
                lsm.DoFile("GameFKBY/View/Panel_FarmMyFish");
                BYResourceManager.Instance.CreateLuaPanel("Panel_FarmMyFish", "Panel_FarmMyFish");
            }
            else
            {
                activePanel = panelMyFish;
                activePanel.SetActive(true);
                UIHelper.On_UI_Show(activePanel);

                // Here UI_MyFish is reached through its singleton, while BagData_OnItemChanged
                // reaches it through the panel's component.
                StartCoroutine(BagData.LoadItemData(Msg.ItemType.Fish, delegate()
                               {
                    FKBY_Singleton<UI_MyFish>.Instance.Init();
                }));
                Debuger.Log("fish");
            }
            showBlack = false;
        }
        else if (button.name.Equals(btttonCompound.name))
        {
            activePanel = panel_Compound;
            activePanel.SetActive(true);
            UIHelper.On_UI_Show(activePanel);
        }
        else if (button.name.Equals(buttonRecharge.name))
        {
            showBlack = false;
        }
        else if (button.name.Equals(buttonRank.name))
        {
            activePanel = panelRank;
            activePanel.SetActive(true);
            UIHelper.On_UI_Show(activePanel);
        }
        else if (button.name.Equals(buttonSetting.name))
        {
            showBlack = false;
        }
        else if (button.name.Equals(buttonHelp.name))
        {
            // Unlike the other tracked panels, help is shown without UIHelper.On_UI_Show.
            activePanel = panelHelp;
            activePanel.SetActive(true);
        }
        else if (button.name.Equals(buttonUpgradeFarmSize.name))
        {
            activePanel = panelUpgradeFarmSize;
            activePanel.SetActive(true);
            // Init runs before the show call so that the panel opens with the current size level.
            panelUpgradeFarmSize.GetComponent<UI_ExtendFarm>().Init(farmMaster.CurrentFarmSizeData.FarmSizeLevel);
            UIHelper.On_UI_Show(activePanel);
        }
    }

    /// <summary>
    /// Opens a panel from inside another view, following the same one-panel rule as
    /// MainButtonClick, and raises the dark backdrop when asked.
    /// </summary>
    void EnterOtherButton(GameObject _activePanel, bool _showBlack)
    {
        AudioHelper.getInstance().PlayOnClickAudio("onClick");
        if (activePanel != null)
        {
            activePanel.SetActive(false);
            activePanel = null;
        }
        activePanel = _activePanel;
        activePanel.SetActive(true);
        UIHelper.On_UI_Show(activePanel);
        if (_showBlack)
            panelBlack.SetActive(true);
    }

    /// <summary>
    /// Shows the details for one farm fish over the dark backdrop, also recording it as
    /// farmMaster.CurrentSaleFish.
    /// </summary>
    public void EnterMoreInfo(FishData fd)
    {
        farmMaster.CurrentSaleFish = fd;
        panelMoreInfo.GetComponent<UI_MoreFishInfo>().Init(fd);
        EnterOtherButton(panelMoreInfo, true);
    }

    /// <summary>
    /// The bag's fish and gun stones in gridStone, one copy of stoneItem each; a click shows its
    /// details.
    /// </summary>
    void BindStones()
    {
        // Children are removed from the last index down. Destroy takes effect at the end of the
        // frame, and the grid is asked to reposition after the new items are added.
        for (int i = gridStone.transform.childCount - 1; i >= 0; i--)
        {
            Destroy(gridStone.transform.GetChild(i).gameObject);
        }
        // Fish stones come first and gun stones after them, each group in the order its dictionary
        // enumerates.
        List<Msg.Item> stones = new List<Msg.Item>(BagData.FishStone.Values);
        stones.AddRange(BagData.GunStone.Values);
        foreach (Msg.Item stone in stones)
        {
            GameObject go = NGUITools.AddChild(gridStone.gameObject, stoneItem);
            ShopStoneItem item = go.GetComponent<ShopStoneItem>();
            item.StoneHandler = EnterMoreFishStoneInfo;
            item.Activate(stone);
            go.SetActive(true);
        }
        gridStone.repositionNow = true;
    }

    /// <summary>
    /// Same pattern as EnterMoreInfo: the stone is recorded as farmMaster.CurrentItem before its
    /// panel is initialised and shown.
    /// </summary>
    void EnterMoreFishStoneInfo(Msg.Item fsd)
    {
        farmMaster.CurrentItem = fsd;
        panelMoreStoneInfo.GetComponent<UI_MoreFishStoneInfo>().Init(fsd);
        EnterOtherButton(panelMoreStoneInfo, true);
    }

    public void EnterCompound(FishMakeData fmd)
    {
    }

    void CloseButtonClick(GameObject button)
    {
        AudioHelper.getInstance().PlayOnClickAudio("onClick");
        // The help panel, recognised by its close button's parent name, is hidden at once with no
        // tween, and the backdrop is left as it is. Other panels tween out, and then CloseComplete
        // hides the panel and the backdrop.
        if (button.transform.parent.name.Equals("Panel_Help"))
        {
            activePanel.SetActive(false);
        }
        else
        {
            // The lambda uses the panel that was active when the button was clicked.
            GameObject closingPanel = activePanel;
            TweenParams param = new TweenParams().OnComplete(delegate() { CloseComplete(closingPanel); });
            UIHelper.On_UI_Hiden(closingPanel, param);
        }
    }

    public void CloseComplete(GameObject go)
    {
        go.SetActive(false);
        panelBlack.SetActive(false);
    }

    /// <summary>
    /// Detaches the socket listener before disconnecting, then loads the selection scene and starts
    /// the "dating" music.
    /// </summary>
    void ButtonBackClick(GameObject button)
    {
        SocketManager.Instance.socketListener = null;
        SocketManager.Instance.Disconnect("Exit from the fishFarm.");
        BYResourceManager.LoadLevel("FKBY_Select");
        Global.instance.StartMuisc("dating", 0.9f);
    }

    void CursorSet()
    {
        // On Android and iOS the sight stays fully transparent. Elsewhere it is activated here,
        // and Update shows or hides it after that.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            mouseSight.alpha = 0;
        }
        else
        {
            mouseSight.gameObject.SetActive(true);
        }
    }

    public void PlayExpEffect()
    {
        // Skipped while the effect is already playing, so repeated calls do not restart it.
        if (!expEffect.isPlaying)
            expEffect.Play();
    }

    /// <summary>
    /// Removes each static handler that Start added, so the events stop calling into this destroyed
    /// object.
    /// </summary>
    void OnDestroy()
    {
        FishingFarmMaster.OnFarmFishChanged -= OnFarmFishChanged;
        FishingFarmMaster.OnFarmLevelChanged -= FishingFarmMaster_OnFarmLevelChanged;
        FishingFarmMaster.OnFarmExpChanged -= FishingFarmMaster_OnFarmExpChanged;
        FishingFarmMaster.OnFarmSizeLevelChanged -= OnFarmSizeChanged;
        FishingFarmMaster.OnGetFish -= FishingFarmMaster_OnGetFish;
        BagData.OnDiamondChanged -= BagData_OnDiamondChanged; ;
        BagData.OnGoldChanged -= BagData_OnGoldChanged;
        BagData.OnItemChanged -= BagData_OnItemChanged;
        farmMaster = null;

    }
}
