/*
 * Hides its GameObject on Start and shows it again delayTime seconds later through Invoke.
 */
using UnityEngine;

public class Delay : MonoBehaviour {
	public float delayTime = 1;
	void Start(){
		this.gameObject.SetActive (false);
		this.Invoke ("DelayFunc",delayTime);
	}
	void DelayFunc(){
		this.gameObject.SetActive (true);
	}
}
