/*
 * Shows a win popup. ShowWinning fills the coin count and fish sprite, pops the popup in and moves
 * it toward a target. HidenWinning then swings it and shrinks it away, and HidenEnd turns off all
 * lamps and recycles it. Meanwhile Init lights the first count lamps and RunLightAni walks them
 * around the ring.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

/// <summary>
/// 奖杯界面
/// </summary>
public class UI_Cup : MonoBehaviour {

	public UISprite winning_fish;
	public UILabel win_number;

	/// <summary>
	/// 展示中奖
	/// </summary>
	/// <param name="winning">倍数</param>
	/// <param name="fishinfo">鱼信息</param>
	/// <param name="number">金币数</param>
	/// <param name="to">飞向位置</param>
	public void ShowWinning(int winning, FishInfo fishinfo, int number, Vector3 to)
	{
		Init ();

		win_number.text = number.ToString ();

		winning_fish.spriteName = fishinfo.name;

		// If the current atlas lacks the fish sprite, the fish atlas is loaded with LoadAsset and,
		// failing that, with LoadGameAsset.
		if (!winning_fish.isValid) 
		{
			GameObject tmpPrefab = BYResourceManager.LoadAsset("Atlas_FishTexture", "FishTexture.prefab") as GameObject;
			winning_fish.atlas = tmpPrefab.GetComponent("UIAtlas") as UIAtlas;
		}
		
		if (!winning_fish.isValid) 
		{
			winning_fish.atlas = BYResourceManager.LoadGameAsset("Atlas_FishTexture", "FishTexture.prefab").GetComponent("UIAtlas") as UIAtlas;
		}
		
		winning_fish.MakePixelPerfect ();

        // 0.7 is a speed, so the flight time depends on the distance to the target.
        transform.DOMove(to, 0.7f).SetSpeedBased().OnComplete(HidenWinning);

        // From makes the popup grow from zero to its current scale.
        transform.DOScale(Vector3.zero, 1).From().SetEase(Ease.OutElastic);

		AudioHelper.getInstance().PlayEffectSound ("ui_winning"+winning);
	}

	void HidenWinning()
	{
		pingpong.PlayForward ();

		transform.DOScale (Vector3.zero, 0.4f).SetDelay (2).SetEase (Ease.InBack).OnComplete (HidenEnd);
	}

	public void HidenEnd()
	{
		foreach (Transform t in parent) 
		{
			if(t.gameObject.activeSelf)
				t.gameObject.SetActive(false);
		}

		pingpong.ResetToBeginning ();
		pingpong.enabled = false;
		pingpong.transform.localEulerAngles = Vector3.zero;

		gameObject.Recycle ();
		StopCoroutine ("RunLightAni");
	}

	#region 灯动画相关

	public int count = 3;
	public float intervalTime = 0.1f;

	int initIndex;
	int childCount;
	Transform parent;
	TweenRotation pingpong;

	void Init()
	{
		if (pingpong == null) 
		{
			pingpong = transform.FindChild("pingpong").GetComponent<TweenRotation>();
		}

		if(parent == null)
		{
			parent = transform.FindChild ("pingpong/deng");
		}

		childCount = parent.childCount;
		// count must not exceed the number of lamps, or GetChild goes out of range.
		for (int i = 0; i < count; i++) 
		{
			parent.GetChild(i).gameObject.SetActive(true);
		}
		initIndex = 0;
		
		StartCoroutine ("RunLightAni");
	}

	
	IEnumerator RunLightAni()
	{
		while (true) 
		{
			yield return new WaitForSeconds(intervalTime);
			GameObject light = parent.GetChild(initIndex).gameObject;
			if (light.activeSelf) 
			{
				// A lit lamp passes its light count places ahead, wrapping past the end: with 10
				// lamps and count 3, lamp 8 lights lamp 1.
				int index = initIndex + count;
				int rand = UnityEngine.Random.Range(0, 3);
				
				Color color = new Color(rand == 0 ? 1 : UnityEngine.Random.value, rand == 1 ? 1 : UnityEngine.Random.value, rand == 2 ? 1 : UnityEngine.Random.value);
				
				if (index > childCount - 1) 
				{
					GameObject _light = parent.GetChild(index - childCount).gameObject;
					_light.SetActive(true);
					_light.GetComponent<UISprite>().color = color;
				}
				else 
				{
					GameObject _light = parent.GetChild(index).gameObject;
					_light.SetActive(true);
					_light.GetComponent<UISprite>().color = color;
				}
				light.SetActive(false);
			}
			
			// initIndex loops over every lamp, so the block of count lit lamps moves one step per
			// intervalTime.
			initIndex ++;
			if(initIndex > childCount - 1)
			{
				initIndex = 0;
			}
		}
	}
	#endregion
}
