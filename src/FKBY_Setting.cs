/*
 * Settings panel. It shows music, sound, effect and vibration toggles and stores each change in
 * AudioHelper or Global. It also sends an agent id to the server. A toggle's current state is read
 * back from its sprite name, so setButtonState and changedButtonState must use the same sprite,
 * label and tween for on and off. The agent input doubles as a lock: it is disabled once the user
 * already has an agent id, and sending is refused while it is disabled.
 */
using UnityEngine;
using System.Collections;

public class FKBY_Setting : ModuleBase
{
	public GameObject button_Music_on_off;
	public GameObject button_Audio_on_off;
	public GameObject button_Effect_on_off;
	public GameObject button_Vibration_on_off;
	public UIInput kTuiID;
	public GameObject button_tuiSend;
	public UITexture texBlack;
	// Use this for initialization
	void Start ()
	{
		// Toggles are drawn from the stored states before the click handlers are wired, so the
		// first click flips the state as stored.
		setButtonState(button_Music_on_off,AudioHelper.getInstance().getMusicState());
		setButtonState(button_Audio_on_off,AudioHelper.getInstance().getEffectState());
		setButtonState(button_Effect_on_off,Global.Effect);
		setButtonState(button_Vibration_on_off,Global.Vibrate);

		UIEventListener.Get(button_Music_on_off).onClick = ButtonMusicOnOffHandle;
		UIEventListener.Get(button_Audio_on_off).onClick = ButtonAudioOnOffHandle;
		UIEventListener.Get(button_Effect_on_off).onClick = ButtonEffectOnOffHandle;
		UIEventListener.Get(button_Vibration_on_off).onClick = ButtonVibrationOnOffHandle;
		UIEventListener.Get(button_tuiSend).onClick = ButtonSendTuiIDHandle;
	}

	void OnEnable ()
	{
		// An agent id counts as set unless it is "-1", empty or null. A set id is shown and the
		// input disabled, and OnClickTui reads that as already bound.
		if ("-1" != ZentezaUser.Instance.agentID &&
			string.Empty != ZentezaUser.Instance.agentID &&
			ZentezaUser.Instance.agentID != null)
		{
			kTuiID.value = ZentezaUser.Instance.agentID;
			kTuiID.enabled = false;
		}
	}
	
	public void ButtonMusicOnOffHandle(GameObject go)
	{
		AudioHelper.getInstance().PlayOnClickAudio("onClick");
		
		AudioHelper.getInstance().setMusicState(changedButtonState(ref go));
	}
	public void ButtonAudioOnOffHandle(GameObject go)
	{
		AudioHelper.getInstance().PlayOnClickAudio("onClick");
		
		bool state = changedButtonState(ref go);
		AudioHelper.getInstance().setAudioState(state);
		// Only the first Rooms object is checked. Among its Island-layer children, the first one
		// whose effect is showing and whose sound differs from the new state is switched, then the
		// loop stops. At most one island's ambient sound changes.
		Rooms[] _rs = FindObjectsOfType(typeof(Rooms)) as Rooms[];
		if(_rs != null  && _rs.Length > 0) {
			Rooms _r = _rs[0];
			foreach(Transform t in _r.transform) {
				if(t.gameObject.layer == LayerMask.NameToLayer("Island")) {
					Transform soundAmb = t.FindChild("sound");
					Transform effect = t.FindChild("effect");
					if(soundAmb != null && effect != null && soundAmb.gameObject.activeSelf != state && effect.gameObject.activeSelf) {
						soundAmb.gameObject.SetActive(state);
						break;
					}
				}
			}
		}
	}
	public void ButtonEffectOnOffHandle(GameObject go)
	{

		
		AudioHelper.getInstance().PlayOnClickAudio("onClick");
		
		SetEffectState(changedButtonState(ref go));
	}
	
	public void ButtonVibrationOnOffHandle(GameObject go)
	{
		AudioHelper.getInstance().PlayOnClickAudio("onClick");
		
		SetVibrateState(changedButtonState(ref go));
	}
	
	/// <summary>
	/// Flips a toggle from its current sprite and returns the new state: "di_on" becomes off and
	/// returns false, anything else becomes on and returns true.
	/// </summary>
	private bool changedButtonState(ref GameObject go)
	{
		UIButton button = go.GetComponent<UIButton>();
		UILabel label = go.GetComponentInChildren<UILabel>();
		TweenPosition tweenPosition = go.GetComponentInChildren<TweenPosition>();
		if (button.normalSprite.Equals("di_on"))
		{
			button.normalSprite = "di_off";
			label.text = "关";
			label.color = Color.white;
			tweenPosition.PlayReverse();
			return false;
		}
		button.normalSprite = "di_on";
		label.text = "开";
		label.color = new  Color(55f/255,70f/255,90f/255);
		tweenPosition.PlayForward();
		return true;
	}
	
	private void setButtonState(GameObject go,bool state)
	{
		UIButton button = go.GetComponent<UIButton>();
		UILabel label = go.GetComponentInChildren<UILabel>();
		TweenPosition tweenPosition = go.GetComponentInChildren<TweenPosition>();
		if(state==true)
		{
			button.normalSprite = "di_on";
			label.text = "开";
			label.color = new  Color(55f/255,70f/255,90f/255);
			tweenPosition.PlayForward();
		}
		else
		{
			button.normalSprite = "di_off";
			label.text = "关";
			label.color = Color.white;
			tweenPosition.PlayReverse();
		}
	}
	
	private void SetEffectState(bool _state)
	{
		bool i = _state;
		if(i) 
		{
			Global.Effect = true;
			EffectOnOff(true);
		}
		else
		{
			Global.Effect = false;
			EffectOnOff(false);
		}
	}
	
	private void SetVibrateState(bool _state)
	{
		bool i = _state;
		if(i) 
		{
			Global.Vibrate = true;
		}
		else
		{
			Global.Vibrate = false;
		}
	}
	/// <summary>
	/// Turns the effects on or off: FishOffsetAnim, ScreenWaterDropEffect, and every ParticleSystem
	/// under objects tagged "canShutEffect". Components that are not found are skipped.
	/// </summary>
	void EffectOnOff(bool _state)
	{
		FishOffsetAnim _fishOffsetAnim=(FishOffsetAnim)FindObjectOfType(typeof(FishOffsetAnim)) as FishOffsetAnim;
		if(_fishOffsetAnim!=null)
		{
			if(_state)
			{
				_fishOffsetAnim.enabled=true;
			}
			else
			{
				_fishOffsetAnim.enabled=false;
			}
		}
		
		ScreenWaterDropEffect _screenWaterDropEffect=(ScreenWaterDropEffect)FindObjectOfType(typeof(ScreenWaterDropEffect)) as ScreenWaterDropEffect;
		if(_screenWaterDropEffect!=null)
		{
			if(_state)
			{
				_screenWaterDropEffect.enabled=true;
			}
			else
			{
				_screenWaterDropEffect.enabled=false;
			}	
		}
		GameObject[] _gameObjects = GameObject.FindGameObjectsWithTag("canShutEffect");
		foreach(GameObject _go in _gameObjects)
		{
			ParticleSystem[] _particleSystems = _go.GetComponentsInChildren<ParticleSystem>();
			foreach(ParticleSystem _ps in _particleSystems)
			{
				if(_state)
				{
					_ps.Play();
				}
				else
				{
					_ps.Stop();
				}
			}
		}
	}

	private void ButtonSendTuiIDHandle(GameObject go)
	{
		AudioHelper.getInstance().PlayOnClickAudio("onClick");

		OnClickTui();
	}

	/// <summary>
	/// kTuiID.enabled acts as the "not yet bound" flag that OnEnable sets. When it is false a
	/// failure message is shown and nothing is sent.
	/// </summary>
	private void OnClickTui()
	{
		if (kTuiID.enabled)
		{
			StartCoroutine(DoClickTui());
		}
		else
		{
			UIHelper.ShowMessage(GameConfig.get("Agent_set_fail"));
		}
	}

	/// <summary>
	/// Posts the typed id as "uid" with the session. The HUD is hidden once the response arrives,
	/// and then either the success text or the server's error text is shown.
	/// </summary>
	IEnumerator DoClickTui()
	{
		UIHelper.ShowProgressHUD();		
		
		WWWForm form = new WWWForm();
		form.AddField("uid", kTuiID.value);

		WWW www = HttpConnect.Instance.HttpRequestWithSession(ConnectDefine.CHANGE_AGENT_URL, form);
		
		yield return www;
		HttpResult result = HttpConnect.Instance.RegisterResult(www);
		
		UIHelper.HideProgressHUD();
		
		if (result.resultType == HttpResult.ResultType.Sucess)
		{
			//成功
			ZentezaUser.Instance.agentID = kTuiID.value;
			kTuiID.enabled = false;
			UIHelper.ShowMessage(GameConfig.get("Agent_set_success"));
		}
		else
		{
			//失败
			UIHelper.ShowMessage(result.resultObject as string);
		}

	}
}
