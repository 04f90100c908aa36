// Stand-in for UnityEngine.Object: names, instance ids, Unity's "destroyed is null" equality,
// Destroy (at the end of the frame), DontDestroyOnLoad, Instantiate (deep clone of a GameObject tree
// with references inside the tree remapped) and FindObject(s)OfType. Also HideFlags.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Gives engine objects Unity-style identity: each one takes the next instance id, and a
    /// destroyed object compares equal to null. Destroy hands the object to
    /// PlayerLoop.ScheduleDestroy. Instantiate of a GameObject or component first clones the whole
    /// tree with CloneTree, which records each original against its copy. Only then does CopyFields
    /// copy component fields, so that a reference to any object in the tree can be pointed at its
    /// copy. After that the clone's transform is placed and the clone is passed to SceneObjects.
    /// The Find methods search only the active GameObjects that SceneObjects reports.
    /// </summary>
    [Flags]
    public enum HideFlags
    {
        None = 0,
        HideInHierarchy = 1,
        HideInInspector = 2,
        DontSaveInEditor = 4,
        NotEditable = 8,
        DontSaveInBuild = 16,
        DontUnloadUnusedAsset = 32,
        DontSave = 52,
        HideAndDontSave = 61
    }

    public class Object
    {
        static int s_NextInstanceID;

        internal int m_InstanceID;
        internal string m_Name;
        internal bool m_Destroyed;

        public Object()
        {
            InitObject();
        }

        // Also used for blank objects made without running a constructor.
        internal void InitObject()
        {
            m_InstanceID = ++s_NextInstanceID;
            if (m_Name == null) m_Name = "";
        }

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName() { return m_Name; }
        internal virtual void SetName(string value) { m_Name = value; }

        public HideFlags hideFlags { get; set; }

        public int GetInstanceID() { return m_InstanceID; }

        public override int GetHashCode() { return m_InstanceID; }

        public override bool Equals(object other)
        {
            Object obj = other as Object;
            if ((object)obj == null && other != null) return false;
            return CompareBaseObjects(this, obj);
        }

        public override string ToString()
        {
            return m_Destroyed ? "null" : GetName() + " (" + GetType().FullName + ")";
        }

        static bool CompareBaseObjects(Object lhs, Object rhs)
        {
            bool lhsNull = (object)lhs == null;
            bool rhsNull = (object)rhs == null;
            if (lhsNull && rhsNull) return true;
            if (rhsNull) return lhs.m_Destroyed;
            if (lhsNull) return rhs.m_Destroyed;
            return lhs.m_InstanceID == rhs.m_InstanceID;
        }

        public static bool operator ==(Object x, Object y) { return CompareBaseObjects(x, y); }
        public static bool operator !=(Object x, Object y) { return !CompareBaseObjects(x, y); }
        public static implicit operator bool(Object exists) { return !CompareBaseObjects(exists, null); }

        // ---- Destroy ----

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if ((object)obj == null || obj.m_Destroyed) return;
            if (IsAssetObject(obj))
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                return;
            }
            PlayerLoop.ScheduleDestroy(obj, t);
        }

        // Destroys this object at once: components and GameObjects run OnDisable/OnDestroy.
        internal virtual void DestroyNow()
        {
            m_Destroyed = true;
        }

        static bool IsAssetObject(Object obj)
        {
            GameObject go = obj as GameObject;
            if ((object)go == null && obj is Component) go = ((Component)obj).m_GameObject;
            return (object)go != null && go.IsAsset;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            if ((object)target == null) return;
            GameObject go = target as GameObject;
            if ((object)go == null && target is Component) go = ((Component)target).m_GameObject;
            if ((object)go == null) return;
            if ((object)go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.m_KeepOnLoad = true;
        }

        // ---- Instantiate ----

        public static Object Instantiate(Object original)
        {
            CheckNullArgument(original);
            return CloneObject(original, null, false, null, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            CheckNullArgument(original);
            return CloneObject(original, null, false, position, rotation);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
        {
            CheckNullArgument(original);
            return CloneObject(original, parent, true, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation);
        }

        static void CheckNullArgument(Object original)
        {
            if (original == null)
                throw new ArgumentException("The Object you want to instantiate is null.");
        }

        static Object CloneObject(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            GameObject srcGo = original as GameObject;
            Component srcComp = original as Component;
            if ((object)srcComp != null) srcGo = srcComp.m_GameObject;
            if ((object)srcGo == null)
            {
                // An asset (material, texture...): a shallow copy with its own id.
                Object copy = (Object)original.MemberwiseClone();
                copy.InitObject();
                copy.m_Name = original.m_Name + "(Clone)";
                return copy;
            }

            var map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(srcGo, map);
            clone.m_Name = srcGo.name + "(Clone)";
            foreach (var pair in map)
            {
                Component from = pair.Key as Component;
                if ((object)from != null && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            }

            Transform t = clone.m_Transform;
            Transform srcT = srcGo.m_Transform;
            if (position.HasValue)
            {
                // The given pose is in world space.
                if ((object)parent != null) t.SetParentInternal(parent, false);
                t.position = position.Value;
                t.rotation = rotation.Value;
            }
            else if ((object)parent != null)
            {
                if (worldPositionStays)
                {
                    t.m_LocalPosition = srcT.position;
                    t.m_LocalRotation = srcT.rotation;
                    t.SetParentInternal(parent, true);
                }
                else
                {
                    t.SetParentInternal(parent, false);
                }
            }
            else
            {
                t.m_LocalPosition = srcT.position;
                t.m_LocalRotation = srcT.rotation;
            }
            if ((object)parent == null) SceneObjects.AddRoot(clone);

            SceneObjects.SyncActivation(clone);

            if ((object)srcComp != null)
                return map[srcComp];
            return clone;
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.m_Name, false);
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.m_Tag = src.m_Tag;
            go.layer = src.layer;
            go.m_Placeholder = src.m_Placeholder;
            go.hideFlags = src.hideFlags;
            map[src] = go;
            Transform t = go.m_Transform;
            t.m_LocalPosition = src.m_Transform.m_LocalPosition;
            t.m_LocalRotation = src.m_Transform.m_LocalRotation;
            t.m_LocalScale = src.m_Transform.m_LocalScale;
            map[src.m_Transform] = t;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component copy = (Component)CreateInstance(c.GetType());
                copy.m_GameObject = go;
                Behaviour b = copy as Behaviour;
                if ((object)b != null) b.m_Enabled = ((Behaviour)c).m_Enabled;
                go.m_Components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.m_Transform.m_Children)
            {
                GameObject childCopy = CloneTree(child.m_GameObject, map);
                childCopy.m_Transform.m_Parent = t;
                t.m_Children.Add(childCopy.m_Transform);
            }
            return go;
        }

        // Makes an object of an engine or game type, running its constructor (field initialisers).
        internal static object CreateInstance(Type type)
        {
            try
            {
                return Activator.CreateInstance(type, true);
            }
            catch (MissingMethodException)
            {
                object obj = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
                Object o = obj as Object;
                if ((object)o != null) o.InitObject();
                return obj;
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException ?? e;
            }
        }

        // What Instantiate copies of a component: the game's scripts keep Unity's rule (public or
        // [SerializeField] fields, not [NonSerialized]); the engine and library stand-ins copy their
        // private fields too. Only Unity-serializable kinds are copied (values, strings, objects,
        // arrays, lists, [Serializable] classes; not delegates, dictionaries or other classes, which
        // keep what the new component's constructor gave). Arrays, lists and [Serializable] classes
        // are copied deeply; references into the cloned tree point at the clones.
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type type = from.GetType(); type != null && type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
            {
                bool engineType = type.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsCopiedField(f, engineType)) continue;
                    f.SetValue(to, CloneValue(f.GetValue(from), map, 0));
                }
            }
        }

        internal static bool IsSerializedField(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }

        static bool IsCopiedField(FieldInfo f, bool engineType)
        {
            if (engineType ? f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized : !IsSerializedField(f)) return false;
            return IsCopiedType(f.FieldType);
        }

        static bool IsCopiedType(Type t)
        {
            if (t == typeof(object) || typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return IsCopiedType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsCopiedType(t.GetGenericArguments()[0]);
            return t.IsSerializable && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && !typeof(IDictionary).IsAssignableFrom(t);
        }

        static object CloneValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null) return null;
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || t.IsValueType || value is string) return value;
            Object uo = value as Object;
            if ((object)uo != null)
            {
                Object mapped;
                return map.TryGetValue(uo, out mapped) ? mapped : uo;
            }
            if (depth > 16 || value is Delegate) return value;
            Array array = value as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CloneValue(array.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value) list.Add(CloneValue(item, map, depth + 1));
                return list;
            }
            if (t.IsSerializable && !(value is IDictionary))
            {
                object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
                for (Type type = t; type != null && type != typeof(object); type = type.BaseType)
                    foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(copy, f.IsNotSerialized ? null : CloneValue(f.GetValue(value), map, depth + 1));
                return copy;
            }
            return value;
        }

        // ---- Find ----

        public static Object FindObjectOfType(Type type)
        {
            Object found = null;
            SceneObjects.FindActive(go =>
            {
                if (type.IsInstanceOfType(go)) found = go;
                else found = go.GetComponentRaw(type);
                return (object)found != null;
            });
            return found;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        // Objects of active GameObjects in the loaded scenes, as an array of the requested type.
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject go in SceneObjects.AllActive())
            {
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (Component c in go.m_Components)
                    if (!c.m_Destroyed && type.IsInstanceOfType(c)) found.Add(c);
            }
            Array result = Array.CreateInstance(type.IsSubclassOf(typeof(Object)) || type == typeof(Object) ? type : typeof(Object), found.Count);
            for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
            return (Object[])result;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return (T[])FindObjectsOfType(typeof(T));
        }
    }
}
