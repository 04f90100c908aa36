/*
 * Measures how long the application was paused (sent to the background) and, when it comes
 * back, tells the listeners: pauseTime holds the seconds of the last pause and PauseHandler is
 * raised. Reached as FKBY_Singleton<Timer>.Instance (MatchManager, CutsceneController). Not the
 * private Timer class inside TimerController.
 */
using System;
using UnityEngine;

public class Timer : MonoBehaviour
{
    public event EventHandler PauseHandler;

    /// <summary>
    /// Seconds of real time the last pause lasted.
    /// </summary>
    public float pauseTime;

    private float pauseStart = -1f;

    void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            pauseStart = Time.realtimeSinceStartup;
            return;
        }
        // A resume without a recorded pause (the first focus, say) reports nothing.
        if (pauseStart < 0)
        {
            return;
        }
        pauseTime = Time.realtimeSinceStartup - pauseStart;
        pauseStart = -1f;
        if (PauseHandler != null)
        {
            PauseHandler(this, EventArgs.Empty);
        }
    }
}
