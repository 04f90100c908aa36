/*
 * Drives the main lobby: Start wires every entry in button to one click handler and one hover
 * handler, shows or hides the guide panel, and records a first-visit flag for guest users. Clicks
 * are matched to a button by GameObject name: quick start, logout and the farm, and the menu's
 * panels (the Menu and Bank objects of the scene), which are shown and, for the bag, the shop, its
 * gun tab and the ranking, filled from the web server; the rest only play the click sound. Hover
 * keeps at most one "UIUI" highlight child visible, tracked in last_uieffect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SimpleFramework;

public class UI_Select : Select
{
   
    public GameObject[] button;
    public GameObject panel_guide;

    GameObject clone;
    Transform last_uieffect;

    public static bool IsHaveUI = false;

    void Start()
    {
        if (Global.useLua)
        {
            GameObject ui = new GameObject("FKBY_Select");
            ui.AddComponent<LuaBehaviour>();
            enabled = false;
        }
        
        // The music starts before the listeners are attached, so it plays even when the Lua path
        // is taken.
        Global.instance.StartMuisc("dating",0.9f);
        for (int i = 0; i < button.Length; i++)
        {
            UIEventListener.Get(button[i]).onClick = ButtonOptionskHandle;
            UIEventListener.Get(button[i]).onHover = ButtonHoverHandle;
        }

        initGuide();

        Cursor.visible = true;

        if (!Global.IsClient)
        {
            initStart();
        }



        // For a guest, the first visit stores RegisterPrompt = 1 in PlayerPrefs. On a later visit
        // with the stored 1 and Global.RegisterPrompt still true, only the global flag is cleared.
        if (ZentezaUser.Instance.isGuest)
        {
            if (PlayerPrefs.GetInt("RegisterPrompt", 0) == 1 && Global.RegisterPrompt)
            {
                Global.RegisterPrompt = false;
            }
            else
            {
                PlayerPrefs.SetInt("RegisterPrompt", 1);
            }
        }


    }

    public void initGuide()
    {
        // A completed guide overrides NewGuide, so the panel is never shown again once
        // CompleteGuide is set.
        if (Global.CompleteGuide) {
            Global.NewGuide = false;
        }

        if (Global.NewGuide)
        {            
            NGUITools.SetActive(panel_guide, true);
            UI_Guide _UI_Guide = panel_guide.GetComponent<UI_Guide>();
            // The static back-reference is assigned before StartAnimation, so the guide can reach
            // this lobby while it animates.
            UI_Guide.uiSelect = this;
            _UI_Guide.StartAnimation(true);
        }
        else
        {
            NGUITools.SetActive(panel_guide, false);
        }
    }

    /// <summary>
    /// Buttons are compared by name, so two entries sharing a name resolve to the first index. The
    /// chain can read up to button[15], which needs sixteen entries unless an earlier one matches.
    /// </summary>
    public void ButtonOptionskHandle(GameObject go)
    {
        AudioHelper.getInstance().PlayOnClickAudio("onClick");
        if (button[0].name.Equals(go.name))
        {
            ShowPanel("Menu", "Panel_Mail");
        }
        else if (button[1].name.Equals(go.name))
        {
            ShowPanel("Menu", "Panel_Record");
        }
        else if (button[2].name.Equals(go.name))
        {
            ShowPanel("Menu", "Panel_Setting");
        }
        else if (button[3].name.Equals(go.name))
        {
            ShowPanel("Menu", "Panel_Personal");
        }
        else if (button[4].name.Equals(go.name))
        {
            ShowPanel("Bank", "Panel_Bank");
        }
        else if (button[5].name.Equals(go.name))
        {
            StartCoroutine(OnLoadBag(ShowPanel("Menu", "Panel_Bag").GetComponent<Bag>()));
        }



        else if (button[6].name.Equals(go.name))
        {
            OnClickButtonQuick();
        }
        else if (button[7].name.Equals(go.name))
        {
            // Logging out comes before loading the login scene, so that scene starts with no
            // signed-in user.
            ZentezaUser.Instance.Logout();
            BYResourceManager.LoadLevel("FKBY_Login");
        }

        else if (button[8].name.Equals(go.name))
        {
            UI_Shop shop = ShowPanel("Menu", "Panel_Shop").GetComponent<UI_Shop>();
            StartCoroutine(OnLoadList(FKBYConnectDefine.SHOP_LIST_URL, delegate(List<JSONObject> list)
            {
                List<Msg.ShopItem> items = list.ConvertAll(item => new Msg.ShopItem(item));
                shop.Init(items.FindAll(item => !IsGun(item)), items.FindAll(IsGun), new List<Msg.ShopItem>(), true);
            }));
        }
        else if (button[9].name.Equals(go.name))
        {
            Sales sales = ShowPanel("Menu", "Panel_Sales").GetComponent<Sales>();
            // Sales adds its guns on each Init, so they are asked for once.
            if (sales.grid_gun.transform.childCount == 0)
            {
                StartCoroutine(OnLoadList(FKBYConnectDefine.SHOP_LIST_URL, delegate(List<JSONObject> list)
                {
                    sales.Init(list.ConvertAll(item => new Msg.ShopItem(item)).FindAll(IsGun));
                }));
            }
        }
        else if (button[10].name.Equals(go.name))
        {
            HandselRanking ranking = ShowPanel("Menu", "Panel_HandselRank").GetComponent<HandselRanking>();
            StartCoroutine(OnLoadList(FKBYConnectDefine.HANDSEL_RANK_URL, delegate(List<JSONObject> list)
            {
                ranking.Init(list.ConvertAll(row => new HandselRank(row)));
            }));
        }

        else if (button[11].name.Equals(go.name))
        {
        }

        else if (button[12].name.Equals(go.name))
        {
            BYResourceManager.LoadLevel("FKBY_GameFarm");
        }
        else if (button[13].name.Equals(go.name))
        {          
        }
        else if (button[14].name.Equals(go.name))
        {
        }
        else if (button[15].name.Equals(go.name))
        {
        }

        
    }

    // A panel of the lobby's menu: the scene's menu object holds it hidden until its button shows it.
    GameObject ShowPanel(string menu, string panel)
    {
        GameObject go = GameObject.Find(menu).transform.Find(panel).gameObject;
        NGUITools.SetActive(go, true);
        return go;
    }

    // The bag's items, type by type as the bag shows them, then the bag.
    IEnumerator OnLoadBag(Bag bag)
    {
        foreach (Msg.ItemType type in new Msg.ItemType[] { Msg.ItemType.Stone, Msg.ItemType.ExchangeCard, Msg.ItemType.Other, Msg.ItemType.Gun })
        {
            yield return StartCoroutine(BagData.LoadItemData(type));
        }
        bag.Init();
    }

    // The shop's guns go to its gun tab.
    static bool IsGun(Msg.ShopItem item)
    {
        return FishDefine.GetItemTypeById(item.Id) == Msg.ItemType.Gun;
    }

    // A list of the web server (the shop's, the ranking's), handed on once it comes.
    IEnumerator OnLoadList(string url, System.Action<List<JSONObject>> onLoad)
    {
        UIHelper.ShowProgressHUD();
        WWW www = HttpConnect.Instance.HttpRequestWithSession(url);
        yield return www;
        HttpResult result = HttpConnect.Instance.BaseResult(www);
        UIHelper.HideProgressHUD();
        if (result.resultType == HttpResult.ResultType.Sucess)
        {
            onLoad((result.resultObject as JSONObject).list);
        }
        else
        {
            UIHelper.ShowMessage(result.resultObject as string, 1f);
        }
    }

    private void ButtonHoverHandle(GameObject go, bool isHover)
    {
        // Buttons without a child named "UIUI" leave last_uieffect untouched on hover-in.
        Transform uiEffect = go.transform.FindChild("UIUI");
        if (isHover)
        {
            if (uiEffect != null)
            {
                if (last_uieffect != null)
                {
                    // Hovering the same button again keeps its effect on instead of toggling it
                    // off.
                    if (last_uieffect != uiEffect)
                    {
                        uiEffect.gameObject.SetActive(true);
                        last_uieffect.gameObject.SetActive(false);
                    }
                }
                else
                {
                    uiEffect.gameObject.SetActive(true);
                }
                last_uieffect = uiEffect;
            }

        }
        else
        {
            // Any hover-out hides the remembered effect, even if it came from another button.
            if (last_uieffect != null)
            {
                last_uieffect.gameObject.SetActive(false);
                last_uieffect = null;
            }
        }
    }

}
