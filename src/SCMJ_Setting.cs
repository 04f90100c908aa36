/*
 * Drives a settings panel of on/off toggle buttons. Start paints each button's sprite from the
 * value stored in AudioHelperSCMJ or GlobalSCMJ, then binds the click handlers. Every bound
 * handler plays the button sound, flips the sprite through changedButtonState and writes the
 * returned value back to the store it was read from. The sprite name is the only toggle state kept
 * here, with "xia-on" meaning on, so Start has to paint the sprites before any click is handled.
 */
using System.Collections;
using UnityEngine;
using DG;
using DG.Tweening;
using System;
using LitJson;

public class SCMJ_Setting : MonoBehaviour
{
	public GameObject button_Music_on_off;
	public GameObject button_Audio_on_off;
	public GameObject button_Effect_on_off;
	public GameObject button_Language_on_off;
	public GameObject button_Audio2_on_off;
	public GameObject button_AutoStart_on_off;

	void Start ()
	{
        // Each sprite is set from the saved value so the first click flips from the real state;
        // for example, a saved music state of false shows "xia-off", and one click then turns
        // music on.
        setButtonState(button_Music_on_off, AudioHelperSCMJ.getInstance().getMusicState());
        setButtonState(button_Audio_on_off, AudioHelperSCMJ.getInstance().getEffectState());
        setButtonState(button_Audio2_on_off, AudioHelperSCMJ.getInstance().getEffectState2());
        setButtonState(button_Effect_on_off, GlobalSCMJ.Effect);
        setButtonState (button_AutoStart_on_off, GlobalSCMJ.AutoStart);
        setButtonState (button_Language_on_off, GlobalSCMJ.ChuanLanguage);

		// Assigning onClick replaces any delegate already on these listeners rather than adding to
		// it.
		UIEventListener.Get (button_Music_on_off).onClick = ButtonMusicOnOffHandle;
		UIEventListener.Get (button_Audio_on_off).onClick = ButtonAudioOnOffHandle;
        UIEventListener.Get (button_Language_on_off).onClick = ButtonLanguageOnOffHandle;
        UIEventListener.Get (button_Audio2_on_off).onClick = ButtonAudio2OnOffHandle;
        UIEventListener.Get(button_Effect_on_off).onClick = ButtonEffectOnOffHandle;
        UIEventListener.Get (button_AutoStart_on_off).onClick = ButtonAutoStartOfHandle;
	}


	void OnEnable ()
	{
	}


	public void ButtonMusicOnOffHandle (GameObject go)
	{
		Debug.Log("ButtonMusicOnOffHandle");
		mainGameMusic.instance.ButtonSound ();
        // changedButtonState runs first and returns the state after the flip, and that is the
        // value stored.
        AudioHelperSCMJ.getInstance().setMusicState(changedButtonState(ref go));
	}

	public void ButtonAudioOnOffHandle (GameObject go)
	{
		mainGameMusic.instance.ButtonSound ();
        AudioHelperSCMJ.getInstance().setAudioState(changedButtonState(ref go));
	}

    public void ButtonAudio2OnOffHandle(GameObject go)
    {
        mainGameMusic.instance.ButtonSound();
        AudioHelperSCMJ.getInstance().setAudioState2(changedButtonState(ref go));
    }

    public void ButtonEffectOnOffHandle(GameObject go)
    {
        mainGameMusic.instance.ButtonSound();
        SetEffectState(changedButtonState(ref go) == true ? true : false);
    }

    public void ButtonAutoStartOfHandle(GameObject go)
	{
        mainGameMusic.instance.ButtonSound();
        SetAutoStartState(changedButtonState(ref go) == true ? true : false);
	}

	public void ButtonVibrationOnOffHandle (GameObject go)
	{
		mainGameMusic.instance.ButtonSound ();
        SetVibrateState(changedButtonState(ref go) == true ? true : false);
	}

    public void ButtonLanguageOnOffHandle (GameObject go)
    {
        mainGameMusic.instance.ButtonSound ();
        SetLanguageState(changedButtonState(ref go) == true ? true : false);
    }

    public void ButtonCloseHandle ()
	{
	}

    /// <summary>
    /// Stores the language flag that Start reads to paint the language button the next time it
    /// runs.
    /// </summary>
    private void SetLanguageState(bool _state)
    {
        bool state = _state;
        if (state == true)
        {
            GlobalSCMJ.ChuanLanguage = true;
        }
        else
        {
            GlobalSCMJ.ChuanLanguage = false;
        }
    }

	void SetOptState (bool _state)
	{
		bool state = _state;
		if (state == true) {
			GlobalSCMJ.SingleClick = true;
		} else {
			GlobalSCMJ.SingleClick = false;
		}
	}

	/// <summary>
	/// Toggles by sprite name: exactly "xia-on" becomes "xia-off" and returns false, while any
	/// other name, including an unexpected one, becomes "xia-on" and returns true.
	/// </summary>
	bool changedButtonState (ref GameObject go)
	{
		UIButton item_Button = go.GetComponent<UIButton> ();

		if (item_Button.normalSprite.Equals ("xia-on")) {
			item_Button.normalSprite = "xia-off";
			return false;
		} else {
			item_Button.normalSprite = "xia-on";
			return true;
		}
	}

	/// <summary>
	/// Writes the same two sprite names that changedButtonState compares against, so the two
	/// methods must keep those strings in step.
	/// </summary>
	void setButtonState (GameObject go, bool state)
	{
		UIButton item_Button = go.GetComponent<UIButton> ();
		if (state) {
			item_Button.normalSprite = "xia-on";
		} else {
			item_Button.normalSprite = "xia-off";
		}
	}

	void SetEffectState (bool _state)
	{
		bool state = _state;
		if (state == true) {
			GlobalSCMJ.Effect = true;
		} else {
			GlobalSCMJ.Effect = false;
		}
	}

	void SetAutoStartState (bool _state)
	{
		bool state = _state;
		if (state == true) {
			GlobalSCMJ.AutoStart = true;
		} else {
			GlobalSCMJ.AutoStart = false;
		}
	}

	void SetVibrateState (bool _state)
	{
		bool state = _state;
		if (state == true) {
			GlobalSCMJ.Vibrate = true;
		} else {
			GlobalSCMJ.Vibrate = false;
		}
	}

	void EffectOnOff (bool _state)
	{

	}

    void ButtonSendTuiIDHandle(GameObject go)
    {
        AudioHelperSCMJ.getInstance().PlayOnClickAudio("onClick");
        OnClickTui();
    }

    void OnClickTui()
    {

    }

    /// <summary>
    /// Shows the progress HUD, then sends a session-carrying request with an empty form to
    /// CHANGE_AGENT_URL and yields until the WWW request completes.
    /// </summary>
    IEnumerator DoClickTui()
    {
        UIHelper.ShowProgressHUD();
        WWWForm form = new WWWForm();
        WWW wwwWithSession = HttpConnect.Instance.HttpRequestWithSession(ConnectDefine.CHANGE_AGENT_URL, form);
        yield return wwwWithSession;
    }
}
