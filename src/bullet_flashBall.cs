/*
 * Lightning-ball bullet that flies and bounces like bullet_normal until its collider touches an
 * active fish. It then stops moving and strikes that fish with a pooled lightning line drawn down
 * from the top edge of the screen. The line fades out over about one second, and then the line and
 * the ball are both recycled.
 */
using UnityEngine;
using System.Collections;

public class bullet_flashBall : bullet_normal
{
    GameObject flashPrefab, flashHitPrefab;
    LineRenderer flashClone;
    Transform begin;
    Vector3 fishPos;
    bool hited;

    public float moveSpeed = 20;

    // Use this for initialization
    protected void Start()
    {
        flashPrefab = PoolDefine.getPrefab("shandianqiu_flash");
        flashHitPrefab = PoolDefine.getPrefab("shandianqiu_hit");
    }

    // Update is called once per frame
    public override void Update()
    {
        // While hited is set, base.Update is skipped, so the ball stays where it struck.
        if (!hited)
        {
            base.Update();
        }
    }

    /// <summary>
    /// 碰撞处理函数
    /// </summary>
    /// <param name="other"></param>
    public override void OnTriggerEnter2DListener(GameObject e, Collider2D other)
    {
        if (other.CompareTag("Fish"))
        {
            Game_Fish fish = other.GetComponent<Game_FishCollider>().gFish;
            if (fish != null)
            {
                if (fish.gameObject.activeInHierarchy)
                {
                    hited = true;
                    fishPos = SetPointzAsZero(fish.GetFishPos());
                    sBullet.AddFish(fish);

                    // The line starts at the top of the viewport, straight above the fish and 10
                    // units in front of the camera.
                    Vector3 firstPos = mCam.WorldToViewportPoint(fish.GetFishPos());
                    firstPos.y = 1;
                    firstPos.z = 10;
                    firstPos = mCam.ViewportToWorldPoint(firstPos);

                    flashClone = flashPrefab.Spawn().GetComponent<LineRenderer>();//从内存池重复获取，减少内存分配
                    flashClone.SetPosition(0, firstPos);
                    flashClone.SetPosition(1, fishPos);

                    // The coroutine is started by name, so renaming changeRendererColor breaks
                    // this call.
                    StartCoroutine("changeRendererColor");

                    EffectMananger.SpwanEffect(flashHitPrefab, fishPos);
                    hit();
                    AudioHelper.getInstance().PlayEffectSound("sound_shandianqiu_flash", true, 1.0f);
                    //停止粒子特效
                    ParticleSystem[] particles = GetComponentsInChildren<ParticleSystem>();
                    foreach (ParticleSystem particle in particles)
                    {
                        particle.Stop();
                    }

                    recyleCollider();
                }
            }
        }
    }
    /// <summary>
    /// Unsubscribing stops further trigger calls, and nulling _collider makes a second call do
    /// nothing.
    /// </summary>
    void recyleCollider()
    {
        if (_collider != null)
        {
            _collider.Recycle();
            _collider.GetComponent<Game_TriggerCollider>().TriggerEnter -= OnTriggerEnter2DListener;
            _collider = null;
        }
    }
    void waitRecyleObj()
    {
        //清空场景电球
        this.gameObject.Recycle();
        //清空场景闪电
        flashClone.Recycle();
    }

    /// <summary>
    /// Alpha in _TintColor drops from 1 toward 0 over about one second of scaled time. When it runs
    /// out, hited is cleared so a reused ball moves again, and the line and ball return to the
    /// pool.
    /// </summary>
    IEnumerator changeRendererColor()
    {
        Color color = Color.white;
        float time = 1f;
        while (true)
        {
            yield return new WaitForEndOfFrame();
            time = time - Time.deltaTime;
            if (time > 0)
            {
                color.a = time;
                flashClone.material.SetColor("_TintColor", color);
            }
            else
            {
                hited = false;
                flashClone.Recycle();
                this.gameObject.Recycle();
                yield break;
            }
        }
    }
}
