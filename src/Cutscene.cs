/*
 * A fish path's timeline. It sits on the root of a path (or of a group inside a fish array) and
 * plays the CutsceneActions below it, each of which moves its fish node along a path during its
 * own time span. Play starts when the object is enabled, offsetTime seconds into the timeline (a
 * fish that entered before the player joined). The timeline runs on a clock fed by game time at
 * the current speed; Stop freezes the nodes while the clock runs on, and Continue(t) resumes them,
 * taking the t seconds of the stop out of the timeline, so they carry on from where they stopped.
 * SpeedUp moves the speed to a new value over a given time; ResetSpeed returns it to 1 at once.
 * At the end of the timeline a looping cutscene starts over (loopCount times, or without end when
 * it is 0); otherwise it finishes: playing goes false, isFinish true, and with resetOnStop the
 * nodes go back to where the timeline starts.
 */
using System.Collections.Generic;
using UnityEngine;

public class Cutscene : MonoBehaviour
{
    public float offsetTime;
    public bool loop;
    public int loopCount;
    public bool resetOnStop;
    [HideInInspector]
    public bool playing;
    [HideInInspector]
    public bool isFinish;

    private float clock;
    private float stoppedTime;
    private bool offsetApplied;
    private int loopsDone;
    private List<CutsceneAction> actions;

    private float speed = 1f;
    private float fromSpeed = 1f;
    private float toSpeed = 1f;
    private float rampTime;
    private float rampElapsed;

    void OnEnable()
    {
        clock = 0f;
        stoppedTime = 0f;
        offsetApplied = false;
        loopsDone = 0;
        playing = true;
        isFinish = false;
        actions = null;
        ResetSpeed();
    }

    /// <summary>
    /// The length of one play: the latest end among this cutscene's own actions (those of a
    /// cutscene nested below belong to that one).
    /// </summary>
    public float GetTotalTime()
    {
        float total = 0f;
        foreach (CutsceneAction action in GetActions())
        {
            total = Mathf.Max(total, action.startTime + action.duration);
        }
        return total;
    }

    public void Stop()
    {
        playing = false;
    }

    /// <summary>
    /// stoppedSeconds is the timeline time that went by during the stop.
    /// </summary>
    public void Continue(float stoppedSeconds)
    {
        if (isFinish)
        {
            return;
        }
        stoppedTime += stoppedSeconds;
        playing = true;
    }

    /// <summary>
    /// Goes from the current speed to newSpeed in time seconds (at once when time is 0) and stays
    /// there until the next change.
    /// </summary>
    public void SpeedUp(float newSpeed, float time)
    {
        fromSpeed = speed;
        toSpeed = newSpeed;
        rampTime = time;
        rampElapsed = 0f;
        if (time <= 0f)
        {
            speed = newSpeed;
        }
    }

    public void ResetSpeed()
    {
        speed = fromSpeed = toSpeed = 1f;
        rampTime = rampElapsed = 0f;
    }

    void Update()
    {
        if (isFinish)
        {
            return;
        }
        if (!offsetApplied)
        {
            clock += offsetTime;
            offsetApplied = true;
        }
        if (rampElapsed < rampTime)
        {
            rampElapsed += Time.deltaTime;
            speed = Mathf.Lerp(fromSpeed, toSpeed, rampElapsed / rampTime);
        }
        clock += Time.deltaTime * speed;
        if (!playing)
        {
            return;
        }

        float total = GetTotalTime();
        float time = clock - stoppedTime;
        if (time >= total)
        {
            if (loop && total > 0f && (loopCount <= 0 || loopsDone + 1 < loopCount))
            {
                loopsDone++;
                while (time >= total)
                {
                    stoppedTime += total;
                    time -= total;
                }
            }
            else
            {
                Sample(total);
                playing = false;
                isFinish = true;
                if (resetOnStop)
                {
                    Sample(0f);
                }
                return;
            }
        }
        Sample(time);
    }

    private void Sample(float time)
    {
        foreach (CutsceneAction action in GetActions())
        {
            action.Sample(time);
        }
    }

    private List<CutsceneAction> GetActions()
    {
        if (actions != null)
        {
            return actions;
        }
        actions = new List<CutsceneAction>();
        foreach (CutsceneAction action in GetComponentsInChildren<CutsceneAction>(true))
        {
            // The nearest cutscene above the action owns it.
            Transform t = action.transform;
            while (t != null && t.GetComponent<Cutscene>() == null)
            {
                t = t.parent;
            }
            if (t == transform)
            {
                actions.Add(action);
            }
        }
        return actions;
    }
}
