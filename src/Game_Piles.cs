/*
 * Shows a scrolling row of coin-pile markers. AddPile reuses an inactive pile from listPiles or
 * instantiates one, places it 33 units right of the last child, alternates its background colour
 * and labels it with a shortened amount. While enabled, the MovePile coroutine slides the
 * container 33 units left on each tick and recycles the first pile once it leaves the screen.
 * RecyclePile keeps active piles at the front of listPiles, with nUseCoinPileCount as their count.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Game_Piles : MonoBehaviour {
	public float autoInterval = 1f;
	private GameObject pilePrefab;
	public TweenPosition tweenP;
	public float _duration = 0.3f;
	private readonly int distance = 33;
	private List<CoinPile> listPiles;
	private int nUseCoinPileCount;//当前分数均在使用的个数


	void OnEnable () {
		
		if (listPiles == null) {
			listPiles = new List<CoinPile> ();
		}
		
		if (pilePrefab == null) {			
			pilePrefab = BYResourceManager.LoadAsset ("Atlas_CoinPile", "pile") as GameObject;
		}
		// The count is rebuilt on enable from the active piles packed at the front of the list, so
		// piles still shown are not reused by index.
		nUseCoinPileCount = 0;
		while (nUseCoinPileCount < listPiles.Count && listPiles [nUseCoinPileCount].gameObject.activeSelf) {
			nUseCoinPileCount++;
		}
		StartCoroutine ("MovePile");
	}
	void OnDisable () {
		StopCoroutine ("MovePile");
	}

	//回收
	public void RecyclePile (CoinPile coinPile) {
		// Only the first nUseCoinPileCount entries are searched; the found pile swaps with the
		// last used entry, so removing one of four active piles leaves three active ones in slots
		// 0 to 2. A pile not found is left as is.
		for (int i=0; i<nUseCoinPileCount; i++) {
			if (listPiles [i] == coinPile) {
				listPiles [i] = listPiles [nUseCoinPileCount-1];
				listPiles [nUseCoinPileCount-1] = coinPile;
				coinPile.gameObject.SetActive (false);
				nUseCoinPileCount--;
				break;
			}
		}
		
	}

	//增加Pile
	public void AddPile(int num,string overlay) {
		// This is read before the new pile is parented, so it counts only the children already
		// present, including deactivated ones.
		int count= transform.childCount;
		CoinPile coinPile = null;
		if (nUseCoinPileCount >= listPiles.Count) {
			coinPile = GameObject.Instantiate(pilePrefab).GetComponent<CoinPile>();
			listPiles.Add(coinPile);
		} else {
			coinPile = listPiles [nUseCoinPileCount];
			coinPile.gameObject.SetActive (true);
		}
		nUseCoinPileCount++;

		coinPile.transform.parent = this.transform;
		coinPile.transform.localScale = Vector3.one;
		

		// The first pile resets the container to (50, 40) and sits at x 165; later piles go 33
		// past the last child, giving 165, 198, 231.
		if (count == 0) {
			this.transform.localPosition = new Vector3(50f, 40f, 0f);
			coinPile.transform.localPosition = new Vector3(165f, 0f, 0f);
		}
		else {	
			Vector3 pos = this.transform.GetChild(count-1).localPosition;
			pos.x += distance;
			coinPile.transform.localPosition = pos;
		}
		
		coinPile.piles = this;
		
		UISprite sprite = coinPile.GetComponent<UISprite>();
		UISprite bgSprite = coinPile.transform.Find ("color").GetComponent<UISprite> ();
		UILabel label = coinPile. GetComponentInChildren<UILabel>() ;
		
		// Backgrounds alternate between red and green based on the previous child; the first pile
		// keeps the prefab's colour.
		if (count > 0) {
			if(this.transform.GetChild(count-1).Find ("color").GetComponent<UISprite>().spriteName.Equals("red")) {
				bgSprite.spriteName = "green";
			} else {
				bgSprite.spriteName = "red";
			}
		}
		
		sprite.color = Color.white;
		sprite.spriteName = overlay;
		sprite.MakePixelPerfect ();
		label.text = "[b]" + pileNum (num);
		checkChildCount ();
	}

	private void _MovePile() {
		
		Vector3 pos = this.transform.localPosition;
		// The tween runs from the current position to 33 units left, one pile spacing per tick,
		// over _duration seconds.
		tweenP.ResetToBeginning ();
		tweenP.duration = _duration;
		tweenP.from = pos;
		pos.x -= distance;
		tweenP.to = pos;
		tweenP.PlayForward ();
		
		
	}


	
	IEnumerator MovePile() {
		
		while (true) {
			// autoInterval is read on every loop, so changes made by checkChildCount apply from
			// the next wait.
			yield return new WaitForSeconds(autoInterval);
			if(transform.childCount > 0 ) { 
				_MovePile();
				Transform pileTransform = this.transform.GetChild(0);
				CoinPile pile = pileTransform.GetComponent<CoinPile>();
				Camera camera = UICamera.mainCamera;
				if(pile != null && camera != null) {
					// A viewport x outside 0 to 1 means the first pile's pivot is off screen
					// horizontally.
					Vector3 pivotViewPos =  camera.WorldToViewportPoint(pileTransform.position);
					if(pivotViewPos.x < 0 || pivotViewPos.x > 1) {
						pile.Recycle();
						Altelix.Debuger.Debuger.LogWarning("pile is move out of screen");
					}
				}
			}
		}
	}
	
	public void checkChildCount() {
		int count = this.transform.childCount;
		// More piles mean faster scrolling: under 8 children gives 1 s ticks with 0.3 s tweens, 8
		// to 14 gives 0.5 s and 0.2 s, and 15 or more gives 0.1 s for both.
		if(count < 8) {
			autoInterval = 1f;
			_duration = 0.3f;
		} else if(count < 15){
			autoInterval = 0.5f;
			_duration = 0.2f;
		} else {
			autoInterval = 0.1f;
			_duration = 0.1f;
		}
	}
	
	private string pileNum(int num) {
		string str = string.Empty;
		string tail = "+";
		// Shortens the amount to its leading digits plus a unit, adding + when digits were
		// dropped: 2500 gives 2千+, 3000 gives 3千 and 250000 gives 25万+; 100000000 or more gives an
		// empty string.
		if (num < 1000) {
			str = num.ToString();
		} else if (num < 10000) {
			str = num.ToString().Substring(0, 1) + "千";
			if (num % 1000 != 0){
				str = str + tail;
			}
		} else if (num < 100000) {
			str = num.ToString().Substring(0, 1) + "万";
			if (num % 10000 != 0){
				str = str + tail;
			}
		} else if (num < 1000000) {
			str = num.ToString().Substring(0, 2) + "万";
			if (num % 10000 != 0){
				str = str + tail;
			}
		} else if (num < 10000000) {
			str = num.ToString().Substring(0, 1) + "百万";
			if (num % 1000000 != 0){
				str = str + tail;
			}
		} else if (num < 100000000) {
			str = num.ToString().Substring(0, 1) + "千万";
			if (num % 10000000 != 0){
				str = str + tail;
			}
		}
		return str;
	}
	
	private string pileName(int num) {
		string _name = "2";
		// Maps an amount to a name from 2 to 15; amounts above the top threshold keep 2.
		if (Global.mScene == 0) {
			if (num < 50) {
				_name = "2";
			} else if (num < 100) {
				_name = "3";
			} else if (num < 500) {
				_name = "4";
			} else if (num < 1000) {
				_name = "5";
			} else if (num < 5000) {
				_name = "6";
			} else if (num < 10000) {
				_name = "7";
			} else if (num < 50000) {
				_name = "8";
			} else if (num < 100000) {
				_name = "9";
			} else if (num < 150000) {
				_name = "10";
			} else if (num < 300000) {
				_name = "11";
			} else if (num < 350000) {
				_name = "12";
			} else if (num < 400000) {
				_name = "13";
			} else if (num < 450000) {
				_name = "14";
			} else if (num < 500000) {
				_name = "15";
			}
		}else{
			int scene  = Global.mScene;
			// Other scenes scale every threshold by 10^(scene+1): in scene 1 the base is 100, so
			// 4999 gives 2 and 5000 gives 3.
			int baseScore = (int)(Mathf.Pow(10,(scene+1)));
			if (num < 50 * baseScore) {
				_name = "2";
			} else if (num < 100 * baseScore) {
				_name = "3";
			} else if (num < 500 * baseScore) {
				_name = "4";
			} else if (num < 1000 * baseScore) {
				_name = "5";
			} else if (num < 5000 * baseScore) {
				_name = "6";
			} else if (num < 10000 * baseScore) {
				_name = "7";
			} else if (num < 15000 * baseScore) {
				_name = "8";
			} else if (num < 20000 * baseScore) {
				_name = "9";
			} else if (num < 25000 * baseScore) {
				_name = "10";
			} else if (num < 30000 * baseScore) {
				_name = "11";
			} else if (num < 35000 * baseScore) {
				_name = "12";
			} else if (num < 40000 * baseScore) {
				_name = "13";
			} else if (num < 45000 * baseScore) {
				_name = "14";
			} else if (num < 50000 * baseScore) {
				_name = "15";
			}
		}
		return _name;
	}
}
