/*
 * Boss fish whose death spawns an effect and reports a bomb hit on a random set of fish. A trigger
 * listener gathers each distinct overlapped fish, and recyleCollider reports that set 0.2 seconds
 * later, then unhooks the listener and pools the collider.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class Boss_dianman : Game_Fish
{
    public GameObject dieEffect;
    public GameObject hitEffect;

    //碰撞TGA碰撞体
    private List<Game_Fish> collideFishs = new List<Game_Fish>();

    public void hit()
    {
    }

    public void HitEffect(Vector3 pos)
    {
        Instantiate(hitEffect, pos, Quaternion.identity);
    }

    public void explode(string uid, BYMaster by)
    {


        Instantiate(dieEffect, new Vector3(0, 1, 0), Quaternion.identity);

        // Only the client whose uid matches, or the NPC controller, sends the hit, so one side
        // reports it. Range(15, 21) gives 15 to 20 fish.
        if (!ZentezaUser.Instance.uid.Equals(uid) && !by.NpcControl)
        {
            return;
        }
        by.SendHitBomb(uid, name, by.GetRandomFishList(UnityEngine.Random.Range(15, 21)));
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

}
