/*
 * Settings screen for music volume, effect volume, the effects toggle and the avatar choice. Start
 * copies the stored SettingInfo into the controls and builds 20 avatar toggles in one NGUI toggle
 * group. OnClickBack writes the controls back and saves them before leaving. Confirming an avatar
 * sends the selected toggle's name as the avatar id, either over HTTP or as a socket-lobby request
 * depending on IsSocketLobby. A success updates ZentezaUser's avatar number.
 */
using System.Collections;

using UnityEngine;

public class UpdateAvatar : ModuleBase
{
    public Transform vAvatars;
    public UIGrid vBoy;
    public UIGrid vGirl;

    public GameObject kAvatarPrefab;

    public UISlider    kBgVolumeSlider;
    public UISlider    kEffectVolumeSlider;
    public UIToggle    kSpecialEfficacy;
    public UILabel        kVersion;

    /// <summary>
    /// Every avatar toggle shares this group number, so only one can be on at a time and
    /// GetActiveToggle can find it.
    /// </summary>
    private readonly int AVATAR_GROUP = 2;

    void Start()
    {
        SettingInfo settingInfo = SettingInfo.Instance;
        kBgVolumeSlider.value = settingInfo.bgVolume;
        kEffectVolumeSlider.value = settingInfo.effectVolume;
        kSpecialEfficacy.value = settingInfo.specialEfficacy;
        kVersion.text = PlatformGameDefine.game.VersionName;

        LoadAvatars();

        // In socket-lobby mode the socket is started as the screen opens; SocketUpdateAvatar sends
        // its Request in that mode.
        if(PlatformGameDefine.playform.IsSocketLobby)
        {
            StartSocket(false);
        }
    }

    public override void OnClickBack()
    {
        SettingInfo settingInfo = SettingInfo.Instance;
        settingInfo.bgVolume = kBgVolumeSlider.value;
        settingInfo.effectVolume = kEffectVolumeSlider.value;
        // The values are saved before base.OnClickBack loads the Hall scene.
        settingInfo.specialEfficacy = kSpecialEfficacy.value;
        settingInfo.SaveInfo();

        base.OnClickBack();
    }

    public void OnClickUpdateAvatar()
    {
        if(!PlatformGameDefine.playform.IsSocketLobby)
        {
            StartCoroutine(DoOnClickUpdateAvatar());
        }else{
            SocketUpdateAvatar();
        }
    }

    IEnumerator DoOnClickUpdateAvatar()
    {
        // With no avatar selected the result is null, and nothing is sent and no HUD is shown.
        UIToggle selectedToggle = UIToggle.GetActiveToggle(AVATAR_GROUP);
        if (selectedToggle != null)
        {
            ZentezaProgressHUD.Instance.ShowWaitHUD(ZPLocalization.Instance.Get("HttpConnectWait"), false);

            // The toggle's name is its avatar number, set in LoadAvatars, for example "7".
            string aid = selectedToggle.gameObject.name;

            WWWForm form = new WWWForm();
            form.AddField("aid", aid);

            WWW www = HttpConnect.Instance.HttpRequestWithSession(ConnectDefine.USERINFO_AVATAR_URL, form);
            yield return www;

            HttpResult result = HttpConnect.Instance.BaseResult(www);

            ZentezaProgressHUD.Instance.HideHUD();

            if (result.resultType == HttpResult.ResultType.Sucess)
            {
                UpdateAvatarSucess(aid);

                ZentezaProgressHUD.Instance.ShowPromptHUD(ZPLocalization.Instance.Get("HttpConnectSucess"));
            }
            else {
                ZentezaProgressHUD.Instance.ShowPromptHUD(result.resultObject as string);
            }
        }
    }

    private void LoadAvatars()
    {
        int avatarNo = ZentezaUser.Instance.avatarNo;

        // Avatars 1–20 are built. Even numbers go into vBoy and odd numbers into vGirl, so avatar
        // 4 lands in vBoy with sprite "avatar_4". Only the user's current avatarNo starts switched
        // on.
        for (int i = 1; i <= 20; i++)
        {
            GameObject avatar = Instantiate(kAvatarPrefab) as GameObject;
            avatar.name = i.ToString();
            avatar.transform.parent = (i % 2 == 0) ? vBoy.transform : vGirl.transform;
            avatar.transform.localScale = Vector3.one;

            // 设置
            UIToggle toggle = avatar.GetComponent(typeof(UIToggle)) as UIToggle;
            toggle.value = avatarNo == i;
            toggle.group = AVATAR_GROUP;

            // 设置
            UISprite sprite = (avatar.transform.Find("Sprite").GetComponent(typeof(UISprite))) as UISprite;
            sprite.spriteName = "avatar_" + i;
        }

        // Both grids are flagged to lay out the children just added.
        vBoy.repositionNow = true;
        vGirl.repositionNow = true;
    }
    private void UpdateAvatarSucess(string aid)
    {
        ZentezaUser.Instance.UpdateAvatarNo(int.Parse(aid));
    }

	public void SocketUpdateAvatar()
	{
		UIToggle selectedToggle = UIToggle.GetActiveToggle(AVATAR_GROUP);
		if (selectedToggle != null)
		{
			ZentezaProgressHUD.Instance.ShowWaitHUD(ZPLocalization.Instance.Get("HttpConnectWait"), false);

			string aid = selectedToggle.gameObject.name;
			JSONObject form = new JSONObject();
			// The socket form sends aid as an int, while the HTTP form sends it as text.
			form.AddField("aid", int.Parse(aid));
            Request("AccountService/avatar_modify",form,(result)=>{
                UpdateAvatarSucess(aid);
                ZentezaProgressHUD.Instance.ShowPromptHUD(ZPLocalization.Instance.Get("HttpConnectSucess"));
            });
		}
	}
}
