/*
 * Shows the player's profile: on enable outside client mode, it fills the labels from the cached
 * ZentezaUser. The avatar and nickname buttons open sub-panels, and each sub-panel's handlers are
 * bound when it opens. Changing the avatar or the nickname posts a form with the session, and on
 * success updates both the labels and the cached user. In client mode an avatar pick only changes
 * the sprites on screen. The handlers tell the buttons apart by GameObject name, so those names
 * must differ.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// 个人中心
/// </summary>
public class Personal : ModuleBase
{

    public GameObject button_icon;
    public GameObject button_nickName;
    public GameObject button_OK;
    public GameObject button_canel;
    public GameObject button_add;
    public GameObject button_closeIcon;

    public UILabel nickName;
    public UILabel id;
    public UILabel lv;
    public UILabel holdCoin;
	public UILabel holdCoin2;
    public UILabel bankSave;

    public UIInput inputNickName;

    public GameObject kAvatarPrefab;
    public UIGrid vGrid;

    /// <summary>
    /// Every sprite that shows the current avatar. All of them are set together, so they stay in
    /// step.
    /// </summary>
    public UISprite[] sprite_icon;
    public GameObject panel_icon;
    public GameObject panel_nickName;

    void Start()
    {
        UIEventListener.Get(button_icon).onClick = ButtonPersonalHandle;
        UIEventListener.Get(button_nickName).onClick = ButtonPersonalHandle;
        UIEventListener.Get(button_add).onClick = ButtonPersonalHandle;
    }

    void OnEnable()
    {
        if (!Global.IsClient)
        {
            UpdateUserinfo();
        }
    }

    //更新个人账户信息
    private void UpdateUserinfo()
    {
        ZentezaUser euser = ZentezaUser.Instance;
        // Prefixing string.Empty makes a null nickname show as empty text.
        nickName.text = string.Empty + euser.nickname;
        id.text = "ID:" + euser.uid;
        // [b] is NGUI markup that makes the label bold.
        lv.text = "[b]Lv." + euser.level;
		// Both coin labels get the same formatted bag amount.
		holdCoin2.text = holdCoin.text = UIHelper.SetCoinStandard (euser.bagMoney);
        bankSave.text = "[b]" + UIHelper.SetCoinStandard(euser.bankMoney);
        for (int i = 0; i < sprite_icon.Length; i++)
        {
            // An avatar number below 1 falls back to the first avatar, so 0 gives "avatar_1".
            sprite_icon[i].spriteName = "avatar_" + (euser.avatarNo < 1 ? 1 : euser.avatarNo);
        }
    }

    //修改昵称
    private IEnumerator OnClickChangeNickname(GameObject go, string _nickname)
    {
        // A null nickname skips the request completely, with no HUD and no message.
        if (_nickname != null)
        {
            UIHelper.ShowProgressHUD(null, string.Empty);
            WWWForm form = new WWWForm();
            form.AddField("nickname", _nickname);
            var www = HttpConnect.Instance.HttpRequestWithSession(FKBYConnectDefine.USERINFO_NICKNAME_URL, form);
            yield return www;
            HttpResult result = HttpConnect.Instance.BaseResult(www);
            UIHelper.HideProgressHUD();
            if (result.resultType == HttpResult.ResultType.Sucess)
            {
                // The cached user takes the new nickname and the rename's cost; the labels are then refreshed from it.
                UpdateNickNameSucess(_nickname, 10000);
                ZentezaUser euser = ZentezaUser.Instance;
                nickName.text = euser.nickname;
                // Unlike SetCoinStandard, this format adds thousands separators, so 1234567 is
                // shown as 1,234,567.
                holdCoin2.text = holdCoin.text = string.Format("{0:#,0}", (int.Parse(euser.bagMoney)));

                UIHelper.On_UI_Hiden(panel_nickName);
                UIHelper.ShowMessage(GameConfig.get("HttpConnectSucess"), 1f);
            }
            else
            {
                UIHelper.ShowMessage(result.resultObject as string, 1f);
            }
        }
    }

    //修改头像
    private IEnumerator OnClickUpdateAvatar(GameObject selectedObject)
    {
        if (selectedObject != null)
        {
            UIHelper.ShowProgressHUD(null, string.Empty);
            // The form's avatar id is the clicked cell's name, which LoadAvatars sets to "1"
            // through "16".
            string aid = selectedObject.gameObject.name;
            WWWForm form = new WWWForm();
            form.AddField("aid", aid);
            var www = HttpConnect.Instance.HttpRequestWithSession(ConnectDefine.USERINFO_AVATAR_URL, form);
            yield return www;
            HttpResult result = HttpConnect.Instance.BaseResult(www);
            UIHelper.HideProgressHUD();
            if (result.resultType == HttpResult.ResultType.Sucess)
            {
                string _sprite = selectedObject.GetComponent<UISprite>().spriteName;
                for (int i = 0; i < sprite_icon.Length; i++)
                {
                    sprite_icon[i].spriteName = _sprite;
                }
                UIHelper.On_UI_Hiden(panel_icon);
                // The cached user's avatar number is updated only after the server accepts the
                // change.
                UpdateAvatarSucess(aid);
                UIHelper.ShowMessage(GameConfig.get("HttpConnectSucess"), 1f);
            }
            else
            {
                UIHelper.ShowMessage(result.resultObject as string, 1f);
            }
        }
    }

    //加载头像
    private void LoadAvatars()
    {
        ZentezaTools.ClearChildren(vGrid.transform);
        // Rebuilds the 16 avatar cells every time the panel opens, clearing the old cells first.
        // Cell i is named i and shows the sprite avatar_i.
        for (int i = 1; i <= 16; i++)
        {
            GameObject kAvatar = GameObject.Instantiate(kAvatarPrefab);
            kAvatar.name = i.ToString();
            kAvatar.transform.parent = vGrid.transform;
            kAvatar.transform.localPosition = Vector3.zero;
            kAvatar.transform.localScale = Vector3.one;
            // The avatar cells share a handler with the close button, and ButtonIconHandle tells
            // them apart by name.
            UIEventListener.Get(kAvatar).onClick = ButtonIconHandle;

            UISprite headIconSprite = (UISprite)kAvatar.GetComponent(typeof(UISprite));
            headIconSprite.spriteName = "avatar_" + i;
            headIconSprite.MakePixelPerfect();
        }
        vGrid.repositionNow = true;
    }

    //修改头像成功结果
    private void UpdateAvatarSucess(string aid)
    {
        ZentezaUser.Instance.UpdateAvatarNo(int.Parse(aid));
    }

    //修改昵称成功结果
    private void UpdateNickNameSucess(string nickname,int expense)
    {
        ZentezaUser.Instance.nickname = nickname;
        // bagMoney is stored as a string, so it is parsed as a long, reduced by the cost and
        // stored back. For example, 50000 with a cost of 10000 becomes 40000.
        ZentezaUser.Instance.bagMoney = (long.Parse(ZentezaUser.Instance.bagMoney) - expense).ToString();
    }

    public void ButtonPersonalHandle(GameObject go)
    {
        AudioHelper.getInstance().PlayOnClickAudio("onClick");
        if (button_icon.name.Equals(go.name))
        {
            UIHelper.On_UI_Show(panel_icon);
            LoadAvatars();
            // The close button's handler is bound each time the panel opens.
            UIEventListener.Get(button_closeIcon).onClick = ButtonIconHandle;
        }
        else if (button_nickName.name.Equals(go.name))
        {
            UIHelper.On_UI_Show(panel_nickName);
            // The input is cleared each time the panel opens, so an old entry is never sent again.
            if (!inputNickName.value.Equals(string.Empty))
            {
                inputNickName.value = string.Empty;
            }
            UIEventListener.Get(button_OK).onClick = ButtonNickNameHandle;
            UIEventListener.Get(button_canel).onClick = ButtonNickNameHandle;
        }
        else if (button_add.name.Equals(go.name))
        { }
    }

    public void ButtonNickNameHandle(GameObject go)
    {
        AudioHelper.getInstance().PlayOnClickAudio("onClick");
        if (button_OK.name.Equals(go.name))
        {
            // An empty nickname only shows a message and sends no request.
            if (!inputNickName.value.Equals(string.Empty))
            {
                StartCoroutine(OnClickChangeNickname(go, inputNickName.value));
            }
            else
            {
                UIHelper.ShowMessage(GameConfig.get("NicknameNull"), 1f);
            }
        }
        else if (button_canel.name.Equals(go.name))
        {
            UIHelper.On_UI_Hiden(panel_nickName);
        }
    }

    public void ButtonIconHandle(GameObject	 go)
    {
        AudioHelper.getInstance().PlayOnClickAudio("onClick");
        // The close button is checked first by name, so the avatar cells, named 1 through 16, must
        // not share its name.
        if (button_closeIcon.name.Equals(go.name))
        {
            UIHelper.On_UI_Hiden(panel_icon);
            return;
        }

        // In client mode nothing is sent and only the sprites on screen change.
        if (Global.IsClient)
        {
            string _sprite = go.GetComponent<UISprite>().spriteName;
            for (int i = 0; i < sprite_icon.Length; i++)
            {
                sprite_icon[i].spriteName = _sprite;
            }
            UIHelper.On_UI_Hiden(panel_icon);
        }else
        {
            StartCoroutine(OnClickUpdateAvatar(go));
        }
    }

}
