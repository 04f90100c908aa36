// Stand-in for UnityEngine.GameObject: name, tag, layer, active state, components (added, found by
// type or type name, in children or parents), Find by name or path, FindWithTag and SendMessage.
// A placeholder object (see Placeholders) hands out blank engine components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public sealed class GameObject : Object
    {
        internal Transform m_Transform;
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal string m_Tag = "Untagged";
        // A template (prefab or blank asset) that lives outside the scene: it never runs.
        internal bool m_IsAsset;
        // Stands where the scene or art would have held an object (see Placeholders).
        internal bool m_Placeholder;
        // Set on a root by DontDestroyOnLoad.
        internal bool m_KeepOnLoad;

        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false)
        {
            SceneObjects.AddRoot(this);
        }

        // An object not yet placed in the scene (clones and assets are placed by their maker).
        internal GameObject(string name, bool unused)
        {
            m_Name = name;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return m_Transform; } }

        public string tag
        {
            get { return m_Tag; }
            // Any string is taken as a tag here, and null or empty becomes "Untagged"; Unity
            // throws a UnityException for a tag that is not defined in the project.
            set { m_Tag = string.IsNullOrEmpty(value) ? "Untagged" : value; }
        }

        /// <summary>
        /// A tag that is not defined just gives false here, where Unity also logs an error.
        /// </summary>
        public bool CompareTag(string tag) { return m_Tag == tag; }

        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed || !m_ActiveSelf) return false;
                Transform p = m_Transform.m_Parent;
                return (object)p != null ? p.m_GameObject.activeInHierarchy : !m_IsAsset;
            }
        }

        // True when this object's root is a template outside the scene.
        internal bool IsAsset
        {
            get { return m_Transform.root.m_GameObject.m_IsAsset; }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            SceneObjects.SyncActivation(this);
        }

        // ---- Components ----

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform)) return m_Transform;
            if (componentType.IsAbstract || !typeof(Component).IsAssignableFrom(componentType))
            {
                Debug.LogError("AddComponent: '" + componentType.Name + "' can not be added to '" + name + "'.");
                return null;
            }
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (t != null && GetComponentRaw(t) == null && !t.IsAbstract) AddComponent(t);
            }
            Component c = (Component)CreateInstance(componentType);
            c.m_GameObject = this;
            m_Components.Add(c);
            if (m_Placeholder) Placeholders.FillFields(c);
            SceneObjects.SyncComponent(c);
            return c;
        }

        // The first live component of a type, with no placeholder rule.
        internal Component GetComponentRaw(Type type)
        {
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            Component c = GetComponentRaw(type);
            // On a placeholder object, a missing component comes back as a blank one from
            // Placeholders; Unity returns null when the object has no such component.
            if ((object)c == null && m_Placeholder) c = Placeholders.BlankComponent(this, type);
            return c;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && (c.GetType().Name == type || c.GetType().FullName == type)) return c;
            if (m_Placeholder)
            {
                Type t = Placeholders.FindEngineType(type);
                if (t != null) return GetComponent(t);
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && c is T) list.Add((T)(object)c);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }

        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            Component c = FindInChildren(this, type, includeInactive);
            // The same placeholder rule applies here, for an active placeholder or when
            // includeInactive is set; Unity gives null when nothing is found.
            if ((object)c == null && m_Placeholder && (includeInactive || activeInHierarchy))
                c = Placeholders.BlankComponent(this, type);
            return c;
        }

        static Component FindInChildren(GameObject go, Type type, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy) return null;
            Component c = go.GetComponentRaw(type);
            if ((object)c != null) return c;
            foreach (Transform child in go.m_Transform.m_Children)
            {
                c = FindInChildren(child.m_GameObject, type, includeInactive);
                if ((object)c != null) return c;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        // As in Unity, the object asked is searched even when it is inactive; below it, objects
        // switched off themselves are left out unless includeInactive.
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<Component>();
            CollectInChildren(this, typeof(T), includeInactive, list);
            var result = new T[list.Count];
            for (int i = 0; i < list.Count; i++) result[i] = (T)(object)list[i];
            return result;
        }

        static void CollectInChildren(GameObject go, Type type, bool includeInactive, List<Component> list)
        {
            foreach (Component c in go.m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) list.Add(c);
            foreach (Transform child in go.m_Transform.m_Children)
                if (includeInactive || child.m_GameObject.m_ActiveSelf) CollectInChildren(child.m_GameObject, type, includeInactive, list);
        }

        public T GetComponentInParent<T>()
        {
            return (T)(object)GetComponentInParent(typeof(T));
        }

        public Component GetComponentInParent(Type type)
        {
            for (Transform t = m_Transform; (object)t != null; t = t.m_Parent)
            {
                if (!t.m_GameObject.activeInHierarchy) continue;
                Component c = t.m_GameObject.GetComponentRaw(type);
                if ((object)c != null) return c;
            }
            if (m_Placeholder && activeInHierarchy) return Placeholders.BlankComponent(this, type);
            return null;
        }

        // ---- Messages ----

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = Messages.Send(this, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // ---- Find ----

        // An active object by name, or by path ("a/b", "/root/child").
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (name.IndexOf('/') < 0) return SceneObjects.FindActive(go => go.m_Name == name);
            bool fromRoot = name[0] == '/';
            string path = fromRoot ? name.Substring(1) : name;
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            string rest = slash < 0 ? null : path.Substring(slash + 1);
            foreach (GameObject go in SceneObjects.AllActive())
            {
                if (go.m_Name != first || (fromRoot && (object)go.m_Transform.m_Parent != null)) continue;
                Transform t = rest == null ? go.m_Transform : go.m_Transform.FindRaw(rest);
                if ((object)t != null && t.m_GameObject.activeInHierarchy) return t.m_GameObject;
            }
            return null;
        }

        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // An undefined tag just finds nothing here, both in this method and in
            // FindGameObjectsWithTag below; Unity throws a UnityException for a tag that is not
            // defined.
            return SceneObjects.FindActive(go => go.m_Tag == tag);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var list = new List<GameObject>();
            foreach (GameObject go in SceneObjects.AllActive())
                if (go.m_Tag == tag) list.Add(go);
            return list.ToArray();
        }

        internal override void DestroyNow()
        {
            SceneObjects.DestroyGameObject(this);
        }
    }
}
