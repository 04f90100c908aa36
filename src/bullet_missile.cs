/*
 * Homing missile that wanders on random headings for about as long as a straight flight would
 * take, then steers at Target. On reaching it, the missile spawns the net, registers the catch and
 * lets its particles die out before recycling itself.
 */
using System.Collections;
using UnityEngine;

public class bullet_missile : Game_Bullet
{
    public float initSpeed;
    float rTime, cTime, iTime;
    Quaternion q;

    float interval = 0.5f;
    public float rSpeed = 0.2f;

    public void OnStart()
    {
        // Needs Target set and OnEnable run first, because mSpeed comes from initSpeed there; a
        // fish 10 units away at speed 5 gives 2 seconds of wandering. Vector2.Distance ignores z.
        rTime = Vector2.Distance(Target.GetFishPos(), transform.position) / mSpeed;
    }

    void OnEnable()
    {
        Init();
        iTime = 0;
        cTime = Time.realtimeSinceStartup;
        q = Quaternion.Euler(0, 0, Random.Range(0, 360));
        mSpeed = initSpeed;
    }

    void Update()
    {
        if (Target != null)
        {
            rTime -= Time.deltaTime;
            iTime += Time.deltaTime;
            if (rTime > 0)
            {
                // cTime uses unscaled real time, so a new heading is picked every 0.5 real seconds
                // even when game time is slowed.
                if (Time.realtimeSinceStartup - cTime > interval)
                {
                    cTime = Time.realtimeSinceStartup;
                    q = Quaternion.Euler(0, 0, Random.Range(0, 360));
                    iTime = 0;
                }
            }
            else
            {
                UpdateRotate();
            }
            // iTime * rSpeed grows from 0 after each heading change, so turning speeds up; with
            // rSpeed 0.2 the Lerp reaches q after 5 seconds.
            transform.rotation = Quaternion.Lerp(transform.rotation, q, iTime * rSpeed);
            Vector2 mousePos = mCam.WorldToScreenPoint(transform.position);
            Vector2 fishPos = mCam.WorldToScreenPoint(Target.GetFishPos());
            if ((fishPos - mousePos).sqrMagnitude < shootRadius)
            {
                _SpwanNet(Target);
            }
        }
        // The missile always moves along local up, so setting mSpeed to 0 in _SpwanNet is what
        // halts it.
        transform.Translate(Vector3.up * mSpeed * Time.deltaTime);
    }

    void UpdateRotate()
    {
        //这种方式 如果拿不到指定层级（Camera）会抛异常
        Vector3 fishPosition = mCam.WorldToScreenPoint(Target.GetFishPos());
        Vector3 missilePosition = mCam.WorldToScreenPoint(transform.position);
        Vector2 to = fishPosition - missilePosition;
        float angle = Vector2.Angle(to, Vector2.right);
        angle -= 90;
        if (fishPosition.y < missilePosition.y)
        {
            if (angle < 0)
            {
                angle = -(180 + angle);
            }
            else
            {
                angle = 180 - angle;
            }
        }
        q = Quaternion.Euler(new Vector3(0, 0, angle));
    }

    void _SpwanNet(Game_Fish gameFish)
    {
        Target = null;
        mSpeed = 0;
        EffectMananger.SpwanEffect(fishNet, transform.TransformPoint(sphereCollider.center));
        AudioHelper.getInstance().PlayEffectSound(soundName, true, 1.0f);
        gameFish.AniControl(false);
        sBullet.AddFish(gameFish);
        hit();
        if (OnDead != null)
        {
            OnDead.Invoke();
        }
        if (_collider != null)
        {
            _collider.Recycle();
            _collider.GetComponent<Game_TriggerCollider>().TriggerEnter -= OnTriggerEnter2DListener;
            _collider = null;
        }
        //停止粒子特效
        ParticleSystem[] particles = GetComponentsInChildren<ParticleSystem>();
        float[] tempFloat = new float[particles.Length];
        for (int i = 0; i < particles.Length; i++)
        {
            particles[i].Stop();
            tempFloat.SetValue(particles[i].startLifetime, i);
        }
        // Recycling waits for the longest startLifetime among the stopped particle systems, so
        // their particles can fade out first.
        StartCoroutine(waitMissileRecycle(Mathf.Max(tempFloat)));
    }
    IEnumerator waitMissileRecycle(float time)
    {
        yield return new WaitForSeconds(time);
        this.gameObject.Recycle();
    }
}
