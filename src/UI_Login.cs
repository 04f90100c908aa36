/*
 * Drives the login screen. When Global.useLua is set, it creates a Lua-driven object and disables
 * itself. Otherwise it routes the login, register and forget buttons through one handler that
 * tells them apart by name. Escape opens a quit panel, and the two toggles are kept so auto-login
 * implies remember-password.
 */
using UnityEngine;

public class UI_Login : FKBY_Login
{
	void Start()
	{
		Global.waterObj.SetActive(true);
		if (Global.useLua)
		{
			GameObject _go = new GameObject("FKBY_Login");
            _go.AddComponent <SimpleFramework.LuaBehaviour>();
			// Disabling this component also stops its Update, so Escape is not handled here in Lua
			// mode.
			enabled = false;
		}
		else
		{
			if (!Global.IsClient)
			{
				Init();
			}

			// One handler serves all three buttons and compares GameObject names, so the buttons
			// must have distinct names.
			UIEventListener.Get(button_login).onClick = ButtonLoginHandle;
			UIEventListener.Get(button_register).onClick = ButtonLoginHandle;
			UIEventListener.Get(button_forget).onClick = ButtonLoginHandle;
		}
	}

	public void ButtonLoginHandle(GameObject go)
	{
		AudioHelper.getInstance().PlayOnClickAudio("onClick");
		if (button_login.name.Equals(go.name))
		{
			if (Global.IsClient)
			{
				// In client mode the form is skipped; the user is built from the web server's info
				// and the selection scene loads.
				ZentezaUser.Instance.InitUserWithDict(BYWebServer.getUserInfo().ToDictionary(), "1");
				BYResourceManager.LoadLevel("FKBY_Select");
			}
			else
				OnClickLogin();
		}
		else if (button_register.name.Equals(go.name))
		{
			ShowPanel(panel_register);
			string guestId = PlayerPrefs.GetString("GuestUserId", string.Empty);
			// The guest prompt only appears over the register panel when a non-empty guest id is
			// stored.
			if (!guestId.Equals(string.Empty))
			{
				ShowPanel(panel_guestReg);
			}
		}
		else if (button_forget.name.Equals(go.name))
		{
			Application.OpenURL(ConnectDefine.FORGET_PASSWORD_URL);
		}
	}

	void GuestRegHandle(GameObject go)
	{
		FKBY_Register registerPanel = panel_register.GetComponent<FKBY_Register>();
		if (go.name.Equals("Button_OK"))
		{
			registerPanel.SetGuestReg(true);
		}
		else if (go.name.Equals("Button_canel"))
		{
			registerPanel.SetGuestReg(false);
		}
		AudioHelper.getInstance().PlayOnClickAudio("onClick");
		HidePanel(panel_guestReg, go);
	}

	public void ButtonQuitPanelHandle(GameObject go)
	{
		if (button_quitOK.name.Equals(go.name))
		{
			AudioHelper.getInstance().PlayOnClickAudio("onClick");
			Application.Quit();
		}
		else if (button_quitCanel.name.Equals(go.name))
		{
			HidePanel(panel_quit, go);
		}
	}

	public void OnChangeRememberPs()
	{
		// Together with OnChangeAutoLogin this keeps auto-login from ever being on while
		// remember-password is off.
		if (!kRememberPs.value)
		{
			kAutoLogin.value = false;
		}
	}

	public void OnChangeAutoLogin()
	{
		if (kAutoLogin.value)
		{
			kRememberPs.value = true;
		}
	}

	// Update is called once per frame
	void Update()
	{
		// GetKey is true on every frame the key is held, so the panel is re-shown and the
		// listeners re-assigned each frame. Assigning onClick replaces the delegate, so handlers
		// do not pile up.
		if (Input.GetKey(KeyCode.Escape))
		{
			ShowPanel(panel_quit);
			UIEventListener.Get(button_quitOK).onClick = ButtonQuitPanelHandle;
			UIEventListener.Get(button_quitCanel).onClick = ButtonQuitPanelHandle;
		}
	}
}
