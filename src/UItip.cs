/*
 * Shows a message whose position and alpha tweens share one duration, then recycles the object
 * once that time has passed after being enabled.
 */
using UnityEngine;
using System.Collections;

public class UItip : MonoBehaviour 
{
    public UILabel label;
    public TweenPosition tweenP;
    public TweenAlpha tweenA;

    public void Init(string message,float time)
    {
        label.text = message;
        tweenP.duration = tweenA.duration = time;
    }

    void OnEnable()
    {
        // The wait reads the duration at enable time, so Init has to run before the object is
        // activated for a new time to apply.
        StartCoroutine(waitRecycle(tweenP.duration));
    }
    IEnumerator waitRecycle(float time)
    {
        yield return new WaitForSeconds(time);
        gameObject.Recycle();
    }
}
