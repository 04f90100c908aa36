/*
 * Drives a boss's timed attack cycle. Start loads the pooled effect prefabs and starts run, which
 * plays an entry effect after 2.7 s and then fires a random special trigger every 10 s.
 * SetAniTrigger stores the chosen index and prefab in fields, and waitInstantiate reads them after
 * a per-attack delay to spawn the effect, play sounds and vibrate. Leave stops the cycle and
 * recycles the boss once the flight animation has ended.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class Boss_zhangyu : Game_Fish
{
    [HideInInspector]
    public Animator ani_zy;
    GameObject effect_come;
    GameObject[] effects;
    GameObject effect_reward;

    GameObject prefab;

    int index;
    string[] clipnames = { "attack1", "attack2", "attack3", "spit" };

    /// <summary>
    /// parameters, effects, soundname and waittimes are matched by index, so they must keep the
    /// same length and order. For example, index 2 means "special3", its prefab, its sound and a
    /// 1.3 s delay.
    /// </summary>
    string[] parameters = { "special1", "special2", "special3", "special4", "special5" };

    string[] soundname = { "sound_zy_shuaishou", "sound_zy_rengbaoshi", "sound_zy_zaboli", "sound_zy_tutan", "sound_zy_xuanzhuan" };

    float[] waittimes = { 0.6f, 1.3f, 1.3f, 0.7f, 0.3f };


    private void Start()
    {
        init();
        ani_zy = getAni();
        effect_come = BYResourceManager.LoadPoolAsset("Pool", "zhangyuboss/mozhi.prefab");
        effects = new GameObject[parameters.Length];
        effects[0] = BYResourceManager.LoadPoolAsset("Pool", "zhangyuboss/henji.prefab");
        effects[1] = BYResourceManager.LoadPoolAsset("Pool", "zhangyuboss/shitou.prefab");
        effects[2] = BYResourceManager.LoadPoolAsset("Pool", "zhangyuboss/zhuang.prefab");
        effects[3] = BYResourceManager.LoadPoolAsset("Pool", "zhangyuboss/penzhi.prefab");
        effects[4] = BYResourceManager.LoadPoolAsset("Pool", "zhangyuboss/zyxuanz.prefab");

        effect_reward = BYResourceManager.LoadPoolAsset("Pool", "zhangyuboss/baoxiang.prefab");
        // Started by name so that Leave can stop it with StopCoroutine("run").
        StartCoroutine("run");
    }

    IEnumerator run()
    {
        yield return new WaitForSeconds(2.7f);
        GameObject _effect_come = effect_come.Spawn(this.transform);
        // Scale and position are reset because the instance comes from a pool and is placed as a
        // child of the boss.
        _effect_come.transform.localScale = Vector3.one;
        _effect_come.transform.localPosition = Vector3.zero;
        AudioHelper.getInstance().PlayEffectSound("sound_zy_duqi");

        while (true)
        {
            yield return new WaitForSeconds(10);
            // The integer Range leaves out its upper bound, so any of the five triggers can be
            // picked.
            SetAniTrigger(parameters[UnityEngine.Random.Range(0, parameters.Length)]);
        }
    }

    float getClipLength(string name)
    {
        // Returns 1 s when no clip has the given name.
        float clip = 1f;
        RuntimeAnimatorController ac = ani_zy.runtimeAnimatorController;
        foreach (var clipInfo in ac.animationClips)
        {
            if (clipInfo.name.Equals(name))
            {
                clip = clipInfo.length;
                break;
            }
        }
        return clip;
    }

    void SetAniTrigger(string name)
    {
        ani_zy.SetTrigger(name);
        // index and prefab are fields that waitInstantiate and zaboli read later, so another
        // trigger within the delay would replace them. The 10 s cycle is longer than every delay.
        index = System.Array.IndexOf(parameters, name);
        if (index != -1)
        {
            prefab = effects[index];
            if (prefab != null)
                Invoke("waitInstantiate", waittimes[index]);
        }
    }

    void waitInstantiate()
    {
        EffectMananger.InstantiateEffect(prefab);
        AudioHelper.getInstance().PlayEffectSound(soundname[index]);
        // Indices 1 and 3 add one follow-up sound, after 1.5 s or 0.8 s. Index 2 instead repeats
        // its own sound and vibration three times, 0.3 s apart.
        if (index == 1)
        {
            StartCoroutine(waitPlay(1.5f, "sound_zy_baoshiza"));
        }
        else if (index == 2)
        {
            StartCoroutine("zaboli");
        }
        else if (index == 3)
        {
            StartCoroutine(waitPlay(0.8f, "sound_zy_tutandaoboli"));
        }
        UIHelper.VibrateEffect();
    }

    IEnumerator zaboli()
    {
        int count = 3;
        for (int i = 0; i < count; i++)
        {
            yield return new WaitForSeconds(0.3f);
            AudioHelper.getInstance().PlayEffectSound(soundname[index]);
            UIHelper.VibrateEffect();
        }
    }

    IEnumerator waitPlay(float time, string soundname)
    {
        yield return new WaitForSeconds(time);
        AudioHelper.getInstance().PlayEffectSound(soundname);
    }

    public void RewardEffect()
    {
        EffectMananger.SpwanEffect(effect_reward, this.transform.position);
        ani_zy.SetTrigger("reward");
        AudioHelper.getInstance().PlayEffectSound("sound_zy_baoxiang");
    }

    public void Leave()
    {
        StopCoroutine("run");
        ani_zy.SetTrigger("leave");
        StartCoroutine(waitRecyle(getClipLength("flight"), () =>
        {
            this.gameObject.Recycle();
        }));
    }

    IEnumerator waitRecyle(float time, System.Action action)
    {
        yield return new WaitForSeconds(time);
        // Waits the clip length, then keeps waiting a frame at a time while layer 0 is still in
        // the flight state, so the recycle does not run while flight is playing.
        while (ani_zy.GetCurrentAnimatorStateInfo(0).IsName("flight"))
        {
            yield return 0;
        }
        action();
    }
}
