// Part of the engine stand-in's runtime (no Unity type): the scene's root objects, the scripts'
// life cycle (Awake/OnEnable/Start/OnDisable/OnDestroy as objects become active, enabled or
// destroyed) and the calling of script messages by name (private ones too, any return type; a
// method returning IEnumerator runs as a coroutine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;

namespace UnityEngine
{
    internal static class SceneObjects
    {
        static readonly List<GameObject> s_Roots = new List<GameObject>();
        // Every script that has had Awake, in that order: the order of Update and the others.
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> s_StartQueue = new List<MonoBehaviour>();

        internal static void AddRoot(GameObject go)
        {
            if (!s_Roots.Contains(go)) s_Roots.Add(go);
        }

        internal static void RemoveRoot(GameObject go) { s_Roots.Remove(go); }

        // Active objects of the scene, parents before children.
        internal static List<GameObject> AllActive()
        {
            var list = new List<GameObject>();
            foreach (GameObject root in s_Roots.ToArray()) CollectActive(root, list);
            return list;
        }

        static void CollectActive(GameObject go, List<GameObject> list)
        {
            if (go.m_Destroyed || !go.m_ActiveSelf || go.m_IsAsset) return;
            list.Add(go);
            foreach (Transform child in go.m_Transform.m_Children) CollectActive(child.m_GameObject, list);
        }

        // The first active object of the scene (parents before children) that matches, or null.
        internal static GameObject FindActive(Predicate<GameObject> match)
        {
            foreach (GameObject root in s_Roots)
            {
                GameObject found = FindActive(root, match);
                if ((object)found != null) return found;
            }
            return null;
        }

        static GameObject FindActive(GameObject go, Predicate<GameObject> match)
        {
            if (go.m_Destroyed || !go.m_ActiveSelf || go.m_IsAsset) return null;
            if (match(go)) return go;
            foreach (Transform child in go.m_Transform.m_Children)
            {
                GameObject found = FindActive(child.m_GameObject, match);
                if ((object)found != null) return found;
            }
            return null;
        }

        // After an object's active state or parent changed: brings every script below it in line.
        internal static void SyncActivation(GameObject go)
        {
            if (go.m_Destroyed) return;
            foreach (Component c in go.m_Components.ToArray()) SyncComponent(c);
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
                if ((object)child.m_Parent == go.m_Transform) SyncActivation(child.m_GameObject);
        }

        // Runs Awake (first time the object is active), then OnEnable or OnDisable as the script's
        // enabled flag and its object's active state now ask.
        internal static void SyncComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if ((object)mb == null || mb.m_Destroyed) return;
            GameObject go = mb.m_GameObject;
            if (!mb.m_Awoken)
            {
                if (!go.activeInHierarchy) return;
                mb.m_Awoken = true;
                s_Behaviours.Add(mb);
                Messages.Call(mb, "Awake");
                if (mb.m_Destroyed) return;
            }
            bool active = go.activeInHierarchy;
            bool want = active && mb.m_Enabled;
            if (want && !mb.m_OnEnableCalled)
            {
                mb.m_OnEnableCalled = true;
                if (!mb.m_Started && !mb.m_StartQueued)
                {
                    mb.m_StartQueued = true;
                    s_StartQueue.Add(mb);
                }
                Messages.Call(mb, "OnEnable");
            }
            else if (!want && mb.m_OnEnableCalled)
            {
                mb.m_OnEnableCalled = false;
                Messages.Call(mb, "OnDisable");
            }
            if (!active) Coroutines.StopAll(mb);
        }

        // Start for every enabled script that has not had it, before its first Update.
        internal static void RunStarts()
        {
            for (int round = 0; round < 100 && s_StartQueue.Count > 0; round++)
            {
                MonoBehaviour[] queue = s_StartQueue.ToArray();
                s_StartQueue.Clear();
                foreach (MonoBehaviour mb in queue)
                {
                    mb.m_StartQueued = false;
                    if (mb.m_Destroyed || mb.m_Started) continue;
                    if (!mb.m_OnEnableCalled) continue;
                    mb.m_Started = true;
                    Messages.Call(mb, "Start");
                }
            }
        }

        // Update, LateUpdate or FixedUpdate on every started, enabled script of an active object.
        internal static void RunUpdate(string message)
        {
            MonoBehaviour[] all = s_Behaviours.ToArray();
            foreach (MonoBehaviour mb in all)
            {
                if (mb.m_Destroyed || !mb.m_Started || !mb.m_OnEnableCalled) continue;
                Messages.Call(mb, message);
            }
        }

        // Sends a message (e.g. OnApplicationQuit) to every script that had Awake.
        internal static void SendToAll(string message)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (!mb.m_Destroyed) Messages.Call(mb, message);
        }

        internal static void Compact()
        {
            s_Behaviours.RemoveAll(mb => mb.m_Destroyed);
        }

        internal static void DestroyGameObject(GameObject go)
        {
            if (go.m_Destroyed) return;
            var subtree = new List<GameObject>();
            CollectAll(go, subtree);
            foreach (GameObject o in subtree)
            {
                foreach (Component c in o.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if ((object)mb != null && mb.m_OnEnableCalled && !mb.m_Destroyed)
                    {
                        mb.m_OnEnableCalled = false;
                        Messages.Call(mb, "OnDisable");
                    }
                }
            }
            foreach (GameObject o in subtree)
            {
                foreach (Component c in o.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if ((object)mb != null && mb.m_Awoken && !mb.m_Destroyed) Messages.Call(mb, "OnDestroy");
                }
            }
            Transform t = go.m_Transform;
            if ((object)t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
            else s_Roots.Remove(go);
            foreach (GameObject o in subtree)
            {
                foreach (Component c in o.m_Components)
                {
                    c.m_Destroyed = true;
                    MonoBehaviour mb = c as MonoBehaviour;
                    if ((object)mb != null) Coroutines.StopAll(mb);
                }
                o.m_Destroyed = true;
            }
        }

        static void CollectAll(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.m_Transform.m_Children) CollectAll(child.m_GameObject, list);
        }

        internal static void DestroyComponent(Component c)
        {
            if (c is Transform)
            {
                Debug.LogError("Destroying the Transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            MonoBehaviour mb = c as MonoBehaviour;
            if ((object)mb != null)
            {
                if (mb.m_OnEnableCalled)
                {
                    mb.m_OnEnableCalled = false;
                    Messages.Call(mb, "OnDisable");
                }
                if (mb.m_Awoken && !mb.m_Destroyed) Messages.Call(mb, "OnDestroy");
                Coroutines.StopAll(mb);
            }
            if ((object)c.m_GameObject != null) c.m_GameObject.m_Components.Remove(c);
            c.m_Destroyed = true;
        }

        // Scene load: destroys every root not kept by DontDestroyOnLoad.
        internal static void DestroySceneRoots()
        {
            foreach (GameObject go in s_Roots.ToArray())
                if (!go.m_KeepOnLoad) go.DestroyNow();
        }

        // Marks an object tree destroyed with no messages (unloaded assets, PlayerLoop.Reset).
        internal static void MarkDestroyed(GameObject go)
        {
            var all = new List<GameObject>();
            CollectAll(go, all);
            foreach (GameObject o in all)
            {
                foreach (Component c in o.m_Components) c.m_Destroyed = true;
                o.m_Destroyed = true;
            }
        }

        // Forgets every object at once, with no messages (PlayerLoop.Reset).
        internal static void Clear()
        {
            foreach (GameObject root in s_Roots.ToArray()) MarkDestroyed(root);
            s_Roots.Clear();
            s_Behaviours.Clear();
            s_StartQueue.Clear();
        }
    }

    // Finds and calls script methods by name.
    internal static class Messages
    {
        static readonly Dictionary<Type, Dictionary<string, Func<MonoBehaviour, object>>> s_Calls =
            new Dictionary<Type, Dictionary<string, Func<MonoBehaviour, object>>>();

        // Calls a method with no parameters (life-cycle messages); exceptions are logged.
        internal static void Call(MonoBehaviour mb, string message)
        {
            Func<MonoBehaviour, object> call = GetCall(mb.GetType(), message);
            if (call == null) return;
            object result;
            try
            {
                result = call(mb);
            }
            catch (Exception e)
            {
                Debug.LogException(e, mb);
                return;
            }
            IEnumerator routine = result as IEnumerator;
            if (routine != null && !mb.m_Destroyed) mb.StartCoroutineInternal(routine, null);
        }

        static Func<MonoBehaviour, object> GetCall(Type type, string message)
        {
            Dictionary<string, Func<MonoBehaviour, object>> byName;
            if (!s_Calls.TryGetValue(type, out byName))
            {
                byName = new Dictionary<string, Func<MonoBehaviour, object>>();
                s_Calls[type] = byName;
            }
            Func<MonoBehaviour, object> call;
            if (byName.TryGetValue(message, out call)) return call;
            MethodInfo m = FindMethod(type, message, null, true);
            if (m != null)
            {
                ParameterExpression p = Expression.Parameter(typeof(MonoBehaviour), "mb");
                Expression invoke = Expression.Call(Expression.Convert(p, type), m);
                Expression body = m.ReturnType == typeof(void)
                    ? (Expression)Expression.Block(invoke, Expression.Constant(null, typeof(object)))
                    : Expression.Convert(invoke, typeof(object));
                call = Expression.Lambda<Func<MonoBehaviour, object>>(body, p).Compile();
            }
            byName[message] = call;
            return call;
        }

        // The most derived instance method of that name (any visibility) that takes no parameter or
        // (unless zeroOnly) one parameter the value fits: a given value prefers the one-parameter
        // form, no value the parameterless one.
        internal static MethodInfo FindMethod(Type type, string name, object value, bool zeroOnly)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                MethodInfo noArg = null, oneArg = null;
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0)
                    {
                        if (noArg == null) noArg = m;
                    }
                    else if (ps.Length == 1 && !zeroOnly && oneArg == null)
                    {
                        Type pt = ps[0].ParameterType;
                        if (value == null ? !pt.IsValueType : pt.IsInstanceOfType(value)) oneArg = m;
                    }
                }
                MethodInfo found = value != null ? (oneArg ?? noArg) : (noArg ?? oneArg);
                if (found != null) return found;
            }
            return null;
        }

        // Calls a method found by FindMethod; exceptions are logged and give null.
        internal static object Invoke(MonoBehaviour mb, MethodInfo m, object value)
        {
            ParameterInfo[] ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new object[] { value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
            try
            {
                return m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e, mb);
                return null;
            }
        }

        // SendMessage: calls the method on every script of the object; true if one had it.
        internal static bool Send(GameObject go, string methodName, object value)
        {
            bool received = false;
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if ((object)mb == null || mb.m_Destroyed) continue;
                MethodInfo m = FindMethod(mb.GetType(), methodName, value, false);
                if (m == null) continue;
                received = true;
                IEnumerator routine = Invoke(mb, m, value) as IEnumerator;
                if (routine != null) mb.StartCoroutineInternal(routine, null);
            }
            return received;
        }
    }
}
