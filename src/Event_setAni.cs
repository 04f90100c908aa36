/*
 * Relays animation events to the Game_Fish under this object. SetAniBool sets an Animator bool
 * through the fish. When the bool turns on, it may play the fish's special sound by chance, fires
 * the special effect of the boss subclass for ids 32 to 34, and for id 38 plays the child particle
 * systems and starts a timed sound and effect sequence. TriggerSkill and TriggerBreak forward ids
 * to the fish. The Animator is looked up once and cached, while the fish is looked up on every
 * call.
 */
using UnityEngine;
using System.Collections;

public class Event_setAni : MonoBehaviour
{

    Animator ani;
    public void SetAniBool(string name, bool value)
    {
        // Cached after the first hit; a miss leaves ani null, so the lookup is retried on the next
        // call.
        if (ani == null)
        {
            ani = GetComponentInChildren<Animator>();
        }
        if (ani != null)
        {
            Game_Fish fish = GetComponentInChildren<Game_Fish>();
            if (fish != null)
            {
                fish.AniSetBool(ani, name, value);

                if (value)
                {
                    //触发特殊的音效。
                    int fish_id = fish.fishId;
                    FishInfo info = FishDefine.getFishInfo(fish_id);
                    if (info == null)
                    {
                        return;
                    }

                    string sound_special = info.sound_special;
                    if (!string.IsNullOrEmpty(sound_special))
                    {
                        // Integer Random.Range excludes 100, so rate is 0..99 and sound_rate works
                        // as a percent chance: sound_rate 30 fires on 30 of the 100 values.
                        int rate = Random.Range(0, 100);
                        if (rate < info.sound_rate)
                        {
                            fish.specialSound(sound_special);
                        }
                    }

                    if (fish.fishKind == Game_Fish.FishKind.Boss)
                    {
                        // Each handled case expects the Game_Fish to be the matching boss
                        // subclass, since the as-cast yields null otherwise; ids 30, 31 and others
                        // do nothing.
                        switch (fish_id)
                        {
                            case 30://鳄鱼王
                                break;
                            case 31://烈焰
                                break;
                            case 32://螃蟹王
                                (fish as Boss_pangxie).SpawnSpecialEffect();
                                break;
                            case 33://鲨鱼王
                                (fish as Boss_jianyu).SpawnSpecialEffect();
                                break;
                            case 34://水母王
                                (fish as Boss_shuimu).SpawnSpecialEffect();
                                break;
                        }
                    }
                    else
                    {
                        if (fish_id == 38)
                        {
                            ParticleSystem[] pses = fish.GetComponentsInChildren<ParticleSystem>();
                            foreach (ParticleSystem ps in pses)
                            {
                                ps.Play();
                            }

                            // The sequence runs on this component, so it stops if this object is
                            // deactivated or destroyed.
                            StartCoroutine(meirenyuSpecialSound(4.5f, fish));
                        }
                    }
                }
            }
        }
    }

    public void TriggerSkill(int skillID = -1)
    {
        // -1 is the default and means no skill, so nothing is forwarded.
        if (skillID == -1)
        {
            return;
        }
        Game_Fish fish = GetComponentInChildren<Game_Fish>();

        if (fish == null)
        {
            return;
        }
        fish.TriggerSkill(skillID);
    }

    /// <summary>
    /// Unlike TriggerSkill, the default -1 is forwarded to the fish as is.
    /// </summary>
    public void TriggerBreak(int breakID = -1)
    {
        Game_Fish fish = GetComponentInChildren<Game_Fish>();

        if (fish == null)
        {
            return;
        }
        fish.TriggerBreak(breakID);
    }

    IEnumerator meirenyuSpecialSound(float time, Game_Fish fish)
    {
        yield return new WaitForSeconds(time);

        // IsKilled is checked after each wait, so a fish dying mid-sequence cuts the rest: sound
        // at 4.5 s, effect at 4.7 s, second sound at 6.7 s.
        if (fish.IsKilled)
        {
            yield break;
        }
        AudioHelper.getInstance().PlayEffectSound("sound_meirenyuteshu1", true, 1);

        yield return new WaitForSeconds(0.2f);

        if (fish.IsKilled)
        {
            yield break;
        }
        Vector3 pos = Camera.main.WorldToScreenPoint(fish.GetFishPos());
        // Reprojecting at screen depth 10 puts the effect 10 units in front of the main camera at
        // the fish's screen spot, then 1 unit higher.
        pos.z = 10;
        pos = Camera.main.ScreenToWorldPoint(pos);
        pos.y += 1;
        EffectMananger.SpwanEffect(PoolDefine.getPrefab("mryax"), pos);

        yield return new WaitForSeconds(2f);

        if (fish.IsKilled)
        {
            yield break;
        }
        AudioHelper.getInstance().PlayEffectSound("sound_meirenyuteshu2", true, 1);
    }

}
