/*
 * Drives one pooled bullet from Init to recycling. A Fixed bullet is recycled by a timer after
 * mTime. Other bullets learn of fish contacts through a 2D trigger proxy spawned under the main
 * camera on its near plane. A normal hit goes through SpwanNet, which plays effects, passes the
 * fish to the shared Server_Bullet record through AddFish, reports the hit and recycles the bullet
 * and its proxy. AOE instead spawns a short-lived proxy that collects several fish before
 * WaitRecycleCollider reports and cleans up. OnDead runs on each of these exit paths before
 * recycling.
 */
using System;
using System.Collections;
using Altelix.Debuger;
using UnityEngine;

public class Game_Bullet : MonoBehaviour
{
    //死亡后开始执行的方法
    public Action OnDead;

    public int bulletID { get; set; }

    public int Type;         //子弹类型      

    public bool Fixed;       //是否为直线的无碰撞子弹

    public float mTime;      //存活时间

    public float mSpeed;     //移动速度

    public GameObject fishNet;      //鱼网

    public GameObject meshCollider;//子弹碰撞体

    [HideInInspector]
    public GameObject _collider;

    [HideInInspector]
    public GameObject _specialCollider;

    [HideInInspector]
    public SphereCollider sphereCollider;

    [HideInInspector]
    public Camera mCam;

    public Server_Bullet sBullet;

    public BYMaster FishMaster;

    public Game_Fish Target
    {
        get;
        set;
    }

    GameObject crazyEffect;

    public Game_Gun Gun { get; set; }//炮台

    /// <summary>
    /// 组件初始化
    /// </summary>
    protected void Awake()
    {
        // Awake replaces any inspector value with the pooled circle-collider prefab, so the
        // proxies spawned by SpawnCollider and AOE both come from it.
        meshCollider = PoolDefine.getPrefab("CircleBulletCollider");
        sphereCollider = GetComponent<SphereCollider>();
        if (sphereCollider != null)
        {
            // The 3D sphere collider stays disabled; the bullet only reads its center and radius
            // to place and size the proxy and the net effect.
            sphereCollider.enabled = false;
        }
        crazyEffect = PoolDefine.getPrefab("kuangbaozha");
    }

    protected void Start()
    {

    }

    protected void OnDisable()
    {

    }

    /// <summary>
    /// 销毁
    /// </summary>
    protected void OnDestroy()
    {
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        // Bullets are pooled, so Init clears Target on every reuse; a leftover Target would make
        // OnTriggerEnter2DListener ignore every fish.
        Target = null;
        //01.主相机初始化
        mCam = Camera.main;

        //04.子弹碰撞初始化
        isHit = false;

        //10.修复直线子弹存活时间
        if (Fixed)
        {
            // Only Fixed bullets start a lifetime timer here; after mTime seconds waitRecycle
            // calls OnRecycle.
            StartCoroutine(waitRecycle(mTime, gameObject));
        }
    }

    //直线子弹存活时间
    public IEnumerator waitRecycle(float time, GameObject go)
    {
        yield return new WaitForSeconds(time);
        OnRecycle();
    }

    /// <summary>
    /// 回收子弹
    /// </summary>
    public void OnRecycle()
    {
        //子弹死亡后执行的方法
        if (OnDead != null)
        {
            OnDead();
        }
        //01.子弹回收        
        gameObject.Recycle();
        //02.子弹碰撞回收   
        if (_collider != null && _collider.activeSelf)
        {
            _collider.Recycle();
            _collider.GetComponent<Game_TriggerCollider>().TriggerEnter -= OnTriggerEnter2DListener;
            _collider = null;
        }
        if (_specialCollider != null && _specialCollider.activeSelf)
        {
            _specialCollider.Recycle();
            _specialCollider.GetComponent<Game_TriggerCollider>().TriggerEnter -= OnSpecialTriggerEnter2DListener;
            _specialCollider = null;
        }
    }

    /// <summary>
    /// 世界坐标转UI坐标
    /// </summary>
    /// <param name="_worldPoint">世界坐标</param>
    Vector3 WorldToUI(Vector3 _worldPoint)
    {
        // Projects a world point to the screen, then reads that screen position back through the
        // UI camera with z set to 0.
        Vector3 v3 = mCam.WorldToScreenPoint(_worldPoint);
        v3.z = 0;
        v3 = UICamera.mainCamera.ScreenToWorldPoint(v3);
        return v3;
    }

    /// <summary>
    /// 摄像机距离屏幕近的世界平面坐标
    /// </summary>
    /// <param name="_worldPoint">世界坐标</param>
    public Vector3 WorldToPlane(Vector3 _worldPoint)
    {
        Vector3 v3 = mCam.WorldToScreenPoint(_worldPoint);//把世界坐标转换为屏幕坐标  
        // Using the near clip distance as depth puts the result on the camera's near plane, where
        // the 2D proxies are placed.
        v3.z = mCam.nearClipPlane; //把z轴的值设置为着平面的z轴坐标  
        v3 = mCam.ScreenToWorldPoint(v3);//把屏幕坐标转换为世界坐标  
        return v3;
    }

    /// <summary>
    /// 自定义
    /// </summary>
    /// <param name="_worldPoint"></param>
    /// <returns></returns>
    public Vector3 SetPointzAsZero(Vector3 _worldPoint)
    {
        Vector3 v3 = mCam.WorldToScreenPoint(_worldPoint);//把世界坐标转换为屏幕坐标  
        // Same projection as WorldToPlane, but to a fixed depth of 10 units in front of the
        // camera.
        v3.z = 10f; //把z轴的值设置为着平面的z轴坐标  
        v3 = mCam.ScreenToWorldPoint(v3);//把屏幕坐标转换为世界坐标  
        return v3;
    }



    void OnTriggerEnterListener(GameObject e, Collider other)
    {
        if (other.CompareTag("Fish"))
        {
            var gFish = other.GetComponent<Game_Fish>();
            gFish.AniControl(false);
            sBullet.AddFish(gFish);
        }
    }

    public virtual void OnTriggerEnter2DListener(GameObject e, Collider2D other)
    {
        // Once a Target is set, every later trigger contact is ignored.
        if (Target != null)
        {
            return;
        }

        if (other.CompareTag("Fish"))
        {
            var gFish = other.GetComponent<Game_FishCollider>().gFish;
            if (gFish != null && gFish.gameObject.activeInHierarchy)
            {
                // A fish with fishId 54 whose skill is triggered rebounds the bullet instead of
                // being netted. Type 9 bullets hand the fish to the flash handler, and every other
                // type nets it.
                if (gFish.fishId == 54 && gFish.isTriggerSkill)
                {
                    (this as bullet_normal).ReboundBullet(gFish);
                    (this as bullet_normal).ShowEffect(gFish);
                }
                else
                {
                    if (Type != 9)
                    {
                        SpwanNet(gFish);

                        if (gFish is Boss_dasheng)
                        {
                            Boss_dasheng bossDasheng1 = gFish as Boss_dasheng;
                            if (bossDasheng1.BreakState == Boss_dasheng.SkillBreakState.OPEN &&
                                bossDasheng1.ClickPoint != null)
                            {
                                // When this boss is in its OPEN break state with a click point
                                // set, the hit also sends a skill-break request carrying the
                                // shooter's uid.
                                bossDasheng1.master.SendSkillBreak("is_break", sBullet.uid);
                            }
                        }
                    }
                    else
                    {
                        (this as bullet_flash).HitedFish(gFish);
                    }
                }
            }
        }
    }

    public readonly float stayTime = 0.1f;//碰撞体停留时间
    public readonly float shootRadius = 2500f;//中线子弹固定碰撞半径                               

    public void OnSpecialTriggerEnter2DListener(GameObject e, Collider2D other)
    {
        if (other.CompareTag("Fish"))
        {
            var gFish = other.GetComponent<Game_FishCollider>().gFish;

            //碰撞鱼的列表样本比炮弹类型多少
            if (Type < 5)
            {
                // rand is rolled again on each contact as 1, 2 or 3, since the int overload
                // excludes 4. A new fish is offered only while fewer than rand fish are held; with
                // two held, a contact adds only if it rolls 3.
                int rand = UnityEngine.Random.Range(1, 4);

                //如果不存在并且碰撞到的鱼的数据少于随机条数
                if (!sBullet.ShootedFishs.Contains(gFish.ID) && sBullet.ShootedFishs.Count < rand)
                {
                    gFish.AniControl(false);
                    sBullet.AddFish(gFish);
                }
            }
            else
            {
                //如果不存在
                if (!sBullet.ShootedFishs.Contains(gFish.ID))
                {
                    gFish.AniControl(false);
                    sBullet.AddFish(gFish);
                }
            }
        }
    }

    /// <summary>
    /// 等待销毁碰撞体
    /// </summary>
    /// <param name="go"></param>
    /// <param name="time"></param>
    /// <returns></returns>
    public IEnumerator WaitRecycleCollider(GameObject go, float time)
    {
        yield return new WaitForSeconds(time);
        // After stayTime the collected fish are reported once through hit. Then OnDead runs and
        // the proxy is unhooked and recycled.
        hit();

        //子弹死亡后执行的方法
        if (OnDead != null)
        {
            OnDead();
        }

        go.GetComponent<Game_TriggerCollider>().TriggerEnter -= OnSpecialTriggerEnter2DListener;
        go.Recycle();

        //01.子弹回收  
        if (Type < 5)
        {
            gameObject.Recycle();
        }
    }

    /// <summary>
    /// 生成鱼网特效
    /// </summary>
    public void SpwanNet(Game_Fish gameFish)
    {
        EffectMananger.SpwanEffect(fishNet, transform.TransformPoint(sphereCollider.center));

        if (gameFish.fishId == 31)
        {
            (gameFish as Boss_dianman).HitEffect(transform.position);
        }

        //狂暴效果
        if (sBullet.isCrazy)
        {
            EffectMananger.SpwanEffect(crazyEffect, transform.position);
        }

        HitSound();

        //非法鱼太容易捕获了 比如 toutingjing
        if (gameFish.getAniActive())
        {
            gameFish.AniControl(false);

            //不是核弹是，不调用碰撞，只是爆炸
            if (Type != 10)
            {
                sBullet.AddFish(gameFish);
                hit();
            }
        }
        else
        {
            Debuger.LogError(gameFish.gameObject.name + "=" + gameFish.ID);
        }

        switch (Type)
        {
            case 10:
                (this as bullet_normal_05).explode(gameFish);
                break;
            case 4:
                (this as bullet_normal_04).explode(gameFish);
                break;
        }

        //子弹死亡后执行的方法
        if (OnDead != null)
        {
            OnDead();
        }

        if (Type != 10)
        {
            gameObject.Recycle();
        }
        //02.子弹碰撞回收    
        if (_collider != null && _collider.activeSelf)
        {
            _collider.Recycle();
            _collider.GetComponent<Game_TriggerCollider>().TriggerEnter -= OnTriggerEnter2DListener;
            _collider = null;
        }
    }

    /// <summary>
    /// 碰撞之后的音效
    /// </summary>
    [HideInInspector]
    public string soundName;
    public void HitSound()
    {
        AudioHelper.getInstance().PlayEffectSound(soundName, false, 1f);
    }

    /// <summary>
    /// 创建碰撞体
    /// </summary>
    public void SpawnCollider()
    {
        _collider = ObjectPool.Spawn(meshCollider, mCam.transform);
        CircleCollider2D col2d = _collider.GetComponent<CircleCollider2D>();
        // The proxy sits on the near plane, so the 3D radius is scaled by the near-clip distance
        // over the bullet's depth from the camera. Radius 0.5, near 0.3 and depth 20 give 0.5 *
        // 0.3 / 20 = 0.0075.
        col2d.radius = sphereCollider.radius *
                       (mCam.nearClipPlane / (transform.position.z - mCam.transform.position.z));
        _collider.transform.position = new Vector3(0, 2000, 0);
        _collider.GetComponent<Game_TriggerCollider>().TriggerEnter += OnTriggerEnter2DListener;
    }

    /// <summary>
    /// 击中鱼发送网络消息
    /// </summary>
    public void hit()
    {
        // Only the local player's own bullets and NPC bullets report hits.
        if (ZentezaUser.Instance.uid.Equals(sBullet.uid) || sBullet.Npc)
        {
            sBullet.fishingMaster.Hit();
        }
    }

    public void AOE()
    {
        Vector3 v3 = WorldToPlane(transform.TransformPoint(sphereCollider.center));
        _specialCollider = ObjectPool.Spawn(meshCollider, mCam.transform);
        _specialCollider.transform.position = v3;
        _specialCollider.name = bulletID.ToString();
        _specialCollider.tag = tag;
        // The AOE proxy radius is fixed at 0.03 near-plane units rather than scaled like
        // SpawnCollider's.
        _specialCollider.GetComponent<CircleCollider2D>().radius = 0.03f;
        _specialCollider.GetComponent<Game_TriggerCollider>().TriggerEnter += OnSpecialTriggerEnter2DListener;

        // The proxy lives only stayTime (0.1 s) before WaitRecycleCollider tears it down.
        StartCoroutine(WaitRecycleCollider(_specialCollider, stayTime));
    }

    bool isHit;//标记是否已经中鱼
}
