/*
 * A portal the fishing app runs on (base of PlatformElnozo and PlatformGame1977Backup, whose
 * constructors fill the protected fields). It holds the portal's site (HostURL), the game server
 * host (gameUrl, "host:port") and the web API host (webUrl), which come from host lists: the text
 * files at game_HostURL and web_HostURL, one host per line ("#" starts a comment). The portal's
 * configuration (site, host-list and configuration addresses, whether login asks a captcha and
 * whether the lobby runs over the socket) is "key=value" text, one setting a line:
 *     host=...  game_host=...  web_host=...  config_url=a,b  yan=0|1  socket_lobby=0|1
 *     game=...  web=...  recharge=...  download=...  feedback=...
 * The local copy is read before anything goes out: the copy saved by the last
 * Start_LoadAndSaveConfigData, else the file StreamingAssets/Config/<platform name>.txt that ships
 * with the app; its settings replace the constructor's. LoadConfig reads the configuration from
 * config_urls. Coroutines of this plain class run on Global's persistent object.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class PlatformEntity
{
	protected string[] instantUpdateUrl = new string[0];
	protected string platformName = string.Empty;
	protected string hostURL;
	protected string rechargeURL = string.Empty;
	protected string feedbackContent = string.Empty;
	protected string unityMoney = string.Empty;
	protected string downloadURL = string.Empty;
	protected string game_HostURL;
	protected string web_HostURL;
	protected string[] config_urls = new string[0];

	protected bool isYan;
	protected bool isSocketLobby;

	private string m_gameUrl;
	private string m_webUrl;
	private List<string> gameHostArr = new List<string>();
	private List<string> webHostArr = new List<string>();
	private int gameHostIndex;
	private int webHostIndex;
	private bool isLocalConfigLoaded;

	public string PlatformName { get { return platformName; } }
	public string HostURL { get { return hostURL; } }
	public string UnityMoney { get { return unityMoney; } }
	public string FeedbackContent { get { return feedbackContent; } }

	/// <summary>
	/// The game server in use, "host:port"; null until a host list or the configuration names one.
	/// </summary>
	public string gameUrl
	{
		get { return m_gameUrl; }
		set { m_gameUrl = value; }
	}

	/// <summary>
	/// The web API host in use; null until a host list or the configuration names one.
	/// </summary>
	public string webUrl
	{
		get { return m_webUrl; }
		set { m_webUrl = value; }
	}

	/// <summary>
	/// Whether login asks for a captcha.
	/// </summary>
	public bool IsYan { get { return isYan; } }

	/// <summary>
	/// Whether the lobby's account, mail and record services run over the socket instead of HTTP.
	/// </summary>
	public bool IsSocketLobby { get { return isSocketLobby; } }

	/// <summary>
	/// The address of the portal's notices.
	/// </summary>
	public string GameNoticeURL ()
	{
		return ConnectDefine.HostURL + "/notice/" + PlatformGameDefine.game.GameID + "/";
	}

	/// <summary>
	/// Reads the local copy of the configuration.
	/// </summary>
	public IEnumerator LoadLocalConfig ()
	{
		EnsureLocalConfig ();
		yield break;
	}

	/// <summary>
	/// Loads the configuration from config_urls in the background and saves it as the local copy
	/// for the next start; callback runs when it is done, loaded or not.
	/// </summary>
	public void Start_LoadAndSaveConfigData (Action callback)
	{
		Global.instance.StartCoroutine (DoLoadAndSaveConfigData (callback));
	}

	IEnumerator DoLoadAndSaveConfigData (Action callback)
	{
		string text = null;
		yield return Global.instance.StartCoroutine (DoLoadConfig (t => text = t));
		if (text != null)
		{
			PlayerPrefs.SetString (LocalConfigKey, text);
			PlayerPrefs.Save ();
		}
		if (callback != null)
		{
			callback ();
		}
	}

	/// <summary>
	/// Loads the configuration from the first of config_urls that answers.
	/// </summary>
	public IEnumerator LoadConfig ()
	{
		return DoLoadConfig (null);
	}

	IEnumerator DoLoadConfig (Action<string> loaded)
	{
		EnsureLocalConfig ();
		foreach (string url in config_urls)
		{
			if (string.IsNullOrEmpty (url))
			{
				continue;
			}
			WWW www = new WWW (url);
			yield return www;
			if (string.IsNullOrEmpty (www.error) && !string.IsNullOrEmpty (www.text))
			{
				ApplyConfig (www.text);
				if (loaded != null)
				{
					loaded (www.text);
				}
				yield break;
			}
			Debug.LogWarning ("PlatformEntity: config " + url + " failed: " + www.error);
		}
	}

	/// <summary>
	/// A game host list file other than the portal's: a full address, or a file name next to it.
	/// </summary>
	public void UpdateGFnameURL (string gfname)
	{
		game_HostURL = ReplaceFileName (game_HostURL, gfname);
	}

	public void UpdateWFnameURL (string wfname)
	{
		web_HostURL = ReplaceFileName (web_HostURL, wfname);
	}

	/// <summary>
	/// Loads the game host list and takes its first host (a random one with isRandom). A host
	/// file named since by a login reply (PlayerPrefs GFname) is used first.
	/// </summary>
	public IEnumerator LoadConfig_game_hostArr (Action callback = null, bool isRandom = false)
	{
		EnsureLocalConfig ();
		UpdateGFnameURL (PlayerPrefs.GetString ("GFname", string.Empty));
		List<string> hosts = new List<string> ();
		yield return Global.instance.StartCoroutine (LoadHostList (game_HostURL, hosts));
		if (hosts.Count > 0)
		{
			gameHostArr = hosts;
			gameHostIndex = isRandom ? UnityEngine.Random.Range (0, hosts.Count) : 0;
			gameUrl = gameHostArr[gameHostIndex];
		}
		if (callback != null)
		{
			callback ();
		}
	}

	/// <summary>
	/// Loads the web host list and takes its first host (a random one with isRandom). A host file
	/// named since by a login reply (PlayerPrefs WFname) is used first.
	/// </summary>
	public IEnumerator LoadConfig_web_hostArr (Action callback = null, bool isRandom = false)
	{
		EnsureLocalConfig ();
		UpdateWFnameURL (PlayerPrefs.GetString ("WFname", string.Empty));
		List<string> hosts = new List<string> ();
		yield return Global.instance.StartCoroutine (LoadHostList (web_HostURL, hosts));
		if (hosts.Count > 0)
		{
			webHostArr = hosts;
			webHostIndex = isRandom ? UnityEngine.Random.Range (0, hosts.Count) : 0;
			webUrl = webHostArr[webHostIndex];
		}
		if (callback != null)
		{
			callback ();
		}
	}

	/// <summary>
	/// Moves to the next game host of the list (after a failed connection).
	/// </summary>
	public void swithGameHostUrl (Action callback)
	{
		if (gameHostArr.Count > 0)
		{
			gameHostIndex = (gameHostIndex + 1) % gameHostArr.Count;
			gameUrl = gameHostArr[gameHostIndex];
		}
		if (callback != null)
		{
			callback ();
		}
	}

	/// <summary>
	/// Moves to the next web host of the list (after a failed request), or with isNext false back
	/// to the first.
	/// </summary>
	public void swithWebHostUrl (bool isNext, Action callback)
	{
		if (webHostArr.Count > 0)
		{
			webHostIndex = isNext ? (webHostIndex + 1) % webHostArr.Count : 0;
			webUrl = webHostArr[webHostIndex];
		}
		if (callback != null)
		{
			callback ();
		}
	}

	IEnumerator LoadHostList (string url, List<string> hosts)
	{
		if (string.IsNullOrEmpty (url))
		{
			yield break;
		}
		WWW www = new WWW (url);
		yield return www;
		if (!string.IsNullOrEmpty (www.error))
		{
			Debug.LogWarning ("PlatformEntity: host list " + url + " failed: " + www.error);
			yield break;
		}
		foreach (string line in www.text.Split ('\n'))
		{
			string host = line.Trim ();
			if (host.Length > 0 && !host.StartsWith ("#"))
			{
				hosts.Add (host);
			}
		}
	}

	string LocalConfigKey
	{
		get { return "LocalConfig" + platformName; }
	}

	/// <summary>
	/// Applies the local copy of the configuration once: the saved one, else the shipped file.
	/// </summary>
	void EnsureLocalConfig ()
	{
		if (isLocalConfigLoaded)
		{
			return;
		}
		isLocalConfigLoaded = true;
		string text = PlayerPrefs.GetString (LocalConfigKey, string.Empty);
		if (text.Length == 0)
		{
			string file = Application.streamingAssetsPath + "/Config/" + platformName + ".txt";
			if (File.Exists (file))
			{
				text = File.ReadAllText (file);
			}
		}
		ApplyConfig (text);
	}

	void ApplyConfig (string text)
	{
		foreach (string line in text.Split ('\n'))
		{
			string setting = line.Trim ();
			int eq = setting.IndexOf ('=');
			if (setting.StartsWith ("#") || eq <= 0)
			{
				continue;
			}
			string key = setting.Substring (0, eq).Trim ();
			string value = setting.Substring (eq + 1).Trim ();
			switch (key)
			{
			case "host": hostURL = value; break;
			case "game_host": game_HostURL = value; break;
			case "web_host": web_HostURL = value; break;
			case "config_url": config_urls = value.Split (new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries); break;
			case "yan": isYan = value == "1"; break;
			case "socket_lobby": isSocketLobby = value == "1"; break;
			case "game": gameUrl = value; break;
			case "web": webUrl = value; break;
			case "recharge": rechargeURL = value; break;
			case "download": downloadURL = value; break;
			case "feedback": feedbackContent = value; break;
			}
		}
	}

	static string ReplaceFileName (string url, string name)
	{
		if (string.IsNullOrEmpty (name))
		{
			return url;
		}
		if (name.IndexOf ("://") >= 0 || string.IsNullOrEmpty (url))
		{
			return name;
		}
		return url.Substring (0, url.LastIndexOf ('/') + 1) + name;
	}
}
