/*
 * Shows one tip label whose position and alpha tweens share a single duration, then destroys
 * itself after that time; Init must set the duration before OnEnable reads it.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;

public class UItipSCMJ : MonoBehaviour {

	public UILabel label;
    public TweenPosition tweenP;
    public TweenAlpha tweenA;
	// Use this for initialization

    public void Init(string message ,float time)
    {
        label.text = message;
        this.tweenP.duration = this.tweenA.duration = time;
    }
	void OnEnable () {

        StartCoroutine(waitRecycle(tweenP.duration));
	}

	IEnumerator waitRecycle(float time)
	{
        yield return new WaitForSeconds(time);
        Destroy(this.gameObject);
	}

}
