/*
 * A boss fish component that plays server-driven skills and tracks a break window. TriggerSkill
 * asks master to start a skill unless a break has just happened. The skill_N methods then play
 * animation-timed effects and sounds, and the startSkillN methods apply the skill to the listed
 * players. SkillOver undoes each skill: it ends the clones, restores the transformed look or
 * recovers the players stored in skillAffectPlayer. breakState is shared by TriggerSkill,
 * OpenBreak, SkillBreaked and their timers, and isPlaySound keeps voice lines from the skills and
 * RewardEffect from overlapping. Start loads the alternate material and controller, and initStart
 * must run before any skill.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using System;

public class Boss_dasheng : Game_Fish
{

    #region  Inspector

    public GameObject[] effect_eye;

    public GameObject[] effect_eye2;

    public GameObject[] effect_cudgel;

    public GameObject effect_mao;

    #endregion
    /// <summary>
    /// Spawned skill effects are collected here so SkillBreaked can hide them all at once; entries
    /// whose object has been destroyed are skipped there.
    /// </summary>
    private List<GameObject> effectList = new List<GameObject>();

    /// <summary>
    /// Filled in Start with every SkinnedMeshRenderer under this object; SetDashengActive and
    /// fenshenover expect an Animator on each renderer's own GameObject.
    /// </summary>
    [HideInInspector]
    public Renderer[] renderers;

    Material mat_72b;
    RuntimeAnimatorController ani_72b;

    /// <summary>
    /// direction, edge and speed are read only by LateUpdate_Obsolete.
    /// </summary>
    private int direction = -1;

    private float edge = 1.2f;

    private float speed = 3f;

    GameObject effect_wave;

    GameObject effect_72b;

    GameObject effect_mao1;

    GameObject effect_fireeye;

    private Animator dashengAni;
    private List<Game_Fish> anothers;
    private Material mat_init;

    public BYMaster master;

    public List<JSONObject> skillAffectPlayer;

    [HideInInspector]
    public Transform ClickPoint;

    public Transform BreakPoint;

    /// <summary>
    /// Loads the alternate material and animator controller that SetDashengActive(true) and
    /// fenshenover apply to every renderer.
    /// </summary>
    private void Start()
    {
        renderers = GetComponentsInChildren<SkinnedMeshRenderer>();
        mat_72b = (Material)BYResourceManager.LoadAsset("Pool", "dasheng/DS_72b_mat.mat");
        ani_72b = (RuntimeAnimatorController)BYResourceManager.LoadAsset("Pool", "dasheng/JS_swk_model.controller");
        effect_redtip = PoolDefine.getPrefab("redTip");
    }

    //场景加载完成后再调的方法
    public void initStart()
    {
        // Must run before any skill method: until here dashengAni, mat_init and the effect prefabs
        // are unset, and mat_init is the material that SetDashengActive(false) restores.
        init();
        dashengAni = getAni();
        mat_init = GetComponentInChildren<SkinnedMeshRenderer>().material;
        effect_wave = PoolDefine.getPrefab("ds_gunzi");
        effect_72b =  PoolDefine.getPrefab("ds_72b");
        effect_mao1 = PoolDefine.getPrefab("ds_haomao");
        effect_reward = PoolDefine.getPrefab("dieEffect");
        effect_fireeye = PoolDefine.getPrefab("ds_fireeye");
    }
    #region 

    GameObject effect_reward;

    GameObject effect_redtip;
    #endregion
    /// <summary>
    /// A break consumes exactly one trigger: in the BREAKED state the state is reset to NONE and no
    /// skill_start is sent, so the next trigger goes through normally. Without a master nothing
    /// happens.
    /// </summary>
    public override void TriggerSkill(int skillID)
    {
        if (master == null)
        {
            return;
        }
        if (breakState == SkillBreakState.BREAKED)
        {
            breakState = SkillBreakState.NONE;
            return;
        }
        
        master.SendSkill("skill_start", skillID);
        
        FKBY_Singleton<UI_Match>.Instance.ShowRedTip(1.5f);
    }


    public override void TriggerBreak(int breakID)
    {
    }


    public SkillBreakState BreakState { get { return breakState; } }

    /// <summary>
    /// Opening sets OPEN and schedules the "CloseBreak" timer to move to CLOSE after time seconds;
    /// closing sets NONE at once. The tip is anchored at BreakPoint, or at this transform when none
    /// is assigned.
    /// </summary>
    public void OpenBreak(bool isOpen,float time = 0)
    {
        
        if (isOpen)
        {
            
            breakState = SkillBreakState.OPEN;
            TimerController.Instance.AddNormalTimer("CloseBreak", time,(args)=>{
                breakState = SkillBreakState.CLOSE;
            });
        }
        else
        {
            breakState = SkillBreakState.NONE;
        }
        Transform breakTipTransform = (BreakPoint == null) ? transform : BreakPoint;
        FKBY_Singleton<UI_Match>.Instance.ShowBreakTip(isOpen,breakTipTransform,time);
    }

    /// <summary>
    /// Marks the boss as broken for 4 seconds, after which the "CloseBreak" timer returns it to
    /// NONE. It also hides every running skill effect: the spawned effects, the cudgel objects,
    /// effect_mao and both eye arrays.
    /// </summary>
    public void SkillBreaked()
    {
        breakState = SkillBreakState.BREAKED;
        float closeTime = 4;
        TimerController.Instance.AddNormalTimer("CloseBreak", closeTime, (args) =>
        {
            breakState = SkillBreakState.NONE;
        });
        AniSetBool(dashengAni, "daiji", true);
        AniSetBool(dashengAni, "daiji", false);
        if (effectList != null && effectList.Count > 0)
        {
            foreach( var effect in effectList)
            {
                if (effect == null)
                {
                    continue;
                }
                effect.SetActive(false);
            }
        }
        TimerController.Instance.Clear("skill_effect");
        SetCudgelEffActive(false);
        effect_mao.SetActive(false);
        SetEyeEffActive(effect_eye2,false);
        SetEyeEffActive(effect_eye, false);
    }

    /// <summary>
    /// Starts as NONE, the enum default.
    /// </summary>
    private SkillBreakState breakState;

    public enum SkillBreakState
    {
        NONE,
        OPEN,
        BREAKED,
        CLOSE
    }

    public void Skill(JSONObject messageObj)
    {
    }

    /// <summary>
    /// skillid 0 ends all clones, and 1 removes the fish spawned by Change72 and restores the
    /// normal look. For 2, 3 and 4 each still-active listed player gets SkillRecover; the list is
    /// dropped afterwards even when master is null, so a repeated call recovers no one.
    /// </summary>
    public void SkillOver(int skillid)
    {
        if (skillid == 0)
        {
            AllFenShenOver();
        }
        else if (skillid == 1)
        {
            otherFish.DestroyObject();
            SetDashengActive(false);
        }
        else if (skillid == 2 || skillid == 3 || skillid == 4)
        {
            if (master != null && skillAffectPlayer != null  && skillAffectPlayer.Count > 0)
            {

                for (int i = 0, count = skillAffectPlayer.Count; i < count; i++)
                {
                    // Players are looked up by the string form of each JSON entry, the same key
                    // the startSkillN methods used to apply the effect.
                    if (skillAffectPlayer[i] == null) { continue; }
                    string id = skillAffectPlayer[i].ToString();
                    Player player = master.PlayerWithId(id);
                    if (player == null || !player.gameObject.activeInHierarchy)
                    {
                        continue;
                    }
                    player.SkillRecover(skillid);
                }
            }
            skillAffectPlayer = null;
        }
    }

    /// <summary>
    /// 分身死亡回调
    /// </summary>
    public void fenshenover()
    {
        {
            foreach (var r in renderers)
            {
                r.material = mat_72b;
                r.GetComponent<Animator>().runtimeAnimatorController = ani_72b;
            }

            StartCoroutine(waitAaction(1.5f, () =>
            {
                DestroyObject();
            }
            ));
            AudioHelper.getInstance().PlayGameSound("attack05");
        }
    }

    /// <summary>
    /// Each clone is an Instantiate copy of this object, so it carries this component and the cast
    /// finds fenshenover.
    /// </summary>
    void AllFenShenOver()
    {
        if (anothers != null)
        {                                           
            foreach (var item in anothers)
            {
                if (item != null)
                {
                    (item as Boss_dasheng).fenshenover();
                }
            }
        }
    }

    #region 分身
    /// <summary>
    /// The clones appear only after the "twomore" clip length has passed, and the cudgel sound
    /// plays at 1.7 seconds.
    /// </summary>
    public void skill_0(List<JSONObject> idlist, int trueid)
    {

        effect_mao.SetActive(true);

        GameObject effectmao6s = EffectMananger.SpwanEffect(effect_mao1, transform.position);

        waitAniFinish(dashengAni, "twomore", () =>
        {
            Fenshen(idlist, trueid);
        });
        StartCoroutine(waitAaction(1.7f, () =>
        {
            AudioHelper.getInstance().PlayGameSound("sound_ds_jingubang");
        }
            ));
    }

    /// <summary>
    /// trueid picks which of the five viewport spots the original moves to; that spot is removed
    /// and the four clones take the rest in list order. For example, trueid 4 sends the original to
    /// the centre (0.5, 0.5) and the clones to the four corners. trueid must be 0 to 4, and idlist
    /// needs at least four entries.
    /// </summary>
    void Fenshen(List<JSONObject> idlist, int trueid)
    {
        effect_mao.SetActive(false);
        anothers = new List<Game_Fish>();
        float duration = 1.0f;
        int count = 4;           //生成的分身数量
        
		// The z value of 10 is the distance from the camera at which ViewportToWorldPoint places
		// each point.
		Vector3[] poses = new Vector3[] { new Vector3(0.2f, 0.7f, 10), new Vector3(0.2f, 0.3f, 10), new Vector3(0.8f, 0.7f, 10), new Vector3(0.8f, 0.3f, 10), new Vector3(0.5f, 0.5f, 10) };
        List<Vector3> posList = new List<Vector3>(poses);
        transform.DOMove(MainCamera.ViewportToWorldPoint(posList[trueid]), duration);
        posList.RemoveAt(trueid);
        for (int i = 0; i < count; i++)
        {
            // Copies the whole boss object, so each clone carries this component too and can later
            // receive fenshenover.
            GameObject target = Instantiate(this.gameObject);
            
            Game_Fish gm = target.GetComponent<Game_Fish>();
            gm.init();

            anothers.Add(gm);

            if (master != null)
            {
                master.AddFish(gm);
            }
            //service没有回包，所以暂时在这边设置了
            gm.ID = (int)idlist[i].n;
            gm.name = idlist[i].ToString();
            Vector3 pos = MainCamera.ViewportToWorldPoint(posList[0]);
            target.transform.DOMove(pos, duration);
            posList.RemoveAt(0);
            gm.GetComponent<Boss_dasheng>().renderers = GetComponentsInChildren<SkinnedMeshRenderer>();
        }

        AudioHelper.getInstance().PlayGameSound("sound_ds_fenshen");
        // Clears the local player's cannon target, so it does not stay on a boss whose position
        // and identity just changed.
        master.self.player.kCannon.SetCurrentFish(null);
    }

    #endregion

    #region 技能1

    /// <summary>
    /// The effect scale works out to localScale.y / 25; a boss scaled 5 gives an effect scale of
    /// 0.2.
    /// </summary>
    public void skill_1()
    {
        GameObject redeffect = EffectMananger.SpwanEffect(effect_72b, transform);
        redeffect.transform.localPosition = Vector3.zero;
        redeffect.transform.localScale = Vector3.one / 5 * transform.localScale.y / 5;
        AudioHelper.getInstance().PlayGameSound("laserAttack");

    }

    /// <summary>
    /// Spawns a pooled fish of fishtype as a child at the boss centre. It copies the prefab's local
    /// rotation, turns it 90 degrees about Y and registers it with master, then switches the boss
    /// renderers to the alternate look. SkillOver(1) reverses this.
    /// </summary>
    public void Change72(int fishtype, float duration)
    {
        GameObject fish = FishDefine.getFish(fishtype);
        GameObject otherFishObj = ObjectPoolExtensions.Spawn(fish);
        otherFishObj.transform.localScale = Vector3.one * FishDefine.getFishScale(fishtype);
        otherFishObj.transform.parent = transform;
        otherFishObj.transform.localPosition = Vector3.zero;
        otherFishObj.transform.localRotation = Quaternion.Euler(fish.transform.localEulerAngles);
        //变身鱼旋转90度
        otherFishObj.transform.Rotate(Vector3.up, 90);
        otherFish = otherFishObj.GetComponent<Game_Fish>();
        if (master != null)
        {
            master.AddFish(otherFish);
        }
        SetDashengActive(true);
        AudioHelper.getInstance().PlayGameSound("magicAttack");
    }
    Game_Fish otherFish;


    /// <summary>
    /// false restores mat_init and removes the controller, so those animators no longer play the
    /// alternate animation.
    /// </summary>
    void SetDashengActive(bool state)
    {
        foreach (var r in renderers)
        {
            if (state)
            {
                r.material = mat_72b;
                r.GetComponent<Animator>().runtimeAnimatorController = ani_72b;
            }
            else
            {
                r.material = mat_init;
                r.GetComponent<Animator>().runtimeAnimatorController = null;
            }
        }
    }

    #endregion

    #region 技能2 

    /// <summary>
    /// The cudgel objects stay on for the length of the "shuagun" clip. The wave effect is parented
    /// at the boss with scale localScale.y / 5 and recorded for SkillBreaked. The second voice line
    /// plays only when no other voice line is running, and it blocks others for 2.2 seconds.
    /// </summary>
    public void skill_2()
    {
        SetCudgelEffActive(true);
        GameObject jingubang = EffectMananger.SpwanEffect(effect_wave, transform);
        jingubang.transform.localPosition = Vector3.zero;
        jingubang.transform.localEulerAngles = Vector3.zero;
        jingubang.transform.localScale = Vector3.one * transform.localScale.y / 5;
        effectList.Add(jingubang);
        waitAniFinish(dashengAni, "shuagun", () =>
        {
            SetCudgelEffActive(false);
        });
        AudioHelper.getInstance().PlayGameSound("sound_ds_jingubang");
        if (!isPlaySound)
        {
            AudioHelper.getInstance().PlayGameSound("sound_ds_jingubang1", 1.3f);
            isPlaySound = true;
            StartCoroutine(waitAaction(2.2f, () =>
            {
                isPlaySound = false;
            }
            ));
        }
    }

    /// <summary>
    /// Shared by skill_2, skill_3, skill_4 and RewardEffect; each setter clears it after its own
    /// delay.
    /// </summary>
    private bool isPlaySound;

    /// <summary>
    /// Stores the list so SkillOver(2) can recover the same players later. Missing or inactive
    /// players are skipped, and the rest get SkillAffect(2, duration).
    /// </summary>
    public void startSkill2(float duration, List<JSONObject> list)
    {
        if (master == null) { return; }
        skillAffectPlayer = list;
        AudioHelper.getInstance().PlayGameSound("sound_ds_attack");

        UIHelper.VibrateEffect();
        
        for (int i = 0, count = list.Count; i < count; i++)
        {
            JSONObject obj = list[i];
            if (obj == null)
            {
                continue;
            }
            string id = obj.ToString();
            Player player = master.PlayerWithId(id);
            //当玩家为空或者玩家停用时 解析下一个对象
            if (player == null || !player.gameObject.activeInHierarchy)
            {
                continue;
            }
            player.SkillAffect(2, duration);

        }
    }


    #endregion

    #region 技能3
    /// <summary>
    /// effect_mao shows until the "bamao" clip length has passed. The haomao effect is spawned as a
    /// child after 89/24 ≈ 3.71 seconds and recorded for SkillBreaked, and the voice line blocks
    /// others for 3.5 seconds.
    /// </summary>
    public void skill_4()
    {
        effect_mao.SetActive(true);

        TimerController.Instance.AddNormalTimer("skill_effect_4_1", 89f / 24, (args) =>
        {

            GameObject effectmao6s = EffectMananger.SpwanEffect(effect_mao1, transform);
            effectmao6s.transform.localPosition = Vector3.zero;
            effectmao6s.transform.localEulerAngles = Vector3.zero;
            effectmao6s.transform.localScale = Vector3.one;
            effectList.Add(effectmao6s);
        }); 
    

        waitAniFinish(dashengAni, "bamao", () =>
        {
            effect_mao.SetActive(false);
          
        });
        StartCoroutine(waitAaction(1.7f, () =>
        {
            AudioHelper.getInstance().PlayGameSound("sound_ds_jingubang");
        }
            ));
        if (!isPlaySound)
        {
            AudioHelper.getInstance().PlayGameSound("sound_ds_sadouchengbing", 1.3f);
            isPlaySound = true;
            StartCoroutine(waitAaction(3.5f, () =>
            {
                isPlaySound = false;
            }
            ));
        }
    }

    /// <summary>
    /// Same flow as startSkill2 with skill 4, but without its sound or vibration.
    /// </summary>
    public void startSkill4(float duration, List<JSONObject> list)
    {
        if (master == null) { return; }
        skillAffectPlayer = list;
        for (int i = 0, count = list.Count; i < count; i++)
        {
            JSONObject obj = list[i];
            if (obj == null) { continue; }
            string id = obj.ToString();
            Player player = master.PlayerWithId(id);
            //当玩家为空或者玩家停用时 解析下一个对象
            if (player == null || !player.gameObject.activeInHierarchy)
            {
                continue;
            }
            player.SkillAffect(4, duration);
        }
    }

    private void SetCudgelEffActive(bool state)
    {
        foreach (var item in effect_cudgel)
        {
            item.SetActive(state);
        }
    }

    /// <summary>
    /// Writes state into IsPauseFire on the cannon of every active player object.
    /// </summary>
    private void SetGunState(bool state)
    {
        if (master == null) { return; }
        GameObject[] players = master.mPlayers;
        for (int i = 0, count = players.Length; i < count; i++)
        {
            GameObject player = players[i];
            if (player == null || !player.activeInHierarchy) { continue; }
            player.GetComponent<Player>().kCannon.IsPauseFire = state;
        }
    }

    /// <summary>
    /// effect_eye stays on for the length of the "huoyan" clip. effect_eye2 turns on at 160/24 ≈
    /// 6.67 seconds and off 69/24 = 2.875 seconds later, near 9.54 seconds. The voice line blocks
    /// others for 4.7 seconds.
    /// </summary>
    public void skill_3()
    {
        SetEyeEffActive(effect_eye, true);

        TimerController.Instance.AddNormalTimer("skill_effect_3_2", 160f / 24, (args1) =>
        {
            SetEyeEffActive(effect_eye2, true);
            TimerController.Instance.AddNormalTimer("skill_effect_3_3", 69f / 24, (args2) =>
            {
                SetEyeEffActive(effect_eye2, false);
            });
        });
        GameObject fire = EffectMananger.SpwanEffect(effect_fireeye, transform);
        fire.transform.localPosition = Vector3.zero;
        fire.transform.localEulerAngles = Vector3.zero;
        fire.transform.localScale = Vector3.one * transform.localScale.y / 5;
        effectList.Add(fire);
        waitAniFinish(dashengAni, "huoyan", () =>
        {
            SetEyeEffActive(effect_eye, false);
        });
        AudioHelper.getInstance().PlayGameSound("sound_ds_hyjj");
        if (!isPlaySound)
        {
            AudioHelper.getInstance().PlayGameSound("sound_ds_huoyanjinjing", 1.3f);
            isPlaySound = true;
            StartCoroutine(waitAaction(4.7f, () =>
            {
                isPlaySound = false;
            }
            ));
        }
    }

    /// <summary>
    /// Same flow as startSkill2 with skill 3, and its own sound in place of the vibration.
    /// </summary>
    public void startSkill3(float duration, List<JSONObject> list)
    {
        if (master == null) { return; }
        skillAffectPlayer = list;
        AudioHelper.getInstance().PlayGameSound("sound_ds_hyjj1");
        for (int i = 0, count = list.Count; i < count; i++)
        {
            JSONObject obj = list[i];
            if (obj == null) { continue; }
            string id = obj.ToString();
            Player player = master.PlayerWithId(id);
            //当玩家为空或者玩家停用时 解析下一个对象
            if (player == null || !player.gameObject.activeInHierarchy)
            {
                continue;
            }
            player.SkillAffect(3, duration);
        }
    }

    /// <summary>
    /// Tolerates a null or empty array and null entries.
    /// </summary>
    private void SetEyeEffActive(GameObject[] list, bool state)
    {
        if (list == null || list.Length == 0) { return; }
        foreach (var item in list)
        {
            if (item == null) { continue; }
            item.SetActive(state);
        }
    }

    /// <summary>
    /// Does not watch the animator: it waits the named clip's length and then runs the action, so
    /// it is a timer sized to the clip.
    /// </summary>
    private void waitAniFinish(Animator ani, string name, Action action)
    {
        StartCoroutine(waitAaction(GetClipLength(ani, name), action));
    }

    /// <summary>
    /// Runs as a coroutine on this component, so Unity stops it, and the action never runs, if the
    /// object is destroyed or deactivated first.
    /// </summary>
    private IEnumerator waitAaction(float time, Action action)
    {
        yield return new WaitForSeconds(time);
        action();
    }

    #endregion

    /// <summary>
    /// Skipped while another voice line is playing. The integer Random.Range(0, 100) gives 0 to 99,
    /// so the check &lt;= 20 passes for 21 values, a 21% chance. One of the two sounds is then
    /// picked evenly and blocks others for 3.3 seconds.
    /// </summary>
    public void RewardEffect()
    {
        string[] srt = new string[] { "sound_ds_fanjiang1", "sound_ds_fanjiang2" };
       
        if(isPlaySound)
        {
            return;
        }

        if (UnityEngine.Random.Range(0, 100) <= 20)
        {
            string randomKey = srt[UnityEngine.Random.Range(0, srt.Length)];
            AudioHelper.getInstance().PlayGameSound(randomKey);
            isPlaySound = true;
            StartCoroutine(waitAaction(3.3f, () =>
            {
                isPlaySound = false;
            }
            ));
        }
    }

    /// <summary>
    /// Plays the leave sound and restores the normal look, ending any transformation from Change72.
    /// </summary>
    public void Leave()
    {
        AudioHelper.getInstance().PlayGameSound("sound_ds_leave", 1.3f);
        SetDashengActive(false);
    }


    /// <summary>
    /// Ends every clone, sets IsPauseFire to true on each active player's cannon and destroys the
    /// boss.
    /// </summary>
    void leaveComplete()
    {
        AllFenShenOver();
        SetGunState(true);
        DestroyObject();
    }

    /// <summary>
    /// Moves the boss sideways each frame. When its viewport x passes 1 - edge = -0.2 or edge =
    /// 1.2, a margin of 0.2 beyond each screen side, it reverses direction and mirrors the x scale
    /// so the model faces the new way.
    /// </summary>
    private void LateUpdate_Obsolete()
    {
        transform.Translate(Vector3.left * (float)direction * speed * Time.deltaTime);
        Vector2 port = MainCamera.WorldToViewportPoint(transform.position);
        if (port.x < 1 - edge && direction == -1)
        {
            direction = 1;
            Vector3 scale = transform.localScale;
            scale.x *= -1;
            transform.localScale = scale;
        }
        else if (port.x > edge && direction == 1)
        {
            direction = -1;
            Vector3 scale = transform.localScale;
            scale.x *= -1;
            transform.localScale = scale;
        }
    }
}
