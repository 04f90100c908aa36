/*
 * Bullet that, in explode, stops and opens a circle trigger twice the radius of its own collider,
 * so a few small extra fish can be caught by chance before the trigger and the bullet are recycled
 * after stayTime.
 */
using System.Collections;
using UnityEngine;

public class bullet_normal_02 : bullet_normal
{
    int hitFishCount;
    float probability = 1;//附带小鱼出现的概率

    public void explode(Game_Fish gameFish)
    {
        mSpeed = 0;
        // Integer Random.Range excludes 4, giving 1 to 3; counts 2 and 3 set chances of 0.08 and
        // 0.03, and 1 leaves probability unchanged.
        hitFishCount = Random.Range(1, 4);
        if (hitFishCount == 2)
        {
            probability = 0.08f;
        }
        else if (hitFishCount == 3)
        {
            probability = 0.03f;
        }
        sBullet.AddFish(gameFish);

        //爆炸后的碰撞准备
        GameObject cc = ObjectPool.Spawn(meshCollider, mCam.transform);
        cc.transform.position = _collider.transform.position;
        cc.GetComponent<CircleCollider2D>().radius = _collider.GetComponent<CircleCollider2D>().radius * 2;
        cc.GetComponent<Game_TriggerCollider>().TriggerEnter += OnFengcheTriggerEnter2DListener;
        StartCoroutine(RecycleCollider(cc, stayTime));
    }

    private void OnFengcheTriggerEnter2DListener(GameObject e, Collider2D other)
    {
        if (other.CompareTag("Fish"))
        {
            Game_Fish fish = other.GetComponent<Game_FishCollider>().gFish;
            float randomValue = Random.value;
            // Random.value is rolled once per contact; with hitFishCount 3, a fish that passes the
            // other checks has a 3% chance each time.
            if (!sBullet.ShootedFishs.Contains(fish.ID) && sBullet.ShootedFishs.Count < hitFishCount && fish.fishId < 6 && randomValue <= probability)
            {
                fish.AniControl(false);
                sBullet.AddFish(fish);
            }
        }
    }

    IEnumerator RecycleCollider(GameObject go, float time)
    {
        yield return new WaitForSeconds(time);
        hit();
        if (OnDead != null)
        {
            OnDead.Invoke();
        }
        go.Recycle();
        go.GetComponent<Game_TriggerCollider>().TriggerEnter -= OnFengcheTriggerEnter2DListener;
        this.gameObject.Recycle();
    }
}
