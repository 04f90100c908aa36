// Part of the engine stand-in (no Unity type): placeholders stand where the scene or the art would
// have held an object. A scene root is a placeholder object; a script added to a placeholder gets
// blank objects in its empty serialized fields of engine and library types (the types of this
// Engine assembly; arrays and lists of objects get empty ones; [Serializable] classes of the game are
// made and filled the same way, as Unity's serializer makes them); on a placeholder, Transform.Find
// yields a blank child and GetComponent of an engine or library type a blank component. The
// game's own scripts never appear here: only its code or a prefab view file puts them on objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Placeholders
    {
        static readonly Dictionary<string, Type> s_EngineTypes = new Dictionary<string, Type>();
        static int s_Depth;

        // A new active placeholder root object in the scene (the host puts a scene's scripts on these).
        public static GameObject NewObject(string name)
        {
            GameObject go = new GameObject(name);
            go.m_Placeholder = true;
            return go;
        }

        // The objects a scene held, from a view file (see PrefabViews): a root in the scene, left
        // inactive for the host to activate, whose objects are placeholders unless the view says
        // placeholder=false, so the view names only the game's scripts, their wiring and what the
        // code counts on.
        public static GameObject NewObjects(string file)
        {
            GameObject root = PrefabViews.Load(file, true);
            root.m_IsAsset = false;
            root.m_ActiveSelf = false;
            SceneObjects.AddRoot(root);
            return root;
        }

        internal static void FillFieldsBelow(GameObject go)
        {
            if (go.m_Placeholder)
                foreach (Component c in go.m_Components.ToArray()) FillFields(c);
            foreach (Transform child in go.m_Transform.m_Children) FillFieldsBelow(child.m_GameObject);
        }

        internal static bool IsEngineType(Type type)
        {
            return type.Assembly == typeof(Object).Assembly;
        }

        // An engine or library type by simple name, or null.
        internal static Type FindEngineType(string name)
        {
            Type type;
            if (s_EngineTypes.TryGetValue(name, out type)) return type;
            foreach (Type t in typeof(Object).Assembly.GetTypes())
            {
                if (t.Name == name && typeof(Object).IsAssignableFrom(t)) { type = t; break; }
            }
            s_EngineTypes[name] = type;
            return type;
        }

        // A blank component of an engine or library type added to a placeholder object; null for the
        // game's own types and for types that can not be added.
        internal static Component BlankComponent(GameObject go, Type type)
        {
            if (!IsEngineType(type) || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract) return null;
            if (type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour) || type == typeof(Transform)) return null;
            if (s_Depth > 8) return null;
            s_Depth++;
            try
            {
                return go.AddComponent(type);
            }
            finally
            {
                s_Depth--;
            }
        }

        // Blank children along a path below a placeholder; the last one is returned.
        internal static Transform BlankChild(Transform parent, string path)
        {
            Transform current = parent;
            foreach (string part in path.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = current.FindRaw(part);
                if ((object)next == null)
                {
                    GameObject child = new GameObject(part, false);
                    child.m_Placeholder = true;
                    child.layer = current.m_GameObject.layer;
                    child.m_Transform.m_Parent = current;
                    current.m_Children.Add(child.m_Transform);
                    next = child.m_Transform;
                }
                current = next;
            }
            return current;
        }

        // A blank asset object (GameObject, component on a blank GameObject, material, texture,
        // clip...) named after what was asked for; null when the type can not be made.
        internal static Object BlankAsset(Type type, string name)
        {
            if (type == typeof(GameObject) || type == typeof(Object) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = new GameObject(name, false);
                go.m_IsAsset = true;
                go.m_Placeholder = true;
                if (type == typeof(GameObject) || type == typeof(Object)) return go;
                if (type == typeof(Transform)) return go.m_Transform;
                return BlankComponent(go, type);
            }
            if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type)) return null;
            Object obj = (Object)Object.CreateInstance(type);
            obj.m_Name = name;
            return obj;
        }

        // Fills a game script's empty serialized fields of engine types (see the top of this file).
        internal static void FillFields(Component script)
        {
            if (IsEngineType(script.GetType())) return;
            FillFields(script.m_GameObject, script);
        }

        // The fields of a script or of a [Serializable] class held by one, on the owner object.
        static void FillFields(GameObject owner, object target)
        {
            for (Type t = target.GetType(); t != null && !IsEngineType(t) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Object.IsSerializedField(f) || f.IsDefined(typeof(HideInInspector), true)) continue;
                    object current = f.GetValue(target);
                    if (current != null) continue;
                    object blank = BlankFieldValue(owner, f.FieldType, f.Name);
                    if (blank != null) f.SetValue(target, blank);
                }
            }
        }

        static object BlankFieldValue(GameObject owner, Type type, string fieldName)
        {
            // Arrays and lists of objects (the game's scripts too) are empty ones, as Unity's
            // serializer leaves them.
            if (type.IsArray)
            {
                Type element = type.GetElementType();
                return typeof(Object).IsAssignableFrom(element) ? Array.CreateInstance(element, 0) : null;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type element = type.GetGenericArguments()[0];
                return typeof(Object).IsAssignableFrom(element) ? Activator.CreateInstance(type) : null;
            }
            // A [Serializable] class of the game is made and filled as Unity's serializer makes it.
            if (!typeof(Object).IsAssignableFrom(type) && type.IsClass && type.IsSerializable && !type.IsAbstract
                && !IsEngineType(type) && type.Assembly != typeof(string).Assembly && !typeof(Delegate).IsAssignableFrom(type) && s_Depth <= 8)
            {
                object instance = Object.CreateInstance(type);
                s_Depth++;
                try { FillFields(owner, instance); }
                finally { s_Depth--; }
                return instance;
            }
            if (!typeof(Object).IsAssignableFrom(type) || !IsEngineType(type) || type == typeof(Object)) return null;
            // A GameObject the scene would have held is a root object of its own; a component is a
            // blank child of the script's object.
            if (type == typeof(GameObject)) return NewObject(fieldName);
            if (typeof(Component).IsAssignableFrom(type))
            {
                Transform child = BlankChild(owner.m_Transform, fieldName);
                SceneObjects.SyncActivation(child.m_GameObject);
                if (type == typeof(Transform)) return child;
                return child.m_GameObject.GetComponent(type);
            }
            return BlankAsset(type, fieldName);
        }
    }
}
