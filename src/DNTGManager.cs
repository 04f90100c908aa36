/*
 * Routes boss-event messages from the server to the boss fish and the game master. init registers
 * one handler per message name in the shared map, and each handler reads its values by position
 * from the message body. A "dasheng" message shows the warning tips and starts the boss music,
 * "skill_path" spawns the boss on its path and stores it in dsBoss, skill messages pass on to that
 * boss and schedule a "skill_over" reply, and "dasheng_leave" retires it and restores the
 * background music. The handlers share dsBoss, dsID, receiveComming and music_cur, so skill,
 * reward and break messages only take effect after a path message has set dsBoss.
 */
using System.Collections.Generic;
using UnityEngine;

public class DNTGManager : MonoBehaviour
{
    private BYMaster bymaster;
    private Boss_dasheng dsBoss;
    private int dsID = -1;
    /// <summary>
    /// Set once the announcement has been handled, so the path handler knows the boss music has
    /// already been started; cleared on leave.
    /// </summary>
    private bool receiveComming;

    /// <summary>
    /// Name of the track this class last started, or empty when there is none; it is checked before
    /// starting the boss track so that repeated messages don't restart it.
    /// </summary>
    private string music_cur = string.Empty;
    private GameObject out_tips;
    private GameObject out_tips1;

    /// <summary>
    /// Dictionary.Add throws on a key that is already present, so init must run only once per map;
    /// bymaster is also set here and must be in place before any handler runs.
    /// </summary>
    public void init(Dictionary<string, System.Action<JSONObject>> ProcesserMap, BYMaster master)
    {
        ProcesserMap.Add("dasheng_coming", ProcessDsComing);
        ProcesserMap.Add("dasheng", ProcessDs);

        ProcesserMap.Add("skill_path", ProcessDsPath);

        ProcesserMap.Add("dasheng_shoot", ProcessDsShoot);
        ProcesserMap.Add("dasheng_reward", ProcessDsReward);

        ProcesserMap.Add("dasheng_fenshen", ProcessDsFenshen);
        ProcesserMap.Add("fenshen_over", ProcessDsFenshenOver);

        ProcesserMap.Add("dasheng_bianxing", ProcessDsBianxing);
        ProcesserMap.Add("dasheng_stop", ProcessDsStop);
        ProcesserMap.Add("dasheng_reset", ProcessDsReset);
        ProcesserMap.Add("dasheng_slow", ProcessDsSlow);
        ProcesserMap.Add("skill_over", ProcessDsSkillover);

        ProcesserMap.Add("dasheng_leave", ProcessDsLeave);

        ProcesserMap.Add("open_baodian", ProcessOpenBreak);
        ProcesserMap.Add("is_break", ProcessIsBreak);
        ProcesserMap.Add("break_error", ProcessBreakError);

        bymaster = master;
    }

    private void Start()
    {
        this.out_tips = PoolDefine.getPrefab("out_tips");
        this.out_tips1 = PoolDefine.getPrefab("jingtou");
    }

    private void ProcessDsComing(JSONObject messageObj)
    {
        Log(messageObj);
        var body = messageObj["body"];
        var pathId = (int) body.n;
    }

    /// <summary>
    /// The body is a positional array: path id, boss id, seconds, colour list, percent and arrival
    /// time. Only the boss id is kept, in dsID.
    /// </summary>
    private void ProcessDs(JSONObject messageObj)
    {
        Log(messageObj);
        var body = messageObj["body"];
        var pathId = (int) body[0].n;
        var pId = (int) body[1].n;
        var seconds = (int) body[2].n;
        var colorType = body[3].list;
        var percent = (int) body[4].n;
        var commingTime = (int) body[5].n;

        dsID = pId;
        this.bymaster.FishSpeedUp(5, 0.2f);
        receiveComming = true;

        // Everything below, the boss music included, runs only when the out_tips prefab was found
        // in Start.
        if (this.out_tips != null)
        {
            var tip = this.out_tips.Spawn();
            tip.transform.localScale = Vector3.one;
            // Both tips are placed at (-1000, 0, 0), the first in local space and the second in
            // world space.
            tip.transform.localPosition = Vector3.left * 1000;
            // Keyed timer: registering "boss_tip" again before it fires replaces the pending
            // timer, because TimerController keeps one timer per key.
            TimerController.Instance.AddNormalTimer("boss_tip", 2.5f, param =>
            {
                Destroy(tip);
            });

            var tip1 = this.out_tips1.Spawn();
            tip1.transform.localScale = Vector3.one;
            tip1.transform.position = Vector3.left * 1000;
            TimerController.Instance.AddNormalTimer("kuangbaotips", 2.5f, param =>
            {
                Destroy(tip1);
            });

            AudioHelper.getInstance().PlayGameSound("sound_ds_laosun", 1f);
            if (!music_cur.Equals("backmusic_ds"))
            {
                var source = Global.instance.StartMuisc("backmusic_ds", 1.5f);

                this.music_cur = "backmusic_ds";

                if (source != null)
                {
                    // Fades the new track in from silence over 2 seconds.
                    iTween.AudioFrom(source.gameObject, iTween.Hash("volume", 0, "time", 2));
                }
            }
        }
    }

    private void ProcessDsPath(JSONObject messageObj)
    {
        Log(messageObj);
        var body = messageObj["body"];
        var pathId = (int) body[0].n;
        var pId = (int) body[1].n;

        dsID = pId;
        // The callback receives the created path and fish. A fish that isn't a Boss_dasheng leaves
        // dsBoss null, and every later boss handler then does nothing.
        FishPathManager.AddSingleFishToPath("Solo8", pathId, (path, fish) =>
        {
            this.bymaster.AddPathToList(path);
            dsBoss = fish as Boss_dasheng;
            if (this.dsBoss != null)
            {
                this.dsBoss.initStart();
                this.dsBoss.master = bymaster;
                // The ID and the object name both come from dsID, which holds the id from this
                // message.
                dsBoss.ID = dsID;
                dsBoss.name = dsID.ToString();
                // Only path 495 gets the "yun" effect, which is attached to the boss and destroyed
                // 14 seconds later.
                if (pathId == 495)
                {
                    var ygo = PoolDefine.getPrefab("yun");

                    var go = ygo.Spawn();
                    go.transform.localScale = Vector3.one;
                    go.transform.localRotation = Quaternion.Euler(Vector3.zero);
                    // Setting parent keeps the world position, so localPosition is zeroed
                    // afterwards to centre the effect on the boss.
                    go.transform.parent = dsBoss.transform;
                    go.transform.localPosition = Vector3.zero;

                    TimerController.Instance.AddNormalTimer("destroygo", 14, args =>
                    {
                        Destroy(go);
                    });
                }
            }

            // Fallback for a path message that had no announcement before it: the boss track
            // starts here unless ProcessDs already started it or it is already playing.
            if (!receiveComming && !music_cur.Equals("backmusic_ds"))
            {
                var source = Global.instance.StartMuisc("backmusic_ds", 1.5f);
                this.music_cur = "backmusic_ds";

                if (source != null)
                {
                    iTween.AudioFrom(source.gameObject, iTween.Hash("volume", 0, "time", 2));
                }
            }
        });
    }

    private void ProcessDsShoot(JSONObject messageObj)
    {
    }

    /// <summary>
    /// Body: player id, seat, reward amount and skill type. The reward tip appears on the player
    /// whose id matches the first value, and nothing happens when there is no boss.
    /// </summary>
    private void ProcessDsReward(JSONObject messageObj)
    {
        Log(messageObj);
        var body = messageObj["body"];
        var pId = (int) body[0].n;
        var seatId = (int) body[1].n;
        var reward = (int) body[2].n;
        var skillType = (int) body[3].n;
        if (this.dsBoss != null)
        {
            this.dsBoss.RewardEffect();

            var tmp = bymaster.PlayerWithId(pId.ToString());
            if (tmp != null)
                tmp.ShowRewardTip(reward);
        }
    }

    private void ProcessDsFenshen(JSONObject messageObj)
    {
        Log(messageObj);
        var body = messageObj["body"];
        var fishes = body[0].list;
        var pId = (int) body[1].n;
        if (this.dsBoss != null)
            this.dsBoss.skill_0(fishes, pId);
    }

    private void ProcessDsFenshenOver(JSONObject messageObj)
    {
        Log(messageObj);
        // The body itself is the fish id, and its JSON text is used for the lookup.
        var fishId = messageObj["body"].ToString();
        var fish = bymaster.FishWithId(fishId);
        if (fish)
            (fish as Boss_dasheng).fenshenover();
    }

    /// <summary>
    /// Schedules the client's own "skill_over" message for skill id after time seconds. Because the
    /// key is "skill"+id, a second trigger of the same skill replaces the pending send: skill 2
    /// given 8 seconds fires once, 8 seconds after its latest trigger.
    /// </summary>
    private void StopSkill(float time, int id)
    {
        TimerController.Instance.AddNormalTimer("skill" + id, time, args =>
        {
            // The master may have been destroyed by then; Unity's null check skips the send in
            // that case.
            if (bymaster)
                bymaster.SendSkill("skill_over", id);
        });
    }

    private void ProcessDsBianxing(JSONObject messageObj)
    {
        Log(messageObj);
        var body = messageObj["body"];
        var seconds = (int) body[0].n;
        var pId = (int) body[1].n;
        if (this.dsBoss != null)
        {
            this.dsBoss.Change72(seconds, pId);
            // The end of skill 1 is scheduled after a fixed 5 seconds, whatever seconds value the
            // body carries.
            StopSkill(5, 1);
        }
    }

    private void ProcessDsStop(JSONObject messageObj)
    {
        Log(messageObj);
        // Body: duration in seconds, then a colour list. Skills 2 to 4 each end after the duration
        // they are given.
        var body = messageObj["body"];
        var seconds = (int) body[0].n;
        var colorType = body[1].list;
        if (this.dsBoss != null)
        {
            this.dsBoss.startSkill2(seconds, colorType);
            StopSkill(seconds, 2);
        }
    }

    private void ProcessDsReset(JSONObject messageObj)
    {
        Log(messageObj);
        var seconds = (int) messageObj["body"][0].n;
        var idList = messageObj["body"][1].list;

        
        if (this.dsBoss != null)
        {
            this.dsBoss.startSkill3(seconds, idList);
            StopSkill(seconds, 3);
        }

    }

    private void ProcessDsSlow(JSONObject messageObj)
    {
        Log(messageObj);
        var seconds = (int) messageObj["body"][0].n;
        var idList = messageObj["body"][1].list;
        if (this.dsBoss != null)
        {
            this.dsBoss.startSkill4(seconds, idList);
            StopSkill(seconds, 4);
        }
           
        
    }

    private void ProcessDsSkillover(JSONObject messageObj)
    {
        Log(messageObj);
        var skillType = (int) messageObj["body"].n;
        if (this.dsBoss != null)
        {
            this.dsBoss.SkillOver(skillType);
        }

    }

    private void ProcessDsLeave(JSONObject messageObj)
    {
        Log(messageObj);
        
            // The order is Leave, then OnDead, then collider recycling, then the next background
            // track.
            if (this.dsBoss != null)
            {
                dsBoss.Leave();
                dsBoss.OnDead.Invoke();
                dsBoss.RecycleColliders();
                dsBoss = null;
            }

        var bgmusic = bymaster.GetNextBGMusic(true);
        Global.instance.StartMuisc(bgmusic, 0.9f);
        // Clearing the track name and the announcement flag lets the next boss's messages start
        // the boss track again.
        this.music_cur = string.Empty;

        this.receiveComming = false;
        dsID = -1;
    }

    private void ProcessOpenBreak(JSONObject messageObj)
    {
        Log(messageObj);
        // Only a body of 1 opens the break state here. Any other value does nothing; closing is
        // handled in ProcessIsBreak.
        var open = (int) messageObj["body"].n == 1;
        if (this.dsBoss != null && open)
            this.dsBoss.OpenBreak(open, 2);
    }

    private void ProcessIsBreak(JSONObject messageObj)
    {
        Log(messageObj);
        var bosheng = (int) messageObj["body"].n == 1;
        if (this.dsBoss != null)
        {
            // Reports the break to the boss, then closes the break state with OpenBreak(false, 0).
            this.dsBoss.SkillBreaked();
            this.dsBoss.OpenBreak(false, 0);
        }
    }

    private void ProcessBreakError(JSONObject messageObj)
    {
        Log(messageObj);
    }

    private void Log(JSONObject messageObj)
    {
        // Wraps the message in rich-text colour tags so it shows in yellow in the Unity console.
        Debug.LogWarning("<color=yellow>" + messageObj + "</color>");
    }
}
