// Part of the engine stand-in (no Unity type): the frame driver the host and the tests call.
// Each Frame() is exactly 1/60 s of game time (scaled by Time.timeScale) and runs, in Unity's
// order: scene loads asked between frames, Start, FixedUpdate, the BeforeUpdate hook,
// WaitForFixedUpdate coroutines, Update, Invoke calls, coroutines (null, WaitForSeconds, isDone),
// LateUpdate, WaitForEndOfFrame coroutines, then Destroy, scene loads and Application.Quit.
// Hooks for other stand-ins:
//   PlayerLoop.EarlyUpdate  - at the start of each frame, once time has advanced (input edges);
//   PlayerLoop.BeforeUpdate - after FixedUpdate, before Update (physics: 2D trigger checks);
//   PlayerLoop.Resetting    - in Reset(), to clear a stand-in's static state.
// To call a named method on every script of an object (e.g. OnTriggerEnter2D), use
// gameObject.SendMessage(name, arg, SendMessageOptions.DontRequireReceiver): it reaches private
// methods and disabled scripts too, and exceptions are logged, not thrown.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        struct PendingDestroy
        {
            internal Object target;
            internal float time;
        }

        static readonly List<PendingDestroy> s_PendingDestroy = new List<PendingDestroy>();
        static bool s_QuitRequested;

        public static event Action EarlyUpdate;
        public static event Action BeforeUpdate;
        public static event Action Resetting;

        // True once Application.Quit went through (no OnApplicationQuit cancelled it).
        public static bool HasQuit { get; private set; }

        public static void Frame()
        {
            SceneManagement.SceneManager.ProcessLoads();
            Time.Advance();
            Raise(EarlyUpdate);
            SceneObjects.RunStarts();
            SceneObjects.RunUpdate("FixedUpdate");
            Raise(BeforeUpdate);
            Coroutines.Run(Coroutine.Wait.FixedUpdate);
            SceneObjects.RunUpdate("Update");
            Invokes.Run();
            Coroutines.Run(Coroutine.Wait.NextFrame);
            SceneObjects.RunUpdate("LateUpdate");
            Coroutines.Run(Coroutine.Wait.EndOfFrame);
            ProcessDestroys();
            SceneManagement.SceneManager.ProcessLoads();
            ProcessQuit();
            SceneObjects.Compact();
        }

        // Runs frames until the count is reached or the application quit.
        public static void Run(int frames)
        {
            for (int i = 0; i < frames && !HasQuit; i++) Frame();
        }

        // Runs frames until the condition holds (checked before each frame and after it), at most
        // maxFrames; returns whether it held.
        public static bool RunUntil(Func<bool> condition, int maxFrames)
        {
            if (condition()) return true;
            for (int i = 0; i < maxFrames && !HasQuit; i++)
            {
                Frame();
                if (condition()) return true;
            }
            return false;
        }

        // Forgets every object (no messages), scene, coroutine, Invoke, pending Destroy, the time,
        // loaded assets and the PlayerPrefs in memory, so the next run starts clean.
        public static void Reset()
        {
            SceneObjects.Clear();
            Coroutines.Clear();
            Invokes.Clear();
            s_PendingDestroy.Clear();
            SceneManagement.SceneManager.Reset();
            Time.Reset();
            PlayerPrefs.ClearMemory();
            AssetBundle.Reset();
            AssetFolders.Reset();
            s_QuitRequested = false;
            HasQuit = false;
            Application.LastOpenedURL = null;
            Raise(Resetting);
        }

        internal static void ScheduleDestroy(Object target, float t)
        {
            s_PendingDestroy.Add(new PendingDestroy { target = target, time = Time.time + t });
        }

        internal static void RequestQuit() { s_QuitRequested = true; }

        internal static void CancelQuit() { s_QuitRequested = false; }

        static void ProcessDestroys()
        {
            for (int round = 0; round < 100 && s_PendingDestroy.Count > 0; round++)
            {
                var due = new List<Object>();
                s_PendingDestroy.RemoveAll(p =>
                {
                    if (p.time > Time.time) return false;
                    due.Add(p.target);
                    return true;
                });
                if (due.Count == 0) return;
                foreach (Object o in due)
                    if (!o.m_Destroyed) o.DestroyNow();
            }
        }

        static void ProcessQuit()
        {
            if (!s_QuitRequested) return;
            SceneObjects.SendToAll("OnApplicationQuit");
            if (s_QuitRequested) HasQuit = true;
            s_QuitRequested = false;
        }

        static void Raise(Action hook)
        {
            if (hook == null) return;
            try
            {
                hook();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
