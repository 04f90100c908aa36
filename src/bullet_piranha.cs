/*
 * Homing projectile driven by a Game_Gun. After OnStart's delay, it claims an in-view fish near it
 * that no other projectile of the same gun holds, chases it, and sends a hit for it each second.
 * Without a target it flies straight and bounces off the screen edges. When its lifetime runs out,
 * it sends a hit on up to six nearby fish and returns to the pool. The gun's piranhaAttackList is
 * the shared state that keeps two projectiles off one fish.
 */
using UnityEngine;
using System.Collections.Generic;

public class bullet_piranha : MonoBehaviour
{

    /// <summary>
    /// This is compared with the squared screen distance, so the reach is about 44.7 pixels.
    /// </summary>
    private const float attackRadius = 2000; //攻击范围  45 * 45
    private const float attackInterval = 1f; //攻击间隔

    private float lifetime;               //持续时间
    /// <summary>
    /// Set by the Invoke in OnStart; until then, Update never looks for a target.
    /// </summary>
    private bool canAttack;               //是否能设置追踪
    private GameObject piranha_attack;    //子弹攻击
    private GameObject piranha_explode;   //子弹爆炸
    private Game_Gun gun;

    [HideInInspector]
    private bool TOP;
    [HideInInspector]
    private bool LEFT;
    private Camera mCam;
    private Game_Fish Target;
    private Animator ani;
    public float mSpeed = 10f;

    // Use this for initialization
    void Start()
    {
        //子弹爆炸的预设体
        piranha_explode = PoolDefine.getPrefab("piranha_explode");
        //子弹攻击的预设体
        piranha_attack = PoolDefine.getPrefab("piranha_attack");
        ani = GetComponentInChildren<Animator>();
    }

    public void OnStart(float _delay, float _lifetime, Game_Gun _gun)
    {
        gun = _gun;
        Invoke("SetState", _delay);
        // Update counts this down with scaled deltaTime; the delay only gates targeting.
        lifetime = _lifetime;
        AudioHelper.getInstance().PlayEffectSound("crazy_piranha_normal", true, 1f);
    }

    private void SetState()
    {
        canAttack = true;
    }


    /// <summary>
    /// 初始鱼雷的方向向量
    /// </summary>
    private void OnEnable()
    {
        float angleZ = transform.eulerAngles.z;
        // An angle from 0 to 180 turns local up toward -x, so LEFT is set. Between 90 and 270 the
        // heading points down, so TOP is false. For example, 45 gives LEFT and TOP, and 200 gives
        // neither.
        if (angleZ <= 180)
        {
            LEFT = true;
        }
        else
        {
            LEFT = false;
        }
        if (angleZ > 90 && angleZ < 270)
        {
            TOP = false;
        }
        else
        {
            TOP = true;
        }

        mCam = Camera.main;
    }

    /// <summary>
    /// Realtime of the last attack, or of lock-on.
    /// </summary>
    private float time;
    // Update is called once per frame
    void Update()
    {
        if (Target != null && !Target.IsKilled)
        {
            UpdateRotate();
            Vector3 v = worldToNine(Target.GetFishPos());
            // Moves toward the target's screen position, re-projected one unit in front of the
            // camera.
            transform.position = Vector3.MoveTowards(transform.position, v, Time.deltaTime * mSpeed);
            // Uses real time, so the one-second cadence ignores Time.timeScale.
            if (Time.realtimeSinceStartup - time > attackInterval)
            {
                //攻击
                List<int> ids = new List<int> { Target.ID };
                gun.mFishing.SendCrazyHit(gun.Uid, gun.Crazyid, ids);
                EffectMananger.SpwanEffect(piranha_attack, worldToZero(Target.GetFishPos()), Quaternion.Euler(transform.eulerAngles));
                //动画
                ani.SetTrigger("attack");
                AudioHelper.getInstance().PlayEffectSound("crazy_piranha_attack", true, 1f);
                time = Time.realtimeSinceStartup;
            }
            // Once the target leaves view, the flags are rebuilt from the current heading, so the
            // bounce checks match the new direction.
            if (!Target.isViewInCam(1f, 1f))
            {
                Target = null;
                //设置当前方向  垂直方向向量
                float angleZ = transform.eulerAngles.z;
                if (angleZ <= 180)
                {
                    LEFT = true;
                }
                else
                {
                    LEFT = false;
                }
                if (angleZ > 90 && angleZ < 270)
                {
                    TOP = false;
                }
                else
                {
                    TOP = true;
                }
            }
        }
        else
        {
            UpdatePosition();
            if (canAttack)
            {
                FindLatestFish();
            }
        }

        //持续时间
        lifetime -= Time.deltaTime;
        if (lifetime < 0)
        {
            Recyle();
        }
    }

    /// <summary>
    /// 更新实体状态
    /// </summary>
    private void UpdateRotate()
    {
        Vector3 _target = mCam.WorldToScreenPoint(Target.GetFishPos());
        Vector3 _pos = mCam.WorldToScreenPoint(transform.position);
        Vector2 v = _target - _pos;
        float ang = Vector2.Angle(v, Vector2.right);
        // The angle from +x minus 90 gives the z rotation for a target above; for a target below
        // it is mirrored. Straight up gives 0, right gives -90, and down-left (-1,-1) gives 135.
        ang = ang - 90;
        if (_target.y < _pos.y)
        {
            if (ang < 0)
            {
                ang = -(180 + ang);
            }
            else
            {
                ang = 180 - ang;
            }
        }
        transform.eulerAngles = new Vector3(0, 0, ang);

        if (ang > 0)
        {
            // Positive angles aim left, so the sprite is mirrored on x.
            transform.localScale = new Vector3(-1, 1, 1);
        }
        else
        {
            transform.localScale = Vector3.one;
        }
    }

    private void UpdatePosition()
    {
        transform.Translate(Vector3.up * mSpeed * Time.deltaTime);

        //碰墙反弹
        Vector3 mViewPos = mCam.WorldToViewportPoint(transform.position);

        if (mViewPos.x > 1 && !LEFT)
        {
            transform.eulerAngles = Vector3.Reflect(transform.eulerAngles, Vector3.forward);
            LEFT = !LEFT;
        }
        else if (mViewPos.x < 0 && LEFT)
        {
            transform.eulerAngles = Vector3.Reflect(transform.eulerAngles, Vector3.forward);
            LEFT = !LEFT;
        }
        else if (mViewPos.y > 1 && TOP)
        {
            // Top and bottom walls negate z and subtract 180, e.g. 30 becomes 150.
            transform.eulerAngles = Vector3.Reflect(transform.eulerAngles, Vector3.forward) + new Vector3(0, 0, -180);
            TOP = !TOP;
        }
        else if (mViewPos.y < 0 && !TOP)
        {
            transform.eulerAngles = Vector3.Reflect(transform.eulerAngles, Vector3.forward) + new Vector3(0, 0, -180);
            TOP = !TOP;
        }

        // Headings between 0 and 180 use the same mirror rule as UpdateRotate.
        if (transform.eulerAngles.z > 0 && transform.eulerAngles.z < 180)
        {
            transform.localScale = new Vector3(-1, 1, 1);
        }
        else
        {
            transform.localScale = Vector3.one;
        }

    }

    /// <summary>
    /// 找最近的鱼
    /// </summary>
    private void FindLatestFish()
    {
        Game_Fish target = null;
        //鱼的列表
        List<Game_Fish> fishList = gun.mFishing.FishList;
        // Takes the first fish, in FishList order, that is in view, within attackRadius and not
        // yet in the gun's list, then claims it there.
        foreach (var fish in fishList)
        {
            if (!fish.isViewInCam(1f, 1f))
            {
                continue;
            }
            Vector2 _pos = mCam.WorldToScreenPoint(fish.GetFishPos());
            Vector2 v = mCam.WorldToScreenPoint(transform.position);
            Vector2 offset = _pos - v;
            if (offset.sqrMagnitude < attackRadius)
            {
                if (!gun.piranhaAttackList.Contains(fish))
                {
                    target = fish;
                    gun.piranhaAttackList.Add(target);
                    break;
                }
            }
        }
        if (target != null)
        {
            //找到目标进入攻击
            time = Time.realtimeSinceStartup;
        }
        // This is null when nothing qualifies, so Update keeps flying and tries again on the next
        // frame.
        Target = target;
    }

    /// <summary>
    /// 回收
    /// </summary>
    private void Recyle()
    {
        UIHelper.VibrateEffect();
        //爆炸附加效果
        EffectMananger.SpwanEffect(piranha_explode, worldToZero(transform.position));
        explode();
        AudioHelper.getInstance().PlayEffectSound("crazy_piranha_explode", true, 1f);
        Target = null;
        canAttack = false;
        // Any AudioSource is destroyed before the object returns to the pool.
        var audioSource = GetComponent<AudioSource>();
        if (audioSource != null)
        {
            Destroy(audioSource);
        }
        gameObject.Recycle();
    }

    private Vector3 worldToZero(Vector3 pos)
    {
        // The screen round trip keeps the on-screen spot but places it 10 units in front of the
        // camera. worldToNine does the same at 1 unit.
        pos = mCam.WorldToScreenPoint(pos);
        pos.z = 10;
        pos = mCam.ScreenToWorldPoint(pos);
        return pos;
    }

    private Vector3 worldToNine(Vector3 pos)
    {
        pos = mCam.WorldToScreenPoint(pos);
        pos.z = 1;
        pos = mCam.ScreenToWorldPoint(pos);
        return pos;
    }

    private void explode()
    {
        int attackCount = 6;
        List<int> _fishList = new List<int>();
        List<Game_Fish> fishList = gun.mFishing.FishList;
        foreach (var fish in fishList)
        {
            if (!fish.isViewInCam(1f, 1f))
            {
                continue;
            }
            Vector2 _pos = mCam.WorldToScreenPoint(fish.GetFishPos());
            Vector2 v = mCam.WorldToScreenPoint(transform.position);
            Vector2 offset = _pos - v;
            // 5000 squared pixels is a reach of about 70.7 pixels, and the scan stops at six fish.
            if (offset.sqrMagnitude < 5000)
            {
                _fishList.Add(fish.ID);
                if (_fishList.Count >= attackCount)
                {
                    break;
                }
            }
        }

        if (_fishList.Count > 0)
        {
            List<int> _fish = new List<int>();
            // Six ids are always drawn with replacement. For example, if two fish are found, the
            // six ids are each one of those two.
            for (int i = 0; i < attackCount; i++)
            {
                int id = _fishList[Random.Range(0, _fishList.Count)];
                _fish.Add(id);
            }
            gun.mFishing.SendCrazyHit(gun.Uid, gun.Crazyid, _fish);
        }
    }
}
