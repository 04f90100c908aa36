/*
 * Bullet that bounces off the screen edges. It either flies at a target fish and spawns a net on
 * arrival, or measures arrival against targetPos and opens a collider there. explode adds the hit
 * fish and opens a circle collider that adds more, up to hitFishCount in all. After stayTime the
 * collider is unhooked, and both it and the bullet go back to the pool. isArrive and isExplode
 * keep the net or collider from being made twice.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;

public class bullet_normal_05 : bullet_normal {

    public Vector3 targetPos;

    private bool isArrive = false;
    private bool isExplode = false;
    private int hitFishCount;

    private float probability = 1f;

    //重写ONENABLE方法
    public override void OnEnable()
    {
        base.OnEnable();
        isArrive = false;
        isExplode = false;
        // Child 0 is hidden in explode, so it is shown again for a reused bullet.
        transform.GetChild(0).gameObject.SetActive(true);
    }
    //重写UPDATE方法
    public override void Update()
    {
        //移动
        Vector3 mViewPos = mCam.WorldToViewportPoint(transform.position);
        if (Rebound)
        {
            if (mViewPos.x > 1 && !LEFT)
            {
                // Reflecting the Euler angles about forward negates z, so a heading of 30 becomes
                // -30 off a side wall. The top and bottom cases also subtract 180, so 30 becomes
                // 150.
                transform.eulerAngles = Vector3.Reflect(transform.eulerAngles, Vector3.forward);
                Target = null; //! 反弹碰壁清空
                // Flipping LEFT or TOP stops the same wall from being hit again on the next frame
                // while the bullet is still outside.
                LEFT = !LEFT;
                if (_collider == null && !isExplode)
                {
                    SpawnCollider();
                }
            }
            else if (mViewPos.x < 0 && LEFT)
            {
                transform.eulerAngles = Vector3.Reflect(transform.eulerAngles, Vector3.forward);
                Target = null;
                LEFT = !LEFT;
                if (_collider == null && !isExplode)
                {
                    SpawnCollider();
                }
            }
            else if (mViewPos.y > 1 && TOP)
            {
                transform.eulerAngles = Vector3.Reflect(transform.eulerAngles, Vector3.forward) + new Vector3(0, 0, -180);
                Target = null;
                TOP = !TOP;
                if (_collider == null && !isExplode)
                {
                    SpawnCollider();
                }
            }
            else if (mViewPos.y < 0 && !TOP)
            {
                transform.eulerAngles = Vector3.Reflect(transform.eulerAngles, Vector3.forward) + new Vector3(0, 0, -180);
                Target = null;
                TOP = !TOP;
                if (_collider == null && !isExplode)
                {
                    SpawnCollider();
                }
            }
        }

        if (Target)
        {
            UpdateRotate();
        }
        UpdatePosition();
        //到达目标位置时，实例化渔网
        if (Target != null && !isArrive)
        {
            Vector2 _pos = mCam.WorldToScreenPoint(transform.position);
            Vector2 _target = mCam.WorldToScreenPoint(Target.GetFishPos());
            Vector2 offset = _target - _pos;
            // shootRadius is compared with the squared screen distance, so it is in squared
            // pixels.
            if (offset.sqrMagnitude < shootRadius)
            {
                SpwanNet(Target);
                isArrive = true;
            }
        }

        // With no target, or after a bounce has cleared it, arrival is measured against targetPos
        // instead.
        if (!isArrive && Target == null)
        {
            Vector2 _pos = mCam.WorldToScreenPoint(transform.position);
            Vector2 _target = mCam.WorldToScreenPoint(targetPos);
            if ((_target - _pos).sqrMagnitude < shootRadius)
            {
                if (_collider == null && !isExplode)
                {
                    SpawnCollider();
                }
                isArrive = true;
            }
        }
    }

    public void explode(Game_Fish gameFish)
    {
        isExplode = true;
        int radiusRatio = 2;
        transform.GetChild(0).gameObject.SetActive(false);
        //随机出命中1-3条鱼
        hitFishCount = Random.Range(1, 4);
        //先加入自己
        sBullet.AddFish(gameFish);
        GameObject go = ObjectPool.Spawn(meshCollider, mCam.transform);
        go.transform.position = WorldToPlane(transform.position);
        // The radius is scaled by near plane over depth to fit the plane. For example, radius 0.5,
        // near 0.3 and depth 10 give 0.5 × 0.03 × 2 = 0.03.
        go.GetComponent<CircleCollider2D>().radius = GetComponent<SphereCollider>().radius
          * (mCam.nearClipPlane / (transform.position.z - mCam.transform.position.z)) * radiusRatio;
        go.GetComponent<Game_TriggerCollider>().TriggerEnter += OnFengcheTriggerEnter2DListener;
        StartCoroutine(RecycleCollider(go, stayTime));
    }

    private void OnFengcheTriggerEnter2DListener(GameObject e, Collider2D other)
    {
        if (other.CompareTag("Fish"))
        {
            Game_Fish gameFish = other.GetComponent<Game_FishCollider>().gFish;
            float randomValue = Random.value;
            // With probability 1, Random.value (0 to 1 inclusive) always passes. A fish is added
            // while the count is below hitFishCount, e.g. 2 allows adding at counts 0 and 1.
            if (!sBullet.ShootedFishs.Contains(gameFish.ID) && sBullet.ShootedFishs.Count < hitFishCount && randomValue <= probability)
            {
                //只有鱼没有被这个子弹命中过，而且鱼的数量还没超过限制的时候，才加鱼
                sBullet.AddFish(gameFish);
            }
        }
    }

    IEnumerator RecycleCollider(GameObject go, float time)
    {
        yield return new WaitForSeconds(time);
        hit();
        if (OnDead != null)
        {
            OnDead();
        }
        // The handler is removed before pooling, so the reused collider does not call back into
        // this bullet.
        go.GetComponent<Game_TriggerCollider>().TriggerEnter -= OnFengcheTriggerEnter2DListener;
        go.Recycle();
        gameObject.Recycle();
    }
}
