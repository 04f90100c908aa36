/*
 * After init, waits ten seconds; if the object is still active, it calls the method named
 * oncomplete on target and then returns itself to the pool.
 */
using UnityEngine;
using System.Collections;

public class UIprogress : MonoBehaviour 
{
	public GameObject target;
	public string oncomplete;

    public void init()
    {
        // Starting by string lets the timer be stopped by the same name.
        StartCoroutine("checkOverTime");
    }

	IEnumerator checkOverTime()
	{
		yield return new WaitForSeconds (10f);
        if (gameObject.activeSelf)
        {
            //无效回收
            if (target != null)
            {
                target.SendMessage(oncomplete);
            }
            gameObject.Recycle();
        }
	}
}
