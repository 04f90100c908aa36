/*
 * Recycles a fire effect mTime seconds after each enable, so the timer restarts whenever the
 * pooled object is reused.
 */
using System.Collections;
using UnityEngine;
/// <summary>
/// 展示发炮效果
/// </summary>
public class Game_FireEffect : MonoBehaviour
{
    public float mTime;      //存活时间

    private void OnEnable()
    {
        StartCoroutine(waitRecycle(mTime));
    }

    //特效存活时间
    private IEnumerator waitRecycle(float _time)
    {
        yield return new WaitForSeconds(_time);
        gameObject.Recycle();
    }
}
