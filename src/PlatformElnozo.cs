/*
 * Assigns this portal's values to the inherited PlatformEntity fields in its constructor; unlike
 * the backup portal, it also sets the instant-update and configuration address arrays.
 */
using UnityEngine;

public class PlatformElnozo : PlatformEntity
{
	public PlatformElnozo ()
	{
		instantUpdateUrl = new string[] {"http://updates-one.example/gamefkby/InstantUpdate/"};
		platformName = "elnozo";
		hostURL = "http://portal-one.example";
        // Set explicitly to string.Empty rather than left at the base class's value.
        rechargeURL = string.Empty;
        feedbackContent = "客服QQ: 100000001";
		unityMoney = "欢乐豆";
		downloadURL = "http://files-one.example/download/unity/game407/";
		game_HostURL = "http://files-one.example/api/mgylc.conf";
		web_HostURL="http://files-one.example/api/mgylc-web.conf";
		config_urls= new [] {"http://portal-one.example/131newunity/config999.xml","http://portal-one.example/131unity/config999.xml" };
	}
}
