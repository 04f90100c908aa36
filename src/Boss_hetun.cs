/*
 * Boss fish that grows and animates as hits accumulate. On death it spawns an effect, ramps a
 * shader float on dieMat over the length of the die clip, and reports a bomb hit on 8 to 12 random
 * fish. hitCount is reset on enable, so a pooled boss starts its stages again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class Boss_hetun : Game_Fish
{
    public float ratio;
    public GameObject dieEffect;
    public Material dieMat;

    private int hitCount;

    //碰撞TGA碰撞体
    private List<Game_Fish> collideFishs = new List<Game_Fish>();
    public override void OnEnable()
    {
        base.OnEnable();
        hitCount = 0;
    }

    public void hit()
    {
        hitCount++;
        // Stages fire only on the exact counts 10, 20 and 30: scale to 2x, trigger "poke", then
        // scale to 2.5x. Hits in between or after 30 change nothing.
        if (hitCount == 10)
        {
            //变身
            transform.DOScale(Vector3.one * 2, 0.5f).SetEase(Ease.OutBack);
        }
        else if (hitCount == 20)
        {
            //播放打动画
            getAni().SetTrigger("poke");
        }
        else if (hitCount == 30)
        {

            transform.DOScale(Vector3.one * 2.5f, 0.5f).SetEase(Ease.OutBack);
        }
    }

    public void explode(string uid, BYMaster by)
    {
        Instantiate(dieEffect, transform.position, Quaternion.identity);
        // It is started by name, so the coroutine can stop itself with StopCoroutine using the
        // same name.
        StartCoroutine("dieMatEffect");
        if (!ZentezaUser.Instance.uid.Equals(uid) && !by.NpcControl)
        {
            return;
        }
        by.SendHitBomb(uid, name, by.GetRandomFishList(UnityEngine.Random.Range(8, 13)));
    }

    private void OnTriggerEnter2DListener(GameObject e, Collider2D other)
    {
        if (other.CompareTag("Fish") && !other.name.Equals(name))
        {

            Game_Fish gameFish = other.GetComponent<Game_FishCollider>().gFish;
            if (!collideFishs.Contains(gameFish))
            {
                collideFishs.Add(gameFish);
            }


        }
    }

    IEnumerator recyleCollider(GameObject go, BYMaster by, string uid)
    {
        yield return new WaitForSeconds(0.2f);
        by.SendHitBomb(uid, name, collideFishs);
        go.GetComponent<Game_TriggerCollider>().TriggerEnter -= OnTriggerEnter2DListener;
        go.Recycle();
    }



    IEnumerator dieMatEffect()
    {
        float _value = 0;
        float time = GetClipLength(getAni(), "die");
        renderer.material = dieMat;
        while (true)
        {
            yield return new WaitForEndOfFrame();
            if (_value >= 1)
            {
                StopCoroutine("dieMatEffect");
            }
            else
            {
                renderer.material.SetFloat("_node_9294", _value);
            }
            // The step per frame is deltaTime divided by the clip length. A 2-second clip at 60
            // fps adds about 0.0083 per frame and reaches 1 after about 120 frames.
            _value += Time.deltaTime / time;
        }
    }

    public void testDie()
    {
        StartCoroutine("dieMatEffect");
    }

    public void catchsweep(string uid, BYMaster by)
    {
        if (!ZentezaUser.Instance.uid.Equals(uid))
        {
            return;
        }
    }
}
