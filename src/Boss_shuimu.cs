/*
 * Gives another boss fish its death effect, bomb-hit reporting and a delayed special effect. Each
 * effect is placed by taking the boss's screen position and projecting it back to a fixed distance
 * from the camera, so it lines up on screen whatever the fish's own depth. explode sends the
 * report only from the matching client or one with NpcControl set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class Boss_shuimu : Game_Fish
{

    public GameObject dieEffect;
    public Animator aniEffect;
    public GameObject specialEffect;

    private List<Game_Fish> collideFishs = new List<Game_Fish>();


    public void hit()
    {
    }

    public void explode(string uid, BYMaster by)
    {
        Vector3 pos = MainCamera.WorldToScreenPoint(this.transform.position);
        // The point keeps the boss's screen position but sits 10 units in front of the camera.
        pos.z = 10;
        pos = MainCamera.ScreenToWorldPoint(pos);
        Instantiate(dieEffect, pos, Quaternion.identity);
        if (!ZentezaUser.Instance.uid.Equals(uid) && !by.NpcControl)
            return;
        by.SendHitBomb(uid, this.name, by.GetRandomFishList(UnityEngine.Random.Range(8, 13)));
    }

    void OnTriggerEnter2DListener(GameObject e, Collider2D other)
    {
        if (other.CompareTag("Fish"))
        {
            if (other.name.Equals(this.name))
                return;
            Game_Fish fish = other.GetComponent<Game_FishCollider>().gFish;
            if (!collideFishs.Contains(fish))
                collideFishs.Add(fish);
        }
    }

    private IEnumerator recyleCollider(GameObject go, BYMaster by, string uid)
    {
        yield return new WaitForSeconds(0.2f);
        by.SendHitBomb(uid, this.name, collideFishs);
        go.GetComponent<Game_TriggerCollider>().TriggerEnter -= OnTriggerEnter2DListener;
        go.Recycle();
    }

    public void catchsweep(string uid, BYMaster by)
    {
        if (!ZentezaUser.Instance.uid.Equals(uid))
            return;
    }

    #region specialEffect

    public void SpawnSpecialEffect()
    {
        // Invoke by name runs the effect 0.5 s later. The effect is placed 2 units from the camera
        // and keeps the prefab's own rotation.
        Invoke("_spawnSpecialEffect", 0.5f);
    }

    void _spawnSpecialEffect()
    {
        Vector3 pos = MainCamera.WorldToScreenPoint(this.transform.position);
        pos.z = 2;
        pos = MainCamera.ScreenToWorldPoint(pos);

        Instantiate(specialEffect, pos, specialEffect.transform.rotation);

        AudioHelper.getInstance().PlayEffectSound("special_shuimu");
    }
    #endregion
}
