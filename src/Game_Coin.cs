/*
 * Animates one pooled coin. Init raises it 150 local units while it scales up from zero. When the
 * rise finishes, PunchFinished shrinks the coin and starts CoinBezier, which moves it along a
 * three-point Bezier2 curve to the coin pool. At the curve's end, the local player's coins pulse
 * the pool and play a particle burst, and then every coin recycles itself.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class Game_Coin : MonoBehaviour
{
    public Bezier2 mBezier2;   //子弹轨迹显示的贝塞尔曲线
    public float mSpeed;       //移动速度

    private string uid;

    private Transform coinPool;//本方金币池   

    public void LoadInfo(Transform toPos, float size)
    {

    }

    private TweenScale selfTweenS;
    private TweenScale tweenS;
    private TweenPosition tweenP;
    private Vector3 s;

    public void Init(Transform toPos, float size, Vector3 nearestPos, Vector3 v3)
    {
        s = Vector3.one;

        coinPool = toPos;//本方金币池

        if (tweenP == null)
        {
            tweenP = GetComponent<TweenPosition>();
        }

        Vector3 fromV = transform.localPosition;

        tweenP.from = fromV;//初始坐标  
        fromV.y += 150;
        tweenP.to = fromV;//目标坐标

        tweenP.PlayForward();

        // Passing true registers the callback as one-shot, so a reused coin does not stack finish
        // handlers from earlier flights.
        EventDelegate.Add(tweenP.onFinished, () =>
        {
            PunchFinished(nearestPos, v3);
        }, true);

        if (tweenS == null)
        {
            tweenS = GetComponent<TweenScale>();
        }

        // Resetting the tween and its factor restarts the scale cleanly on reuse; it grows from
        // zero to size over half a second.
        tweenS.ResetToBeginning();
        tweenS.tweenFactor = 0f;
        tweenS.from = Vector3.zero;//初始缩放
        tweenS.to = s * size;//目标缩放

        tweenS.duration = 0.5f;
        tweenS.PlayForward();
    }

    /// <summary>
    /// 动画结束
    /// </summary>
    void PathFinished()
    {
        // lastOne is cleared because the coin is pooled, and the flag would otherwise carry into
        // its next flight.
        lastOne = false;
        tweenP.ResetToBeginning();
        gameObject.Recycle();
    }

    double totalTime;

    void PunchFinished(Vector3 nearestPos, Vector3 v3)
    {
        // Both the shrink and the flight last 1/mSpeed seconds. With mSpeed 2 the shrink takes 0.5
        // s, and CoinBezier's t passes 1 after about 0.5 s.
        float x = 1f / mSpeed;
        tweenS.from = s;//初始缩放
        tweenS.duration = x;//缩放时长
        tweenS.PlayReverse();

        nearestPos.z = 0;//目标坐标  
        // The control point takes v3's x and y with the coin's own z, so the curve bends toward it
        // without changing depth.
        Vector3 v3Temp = new Vector3(v3.x, v3.y, transform.position.z);    //实际中心点

        mBezier2 = new Bezier2(transform.position, v3Temp, coinPool.position);
        //父点，赋值飞行目的地的参数    
        StartCoroutine("CoinBezier");

        AudioHelper.getInstance().PlayEffectSound("coinGet", true, 1f);
    }

    /// <summary>
    /// 金币开始移动
    /// </summary>
    /// <returns></returns>
    IEnumerator CoinBezier()
    {
        float mBezierTime = 0;
        //位置改变，不代表已经到达了目的地    
        while (true)
        {
            Vector3 pos = mBezier2.GetPointAtTime(mBezierTime);
            transform.position = pos;
            mBezierTime += Time.deltaTime * mSpeed;

            //检测轨迹是否已经走到尽头
            if (mBezierTime > 1)
            {
                mBezierTime = 0;

                //如果是自己
                if (ZentezaUser.Instance.uid.Equals(uid))
                {
                    if (selfTweenS == null)
                    {
                        selfTweenS = coinPool.GetComponent<TweenScale>();
                    }

                    selfTweenS.ResetToBeginning();
                    selfTweenS.PlayForward();

                    // A coin marked by SetLastOne plays the ps_slow burst; all others play
                    // ps_quick.
                    if (lastOne)
                    {
                        if (ps_slow == null)
                        {
                            ps_slow = coinPool.Find("jinbibao").GetComponent<ParticleSystem>();
                        }

                        // Each burst is activated and started only if it is not already, so coins
                        // arriving together do not restart it.
                        if (!ps_slow.gameObject.activeSelf)
                        {
                            ps_slow.gameObject.SetActive(true);
                        }

                        if (!ps_slow.isPlaying)
                        {
                            ps_slow.Play();
                        }
                    }
                    else
                    {
                        if (ps_quick == null)
                        {
                            ps_quick = coinPool.Find("jinbibao2").GetComponent<ParticleSystem>();
                        }

                        if (!ps_quick.gameObject.activeSelf)
                        {
                            ps_quick.gameObject.SetActive(true);
                        }

                        if (!ps_quick.isPlaying)
                        {
                            ps_quick.Play();
                        }
                    }
                }

                PathFinished();
                yield break;
            }
            else
            {
                yield return new WaitForEndOfFrame();
            }
        }
    }

    public void SetUid(string _uid)
    {
        uid = _uid;
    }

    ParticleSystem ps_slow;
    ParticleSystem ps_quick;
    bool lastOne;

    public void SetLastOne()
    {
        lastOne = true;
    }
}
