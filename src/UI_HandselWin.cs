/*
 * Runs a prize wheel. The panel scales in when enabled, the start button spins the wheel in two
 * chained tweens, and the landed segment picks a multiplier from rotes. That multiplier is passed
 * to UI_Match before the panel shrinks and deactivates. isCold is true only while no spin runs, so
 * clicks during a spin are ignored.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class UI_HandselWin : MonoBehaviour
{
	private void Awake()
	{
		this.rotes = new float[] { 0.2f, 0.3f, 0.4f, 0.5f, 0.6f, 0.7f, 0.8f, 0.9f };
		UIEventListener.Get(this.startButton).onClick = new UIEventListener.VoidDelegate(this.StartButtonHandle);
	}

	private void OnEnable()
	{
		base.gameObject.transform.localScale = Vector3.zero;
		base.transform.DOScale(Vector3.one * 0.8f, 1f).SetEase(Ease.OutElastic);
	}

	private void Hiden()
	{
		base.transform.DOScale(Vector3.zero, 1.5f).SetEase(Ease.InBack).OnComplete(delegate
		{
			this.disable(base.gameObject);
		});
	}

	private void disable(GameObject go)
	{
		go.SetActive(false);
	}

	public void StartButtonHandle(GameObject go)
	{
		this.onStartButtonClick();
	}

	public bool getTurntableStatus()
	{
		return this.isCold;
	}

	public void onStartButtonClick()
	{
		if (!this.isCold)
		{
			return;
		}
		this.isCold = false;
		// Eases in to z = 1800 - enul over 2 s, using enul, the previous landing angle. enul is
		// then cleared, and turntableStart runs when the tween completes.
		this.Turntable.transform.DORotate(new Vector3(0f, 0f, 1800f - this.enul), 2f, RotateMode.FastBeyond360).SetEase(Ease.InQuad).OnComplete(new TweenCallback(this.turntableStart));
		this.enul = 0f;
		if (Global.Effect)
		{
			this.shandian.SetActive(true);
		}
	}

	private void turntableStart()
	{
		this.getTurntableResult();
		// Each of the 8 segments spans 45 degrees, and the landing angle is a segment centre; e.g.
		// result 3 gives 45*3+22.5 = 157.5.
		this.enul = 45f * (float)this.result + 22.5f;
		this.Turntable.transform.DORotate(new Vector3(0f, 0f, 1440f + this.enul + 2f), 5f, RotateMode.FastBeyond360).SetEase(Ease.OutExpo).OnComplete(new TweenCallback(this.turntableEnd));
	}

	private void turntableEnd()
	{
		Vector3 eulerAngles = this.Turntable.transform.eulerAngles;
		// Snaps z to exactly enul, dropping the extra 2 degrees and full turns that the tween
		// added.
		eulerAngles.z = this.enul;
		this.Turntable.transform.eulerAngles = eulerAngles;
		this.isCold = true;
		this.shandian.SetActive(false);
		this.setResult();
	}

	private void setResult()
	{
		// result indexes rotes; e.g. result 4 gives 0.6.
		FKBY_Singleton<UI_Match>.Instance.resetLineCoinOnce(this.rotes[this.result]);
		this.Hiden();
	}

	private void getTurntableResult()
	{
		// The int overload of Random.Range excludes its max, so roll is 1 to 99 and Range(6, 7)
		// yields only 6. The ratio of current to initial line coin picks the table. At 9 or above,
		// roll 1 gives 6, rolls 2 to 5 give 4, and other rolls give 1 or 2.
		int roll = UnityEngine.Random.Range(1, 100);
		float lineCoin = FKBY_Singleton<UI_Match>.Instance.getLineCoinOnce();
		float initLineCoin = FKBY_Singleton<UI_Match>.Instance.getInitLineCoinOnce();
		float ratio = lineCoin / initLineCoin;
		if (ratio >= 9f)
		{
			if (roll == 1)
			{
				this.result = UnityEngine.Random.Range(6, 7);
			}
			else if (roll <= 5)
			{
				this.result = UnityEngine.Random.Range(4, 5);
			}
			else
			{
				this.result = UnityEngine.Random.Range(1, 3);
			}
		}
		else if (ratio >= 6f)
		{
			if (roll == 1)
			{
				this.result = UnityEngine.Random.Range(7, 8);
			}
			else if (roll <= 10)
			{
				this.result = UnityEngine.Random.Range(5, 6);
			}
			else
			{
				this.result = UnityEngine.Random.Range(1, 4);
			}
		}
		else if (roll <= 5)
		{
			this.result = UnityEngine.Random.Range(7, 8);
		}
		else if (roll <= 35)
		{
			this.result = UnityEngine.Random.Range(4, 6);
		}
		else
		{
			this.result = UnityEngine.Random.Range(1, 3);
		}
	}

	public GameObject Turntable;

	public GameObject startButton;

	public GameObject shandian;

	private float enul;

	private float enul2;

	private int result = 0;

	private float[] rotes;

	private bool isCold = true;

	public enum ZhuanPan_State
	{
		Normal,
		Run
	}

	private enum TurnType
	{
		gameModel1,
		gameModel2
	}

	private enum resultIndex
	{
		WINNINGS500,
		WINNINGS70PERCENT,
		WINNINGS300,
		WINNINGS50PERCENT,
		WINNINGS200,
		WINNINGS30PERCENT,
		WINNINGS100,
		WINNINGS100PERCENT
	}
}
