/*
 * Boss fish with a timed special attack. SpawnSpecialEffect waits 0.7 seconds, vibrates, hides
 * specialShutEffect, spawns specialEffect at specialPos with two sounds, and shows
 * specialShutEffect again 1 second later. Its death spawns an effect at the world origin and
 * reports a bomb hit on 8 to 12 random fish.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Boss_jianyu : Game_Fish
{
    public GameObject dieEffect;
    public GameObject specialEffect;
    public GameObject specialShutEffect;
    public Transform specialPos;

    //碰撞TGA碰撞体
    private List<Game_Fish> collideFishs = new List<Game_Fish>();

    public void hit()
    {
    }

    public void explode(string uid, BYMaster by)
    {
        Instantiate(dieEffect, Vector3.zero, Quaternion.identity);
        // Only the client whose uid matches, or the NPC controller, sends the hit, so a single
        // side reports it.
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

    public void catchsweep(string uid, BYMaster by)
    {
        if (!ZentezaUser.Instance.uid.Equals(uid))
        {
            return;
        }
    }

    public void SpawnSpecialEffect()
    {
        Invoke("_spawnSpecialEffect", 0.7f);
    }

    void _spawnSpecialEffect()
    {
        UIHelper.VibrateEffect();
        specialShutEffect.SetActive(false);
        Instantiate(specialEffect, specialPos.position, Quaternion.identity);
        AudioHelper.getInstance().PlayEffectSound("special_jianyu1", true, 1f);
        AudioHelper.getInstance().PlayEffectSound("special_jianyu2", true, 1f);
        // The shut effect is therefore hidden from 0.7 to 1.7 seconds after SpawnSpecialEffect is
        // called.
        Invoke("_showEffect", 1f);

    }

    void _showEffect()
    {
        specialShutEffect.SetActive(true);
    }

    IEnumerator waitEffect(float time)
    {
        yield return new WaitForSeconds(time);
        // Deactivates the object referenced by specialEffect, not the copy made by Instantiate.
        specialEffect.SetActive(false);
    }
}
