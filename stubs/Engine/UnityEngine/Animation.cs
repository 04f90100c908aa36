// Stand-in for UnityEngine animation: Animator (records parameters, triggers and the state that
// Play named; a view may give it states whose clips' events it runs, see Animator.states),
// AnimatorStateInfo, AnimatorClipInfo, RuntimeAnimatorController, AnimationClip, AnimationEvent,
// AnimatorControllerParameter, legacy Animation and AnimationState, WrapMode. Nothing is posed;
// playing time runs on game time. A clip the art would have held is a blank clip of 1 s.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode
    {
        Once = 1,
        Loop = 2,
        PingPong = 4,
        Default = 0,
        ClampForever = 8,
        Clamp = 1
    }

    // A call the clip makes at a time of its playing (SendMessage to the animator's object, with its
    // int when the view gave one).
    public class AnimationEvent
    {
        public string functionName = "";
        public float time;
        public int intParameter;
        internal bool m_HasInt;
    }

    public class AnimationClip : Object
    {
        public float length = 1f;
        public AnimationEvent[] events = new AnimationEvent[0];

        internal static AnimationClip Blank(string name)
        {
            AnimationClip clip = new AnimationClip();
            clip.name = name;
            return clip;
        }
    }

    public enum AnimatorControllerParameterType
    {
        Float = 1,
        Int = 3,
        Bool = 4,
        Trigger = 9
    }

    public class AnimatorControllerParameter
    {
        public string name = "";
        public AnimatorControllerParameterType type;
    }

    // The controller asset. Its parameters (in Unity kept inside the controller) are listed here.
    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips = new AnimationClip[0];
        public AnimatorControllerParameter[] parameters = new AnimatorControllerParameter[0];

        internal AnimationClip FindClip(string name)
        {
            foreach (AnimationClip clip in animationClips)
                if ((object)clip != null && clip.name == name) return clip;
            return null;
        }
    }

    public struct AnimatorStateInfo
    {
        internal string m_Name;
        public float normalizedTime { get; internal set; }
        public float length { get; internal set; }
        public float speed { get; internal set; }
        public bool IsName(string name) { return m_Name != null && m_Name == name; }
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
        public float weight { get; internal set; }
    }

    public class Animator : Behaviour
    {
        // A blank controller stands for the missing art one.
        public RuntimeAnimatorController runtimeAnimatorController = new RuntimeAnimatorController();
        public float speed = 1f;

        readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();
        string m_State;
        float m_StateStart;
        string m_EntryState;
        int m_EventsFired;

        // Animators whose state has a clip with events or an end to wait for.
        static readonly List<Animator> s_Playing = new List<Animator>();
        // Animators made since the last frame (a clone's first state may have events to play).
        static readonly List<Animator> s_Made = new List<Animator>();

        static Animator()
        {
            PlayerLoop.BeforeUpdate += Tick;
            PlayerLoop.Resetting += () => { s_Playing.Clear(); s_Made.Clear(); };
        }

        public Animator() { s_Made.Add(this); }

        // Stand-in only (set by a view, for what the art's controller holds): the states, the first
        // being the one the animator starts in, each with its clip's events, e.g.
        // "idle; out: release 0.1, back 0.3; get: grab 0.1". A bool parameter set true enters the state
        // of its name (its events then run on game time); once the clip is over and the parameter is
        // false again, the animator goes back to the first state. A clip may give its length after
        // its name ("swim 10: ..."; else its last event ends it) and an event its int ("Hit(2) 0.5").
        // A first state with events plays over and over (a looping clip), its events each time.
        public string states
        {
            set
            {
                var clips = new List<AnimationClip>();
                foreach (string part in value.Split(';'))
                {
                    string[] nameEvents = part.Split(':');
                    string[] nameLength = nameEvents[0].Trim().Split(' ');
                    AnimationClip clip = AnimationClip.Blank(nameLength[0]);
                    var events = new List<AnimationEvent>();
                    if (nameEvents.Length > 1)
                    {
                        foreach (string e in nameEvents[1].Split(','))
                        {
                            string[] fnTime = e.Trim().Split(' ');
                            AnimationEvent ev = new AnimationEvent { functionName = fnTime[0], time = float.Parse(fnTime[1], System.Globalization.CultureInfo.InvariantCulture) };
                            int open = ev.functionName.IndexOf('(');
                            if (open > 0)
                            {
                                ev.intParameter = int.Parse(ev.functionName.Substring(open + 1).TrimEnd(')'), System.Globalization.CultureInfo.InvariantCulture);
                                ev.m_HasInt = true;
                                ev.functionName = ev.functionName.Substring(0, open);
                            }
                            events.Add(ev);
                        }
                    }
                    clip.events = events.ToArray();
                    clip.length = nameLength.Length > 1 ? float.Parse(nameLength[1], System.Globalization.CultureInfo.InvariantCulture)
                        : events.Count > 0 ? events[events.Count - 1].time : 0f;
                    clips.Add(clip);
                }
                runtimeAnimatorController = new RuntimeAnimatorController { animationClips = clips.ToArray() };
                m_EntryState = clips[0].name;
                m_State = m_EntryState;
            }
        }

        void Enter(string state)
        {
            m_State = state;
            m_StateStart = Time.time;
            m_EventsFired = 0;
            if (!s_Playing.Contains(this)) s_Playing.Add(this);
        }

        // True when the first state's clip has events: it plays over and over.
        bool EntryLoops
        {
            get
            {
                AnimationClip entry = m_EntryState != null ? runtimeAnimatorController.FindClip(m_EntryState) : null;
                return (object)entry != null && entry.events.Length > 0;
            }
        }

        // Runs the events that are due and ends the states that are over (before each Update).
        static void Tick()
        {
            foreach (Animator a in s_Made)
            {
                if (a.m_State == a.m_EntryState && a.EntryLoops) a.Enter(a.m_EntryState);
            }
            s_Made.Clear();
            foreach (Animator a in s_Playing.ToArray())
            {
                if (a.m_Destroyed) { s_Playing.Remove(a); continue; }
                if (!a.m_Enabled || !a.gameObject.activeInHierarchy) continue;
                AnimationClip clip = a.runtimeAnimatorController.FindClip(a.m_State ?? "");
                if ((object)clip == null || (a.m_State == a.m_EntryState && !a.EntryLoops)) { s_Playing.Remove(a); continue; }
                float t = (Time.time - a.m_StateStart) * a.speed;
                string state = a.m_State;
                while (a.m_State == state && a.m_EventsFired < clip.events.Length && clip.events[a.m_EventsFired].time <= t)
                {
                    AnimationEvent e = clip.events[a.m_EventsFired++];
                    a.gameObject.SendMessage(e.functionName, e.m_HasInt ? (object)e.intParameter : null, SendMessageOptions.DontRequireReceiver);
                }
                if (a.m_State == state && a.m_EventsFired >= clip.events.Length && t >= clip.length && !a.GetBool(state))
                {
                    a.m_State = a.m_EntryState;
                    if (a.EntryLoops) a.Enter(a.m_EntryState);
                    else s_Playing.Remove(a);
                }
            }
        }

        public AnimatorControllerParameter[] parameters
        {
            get { return runtimeAnimatorController != null ? runtimeAnimatorController.parameters : new AnimatorControllerParameter[0]; }
        }

        public void SetTrigger(string name) { m_Values[name] = true; }
        public void SetBool(string name, bool value)
        {
            m_Values[name] = value;
            if (value && m_EntryState != null && m_State != name && (object)runtimeAnimatorController.FindClip(name) != null) Enter(name);
        }
        public bool GetBool(string name) { object v; return m_Values.TryGetValue(name, out v) && v is bool && (bool)v; }
        public void SetInteger(string name, int value) { m_Values[name] = value; }
        public void SetFloat(string name, float value) { m_Values[name] = value; }

        public void Play(string stateName) { Play(stateName, -1, 0f); }
        public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
        public void Play(string stateName, int layer, float normalizedTime)
        {
            m_State = stateName;
            m_EventsFired = 0;
            if (!s_Playing.Contains(this)) s_Playing.Add(this);
            float t = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
            m_StateStart = Time.time - t * StateLength(stateName) / (speed != 0f ? speed : 1f);
        }

        float StateLength(string state)
        {
            AnimationClip clip = runtimeAnimatorController != null && state != null ? runtimeAnimatorController.FindClip(state) : null;
            return (object)clip != null ? clip.length : 1f;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            float length = StateLength(m_State);
            return new AnimatorStateInfo
            {
                m_Name = m_State,
                length = length,
                speed = speed,
                normalizedTime = m_State == null ? 0f : (Time.time - m_StateStart) * speed / length
            };
        }

        // No transitions run here: the next state is always none.
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            string state = m_State ?? "";
            AnimationClip clip = runtimeAnimatorController != null ? runtimeAnimatorController.FindClip(state) : null;
            return new AnimatorClipInfo[] { new AnimatorClipInfo { clip = clip ?? AnimationClip.Blank(state), weight = 1f } };
        }
    }

    public class AnimationState
    {
        internal float m_Time;
        internal float m_RefTime;
        internal bool m_Playing;
        float m_Speed = 1f;

        public string name { get; internal set; }
        public AnimationClip clip { get; internal set; }
        public WrapMode wrapMode = WrapMode.Default;
        public bool enabled { get { return m_Playing; } set { if (value != m_Playing) { m_Time = time; m_RefTime = Time.time; m_Playing = value; } } }
        public float length { get { return clip.length; } }

        public float speed
        {
            get { return m_Speed; }
            set { m_Time = time; m_RefTime = Time.time; m_Speed = value; }
        }

        public float time
        {
            get { return m_Playing ? m_Time + (Time.time - m_RefTime) * m_Speed : m_Time; }
            set { m_Time = value; m_RefTime = Time.time; }
        }

        public float normalizedTime
        {
            get { return length > 0f ? time / length : 0f; }
            set { time = value * length; }
        }

        // Playing until a Once/Clamp clip passes its end (or, backwards, its start).
        internal bool Running(WrapMode ownerMode)
        {
            if (!m_Playing) return false;
            WrapMode mode = wrapMode != WrapMode.Default ? wrapMode : ownerMode;
            if (mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever) return true;
            float t = time;
            return m_Speed >= 0f ? t < length : t > 0f;
        }
    }

    // Legacy animation: a state per clip; a name the art would have held gets a blank clip.
    public class Animation : Behaviour, IEnumerable
    {
        public AnimationClip clip;
        public WrapMode wrapMode = WrapMode.Default;
        readonly List<AnimationState> m_States = new List<AnimationState>();

        public AnimationState this[string name] { get { return State(name); } }

        AnimationState State(string name)
        {
            foreach (AnimationState s in m_States)
                if (s.name == name) return s;
            AnimationClip c = (object)clip != null && clip.name == name ? clip : AnimationClip.Blank(name);
            AnimationState state = new AnimationState { name = name, clip = c };
            m_States.Add(state);
            return state;
        }

        public AnimationClip GetClip(string name) { return State(name).clip; }
        public int GetClipCount() { return m_States.Count; }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState s in m_States)
                    if (s.Running(wrapMode)) return true;
                return false;
            }
        }

        public bool IsPlaying(string name)
        {
            foreach (AnimationState s in m_States)
                if (s.name == name) return s.Running(wrapMode);
            return false;
        }

        public bool Play()
        {
            if ((object)clip == null) return false;
            return Play(clip.name);
        }

        // Stops the other states and plays this one from its start (or its end when running backwards).
        public bool Play(string animation)
        {
            AnimationState state = State(animation);
            foreach (AnimationState s in m_States)
                if (s != state) s.enabled = false;
            state.enabled = false;
            state.time = state.speed >= 0f ? 0f : state.length;
            state.enabled = true;
            return true;
        }

        public void CrossFade(string animation) { Play(animation); }
        public void CrossFade(string animation, float fadeLength) { Play(animation); }

        public void Stop()
        {
            foreach (AnimationState s in m_States) { s.enabled = false; s.time = 0f; }
        }

        public void Stop(string name)
        {
            AnimationState s = State(name);
            s.enabled = false;
            s.time = 0f;
        }

        public IEnumerator GetEnumerator() { return m_States.GetEnumerator(); }
    }
}
