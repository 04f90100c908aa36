/*
 * Spinning launcher with three barrels. Once OnStart hands it a gun, it fires one bullet per
 * barrel each interval while gun.isCrazy holds. After that it plays its show animation backwards
 * and returns to the pool. Start must find children A, A/pPlane5 and pao1 to pao3, each with a
 * firePoint.
 */
using UnityEngine;

/// <summary>
/// 3个发射器，每个有3个泡泡，每隔0.5射击一次
/// </summary>
public class crazy_launcher : MonoBehaviour
{

    /// <summary>
    /// 操作间隔时间
    /// </summary>
    public float interval = 0.5f;

    private float time;

    /// <summary>
    /// A转动速度
    /// </summary>
    public float rSpeed = 1f;

    private Animation pan_ani;
    private Animation[] pao_ani;
    private Transform[] firePoint;
    private GameObject bulletPrefab;
    private Game_Gun gun;
    private Transform plane5;

    // Use this for initialization
    void Start()
    {
        //动画模块
        pan_ani = transform.FindChild("A").GetComponent<Animation>();
        plane5 = transform.FindChild("A/pPlane5");
        pao_ani = new Animation[3];
        firePoint = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            Transform t = transform.FindChild("pao" + (i + 1));
            pao_ani[i] = t.GetComponent<Animation>();
            firePoint[i] = t.FindChild("firePoint");
        }
        //泡泡子弹
        bulletPrefab = PoolDefine.getPrefab("shandianqiu_bullet");
    }

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(Vector3.forward, Time.deltaTime * rSpeed);
        plane5.Rotate(Vector3.up, Time.deltaTime * rSpeed * 2);
        // Before OnStart, and after the wind-down starts, only the rotation runs.
        if (gun == null)
        {
            return;
        }
        //发射控制
        if (gun.isCrazy)
        {
            //计时递增
            if (Time.realtimeSinceStartup - time > interval)
            {
                //执行动画
                Attack();
                //重置时间
                time = Time.realtimeSinceStartup;
            }
        }
        else
        {
            // Clearing gun makes this branch run once. The recycle waits for the length of the
            // reversed show clip.
            gun = null;
            PlayAni(true);
            Invoke("Recyle", pan_ani["show"].length);
        }
    }

    /// <summary>
    /// 控制发射器发射子弹
    /// </summary>
    private void Attack()
    {
        for (int i = 0; i < 3; i++)
        {
            pao_ani[i].Play("attack");
            // Fire point positions go through gun.UIToWorld before spawning, and each bullet gets
            // its sBullet from gun.sBullet().
            Game_Bullet bullet = bulletPrefab.Spawn(gun.UIToWorld(firePoint[i].position), firePoint[i].rotation).GetComponent<Game_Bullet>();
            bullet.sBullet = gun.sBullet();
        }
        AudioHelper.getInstance().PlayEffectSound("sound_shandianqiu_bullet", true, 1f);
    }

    /// <summary>
    /// 启动函数
    /// </summary>
    /// <param name="gameGun">炮</param>
    public void OnStart(Game_Gun gameGun)
    {
        // Starting the clock here puts the first volley one interval after OnStart.
        time = Time.realtimeSinceStartup;
        gun = gameGun;
        PlayAni();
    }



    /// <summary>
    /// 回收
    /// </summary>
    private void Recyle()
    {
        gameObject.Recycle();
    }

    private void PlayAni(bool isBack = false)
    {
        float normalizedTime = 0f;
        float speed = 1;
        if (isBack)
        {
            // Reverse play starts at the clip's end with speed -1, so the show clip runs from its
            // end back to its start.
            normalizedTime = 1f;
            speed = -1f;
        }
        pan_ani["show"].normalizedTime = normalizedTime;
        pan_ani["show"].speed = speed;
        pan_ani.Play("show");
        for (int i = 0; i < 3; i++)
        {
            pao_ani[i]["show"].normalizedTime = normalizedTime;
            pao_ani[i]["show"].speed = speed;
            pao_ani[i].Play("show");
        }
    }
}
