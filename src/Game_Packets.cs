/*
 * Runs a timed shower of falling packets under this object and opens any packet the player taps or
 * clicks. Start must call init, then reset, before the spawning coroutine, because spawning reads
 * the money table, the height kY and the prize index sets those two build. Each packet gets a
 * random position, scale and speed. All packets share one random tilt. SetFinished fades the whole
 * layer out and then destroys it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class Game_Packets : MonoBehaviour {

	public UIRoot uiRoot;
	public Camera uiCamera;

	public int count = 100;
	public Packet packetPrefab;
	public readonly int type = 3;

	public TweenAlpha tweenA;

	private float angle = -45.0f;
	public float angleMin = -60.0f;  //设定从左往右飘落
	public float angleMax = 60.0f;
	public float delayMin = 0.1f;
	public float delayMax = 0.3f;
	public float speedMin = 5.0f;
	public float speedMax = 10.0f;
	public float scaleMin = 0.5f;
	public float scaleMax = 1.5f;
	
	private float randomMin;  //宽
	private float randomMax;  //高 随机量区间

	private float kY;   // y坐标

	private int[] money;
	private ArrayList a20;
	private ArrayList a30;


	// Use this for initialization
	void Start () {
		init ();
		reset ();
		StartCoroutine(SpwanPackets());
	}

	IEnumerator SpwanPackets(){
		for (int i = 0; i < count; i++) {
			yield return new WaitForSeconds(UnityEngine.Random.Range(delayMin, delayMax));

			// Keeps spawn x 100 units inside each end of the range that reset computed.
			float r = UnityEngine.Random.Range(randomMin + 100, randomMax - 100);

			Packet packet = packetPrefab.Spawn(transform);
			packet.transform.localPosition = new Vector3(r, kY, 0);
			packet.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle));
			packet.transform.localScale = Vector3.one * UnityEngine.Random.Range(scaleMin, scaleMax);
			packet.speed = UnityEngine.Random.Range(speedMin, speedMax);

			// Spawn order decides the prize. Indices in a20 get money[2], those in a30 get
			// money[1], and the rest get money[0]. With count 100, that is 20 top prizes, 30
			// middle prizes and 50 zeros.
			if(a20.Contains(i) == true){
				packet.money = money[2]; 
			}else if(a30.Contains(i) == true){
				packet.money  = money[1]; 
			}else{
				packet.money  = money[0]; 
			}
		}
	}

	void Update(){
		if (Input.GetMouseButtonDown (0) || (Input.touchCount > 0 && Input.touches [0].phase == TouchPhase.Began)) {
			Vector3 inputP = Vector3.zero;
			// Editor platforms use the mouse position; elsewhere the first touch is used when
			// present, otherwise the mouse position.
			if(Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor){
				inputP = Input.mousePosition;
			}else if(Input.touchCount > 0){
				inputP = Input.touches [0].position;
			}else{
				inputP = Input.mousePosition;
			}
			Ray ray = UICamera.mainCamera.ScreenPointToRay (inputP);
			RaycastHit info;
			// Only colliders on the "Packet" layer within 100 units of the UI camera can be hit.
			if(Physics.Raycast(ray, out info, 100, 1 << LayerMask.NameToLayer("Packet")))
			{
				Packet packet = info.transform.GetComponent<Packet>();

				if(packet != null){
					packet.OpenPacket();
				}
			}
		}
	}

	public void SetFinished(){
		tweenA.PlayReverse();
		// The callback destroys this object once the reversed fade ends.
		tweenA.SetOnFinished (new  EventDelegate.Callback (SetActive));
	}

	private void SetActive(){
		Destroy (gameObject);
	}

	private void init(){
		money = new int[type];
		// Global.mScene 0 maps to case 1. The default case uses the same amounts as case 1.
		switch (Global.mScene+1) {
		case 1:
			money[0] = 0; money[1] = 20; money[2] = 100;
			break;
		case 2:
			money[0] = 0; money[1] = 50; money[2] = 150;
			break;
		case 3:
			money[0] = 0; money[1] = 100; money[2] = 200;
			break;
		default:
			money[0] = 0; money[1] = 20; money[2] = 100;
			break;
		}
	}

	private void reset(){
		// 左右坐标
		uiRoot = FindObjectOfType (typeof(UIRoot)) as UIRoot;
		uiCamera = UICamera.mainCamera;
		float scW = uiRoot.manualHeight;
		// scW holds the UI root's manual height. scH is that height times the camera aspect, which
		// gives the width in root units.
		float scH = scW * uiCamera.aspect;
		angle = UnityEngine.Random.Range (angleMin, angleMax);
		float aW = Mathf.Abs(angle);
		// Horizontal drift over the full height at this tilt. At angle -45 with manual height 640,
		// tn is 640.
		float tn = Mathf.Tan (aW * Mathf.Deg2Rad) * scW;  //偏移量
		// A negative angle makes packets move down and left, so the range is widened to the right
		// by tn. A positive angle widens it to the left.
		if (angle < 0f) {
			randomMin = -(scH / 2); randomMax = (scH / 2) + tn;}else {randomMin = -(scH / 2) - tn; randomMax = (scH / 2);}

		// y坐标
		kY = (scW / 2) + 100;//上端多设置100可以使随机坐标落点范围更广

		a20 = new ArrayList ();
		a30 = new ArrayList ();
		ArrayList xx =  new ArrayList();
		// Draws 20 and then 30 indices without replacement, so a20 and a30 never overlap. count
		// must be at least 50.
		for (int i = 0; i < count; i++) {
			xx.Add(i);
		}

		for (int i = 0; i < 20; i++) {
			int rd = UnityEngine.Random.Range(0,xx.Count);
			a20.Add(xx[rd]);
			xx.RemoveAt(rd);
		}

		for (int i = 0; i < 30; i++) {
			int rd = UnityEngine.Random.Range(0,xx.Count);
			a30.Add(xx[rd]);
			xx.RemoveAt(rd);
		}

		// Restarts the fade-in from its beginning.
		tweenA.ResetToBeginning ();
		tweenA.PlayForward ();
	}
}
