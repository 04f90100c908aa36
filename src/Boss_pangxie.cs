/*
 * Gives one boss fish its hit tint, death effect, bomb-hit reporting and a timed special effect.
 * hit darkens the green and blue channels a step per call, and OnEnable resets the tint to white
 * each time the fish is enabled again. explode shows the death effect and lets a single client
 * send the hit report. The special effect fires three paired bursts on a fixed schedule, and
 * HandselRank reads one ranking row from a positional JSON array.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class Boss_pangxie : Game_Fish
{

    public GameObject dieEffect;
    public float colorDelta;
    public float colorMax;

    public GameObject specialEffect;
    public Transform specialPos1;
    public Transform specialPos2;

    private List<Game_Fish> collideFishs = new List<Game_Fish>();


    #region "override"
    override public void OnEnable()
    {
        base.OnEnable();
        // The tint from the fish's previous life would otherwise carry over, so it is reset here.
        renderer.material.SetColor("_Color", Color.white);
    }
    #endregion

    public void hit()
    {
        if (!renderer.material.HasProperty("_Color"))
        {
            return;
        }
        Color color = renderer.material.GetColor("_Color");
        float r = color.r;
        float b = color.b;
        // Each call lowers blue and green by colorDelta, down to 0.3, and lifts red to 1 whenever
        // it is below 0.7. With colorDelta 0.2, a white fish goes to (1, 0.8, 0.8), then (1, 0.6,
        // 0.6), and stays at (1, 0.3, 0.3) after enough hits.
        b = Mathf.Clamp(b -= colorDelta, 0.3f, 1f);
        renderer.material.SetColor("_Color", new Color(r < 0.7f ? 1f : r, b, b));

    }

    public void explode(string uid, BYMaster by)
    {
        Instantiate(dieEffect, this.transform.position, Quaternion.identity);
        // Every client shows the effect, but only the client whose uid matches, or one with
        // NpcControl set, sends the report. It sends 8 to 12 random fish, since the integer Range
        // leaves out 13.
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

    #region specialEffect

    public void SpawnSpecialEffect()
    {
        StartCoroutine("_spawnSpecialEffect");
    }

    IEnumerator _spawnSpecialEffect()
    {
        // The bursts land 0.61, 1.31 and 1.81 s after the coroutine starts.
        yield return new WaitForSeconds(0.61f);
        SpwanGlass();
        yield return new WaitForSeconds(0.7f);
        SpwanGlass();
        yield return new WaitForSeconds(0.5f);
        SpwanGlass();
    }

    void checkSpecialBool()
    {
        if (getAni().GetBool("special"))
        {
            StartCoroutine("_spawnSpecialEffect");
        }
    }

    void SpwanGlass()
    {
        UIHelper.VibrateEffect();
        Vector3 pos1 = MainCamera.WorldToScreenPoint(specialPos1.position);
        // Keeps each anchor's screen position but places the effect 1 unit in front of the camera.
        pos1.z = 1;
        pos1 = MainCamera.ScreenToWorldPoint(pos1);

        Vector3 pos2 = MainCamera.WorldToScreenPoint(specialPos2.position);
        pos2.z = 1;
        pos2 = MainCamera.ScreenToWorldPoint(pos2);

        Instantiate(specialEffect, pos1, Quaternion.identity);
        Instantiate(specialEffect, pos2, Quaternion.identity);

        AudioHelper.getInstance().PlayEffectSound("special_pangxie");
    }

    #endregion
}

public class HandselRank
{
    public string nickName;
    public double money;
    public double uid;
    public double avatar_no;
    public string avatar_img;

    public HandselRank(JSONObject json)
    {
        // Fields are read by position: nickname, money, uid, then avatar number. Regex.Unescape
        // turns escape sequences in the name back into characters.
        nickName = System.Text.RegularExpressions.Regex.Unescape(json[0].str);
        Altelix.Debuger.Debuger.Log(nickName);
        money = json[1].n;
        uid = json[2].n;
        avatar_no = json[3].n;
    }
}
