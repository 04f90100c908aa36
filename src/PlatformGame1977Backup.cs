/*
 * Fills the inherited PlatformEntity fields in its constructor and leaves instantUpdateUrl and
 * config_urls at whatever values the base class gives them.
 */
using UnityEngine;

public class PlatformGame1977Backup : PlatformEntity
{
	public PlatformGame1977Backup ()
	{
		platformName = "1977backup";
		hostURL = "http://portal-two.example";
        rechargeURL = string.Empty;
        feedbackContent = "客服QQ: 100000002";
        unityMoney = "欢乐豆";
        downloadURL = "http://files-two.example/download/unity/1977backup/";
        game_HostURL = "http://files-two.example/api/787go.conf";
        web_HostURL = "http://files-two.example/api/787go-web.conf";
	}
}
