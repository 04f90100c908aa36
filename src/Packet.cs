/*
 * A single falling packet. It moves along its own rotated down axis until it is opened or leaves
 * the view, then it is recycled. Opening it stops the packet, swings it upright, shows the open
 * sprite and amount, spawns a coin for non-zero money, fades it out and recycles it.
 */
using UnityEngine;
using System.Collections;

public class Packet : MonoBehaviour {

	public float speed;
	public int money;

	public UILabel addCoin;
	
	public ParticleSystem ps;

	public Game_Coin kCoinPrefab;

	private bool isStop;
	
//	UI 不需要物理相关的东西了 偷了个懒
	void Update () {
		if (isStop) {
			return;
		}
		transform.Translate(Vector3.down * Time.deltaTime * speed);

		Vector2 un = UICamera.mainCamera.WorldToViewportPoint(transform.position);
		// Recycles once the packet is half a viewport past the left or bottom edge.
		if (un.x < -0.5f || un.y < -0.5f) {
			recycle();
		}
	}

	public void OpenPacket(){
		StartCoroutine(openPacket());
	}

	IEnumerator openPacket(){
		// Disabling the collider stops a second raycast from opening the same packet again.
		GetComponentInChildren<BoxCollider> ().enabled = false;
		isStop = true;
		ps.Stop ();
		TweenRotation tweenR = GetComponentInChildren<TweenRotation> ();
		if (tweenR != null) {
			tweenR.from = transform.eulerAngles;
			if(transform.eulerAngles.z > 90)
			tweenR.to = new Vector3(0,0,360);
			tweenR.PlayForward ();
			yield return new WaitForSeconds(tweenR.duration);
		}
		
		UISprite sprite = GetComponentInChildren<UISprite> ();
		if (sprite != null) {
			sprite.spriteName = "hong_bao_kai";
		}
		
		addCoin.text = "+" + money;
		addCoin.gameObject.SetActive (true);

		// Zero-value packets show "+0" but spawn no coin.
		if (money != 0) {
			Vector3 vv = transform.position;
			vv.z = -21;
			Game_Coin coinObj = kCoinPrefab.Spawn (vv);
		}
		
		TweenAlpha tweenA = GetComponentInChildren<TweenAlpha> ();
		if (tweenA != null) {
			tweenA.PlayForward ();
			yield return new WaitForSeconds(tweenA.duration + tweenA.delay);
		}
		
		recycle ();
	}
	
	void recycle(){
		if(transform.parent.childCount == 2){
			FKBY_Singleton<Game_Packets>.Instance.SetFinished ();
		}
		gameObject.Recycle ();
	}
}
