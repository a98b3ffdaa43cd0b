// Stand-in for the engine's Instantiate (engine not available here): copies an object tree, pointing
// references into the copied tree at the copies, with the engine's serialization rules for script fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        private const BindingFlags Fields = BindingFlags.DeclaredOnly | BindingFlags.Instance
            | BindingFlags.Public | BindingFlags.NonPublic;
        private const int MaxDepth = 7;
        private static readonly Assembly Engine = typeof(Object).Assembly;

        /// <summary>
        /// Instantiate. A GameObject (or a Component: its GameObject) is copied with its children; the
        /// copy is a scene root named "name(Clone)", woken if active. For each component, fields are
        /// copied as follows:
        /// - fields declared in stand-in classes (this assembly): every instance field, member-wise;
        ///   references to objects of the copied tree, also inside arrays and List&lt;T&gt; of objects
        ///   (which are then new collections), point at the copies; then EngineCopied(source) is called;
        /// - fields declared in the game's classes: like the engine's serializer, only public or
        ///   [SerializeField] fields of serializable types, deep-copied (arrays, List&lt;T&gt;,
        ///   [Serializable] classes); other fields keep the value the constructor gives them.
        /// Any other Object (Material, Sprite...) is copied member-wise.
        /// </summary>
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (!original)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
            if (source is null)
            {
                Object plain = original.ShallowCopy();
                plain.name = original.name + "(Clone)";
                return plain;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CopyTree(source, null, map, pairs);
            root.name = source.name + "(Clone)";
            foreach (var pair in pairs)
            {
                CopyComponentFields(pair.Key, pair.Value, map);
            }
            foreach (var pair in pairs)
            {
                try
                {
                    pair.Value.EngineCopied(pair.Key);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            if (position.HasValue)
            {
                root.transform.localPosition = position.Value;
                root.transform.localRotation = rotation.Value;
            }
            root.isAssetRoot = false;
            EngineHost.AddRoot(root);
            EngineHost.RefreshTree(root);
            return map[original];
        }

        private static GameObject CopyTree(GameObject src, GameObject parent, Dictionary<Object, Object> map,
            List<KeyValuePair<Component, Component>> pairs)
        {
            // Made as an asset first, so that nothing wakes before the whole tree is copied.
            GameObject go = new GameObject(src.name, true);
            go.activeSelfFlag = src.activeSelfFlag;
            go.layer = src.layer;
            go.tag = src.tag;
            go.hideFlags = src.hideFlags;
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            if (parent is not null)
            {
                go.isAssetRoot = false;
                go.transform.parentTransform = parent.transform;
                parent.transform.children.Add(go.transform);
            }
            foreach (Component c in src.components)
            {
                if (c is Transform || c.isDead)
                {
                    continue;
                }
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.owner = go;
                copy.hideFlags = c.hideFlags;
                if (c is Behaviour)
                {
                    ((Behaviour)copy).enabledFlag = ((Behaviour)c).enabledFlag;
                }
                go.components.Add(copy);
                EngineHost.Register(null, copy);
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in src.transform.children)
            {
                if (!child.isDead)
                {
                    CopyTree(child.owner, go, map, pairs);
                }
            }
            return go;
        }

        private static void CopyComponentFields(Component src, Component copy, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (t.Assembly == Engine)
                    {
                        f.SetValue(copy, CopyEngineField(f.GetValue(src), map));
                    }
                    else if (IsSerialized(f))
                    {
                        f.SetValue(copy, CopyValue(f.GetValue(src), map, 0));
                    }
                }
            }
        }

        private static Object Remap(Object o, Dictionary<Object, Object> map)
        {
            Object copy;
            return (object)o != null && map.TryGetValue(o, out copy) ? copy : o;
        }

        private static object CopyEngineField(object value, Dictionary<Object, Object> map)
        {
            if (value is Object)
            {
                return Remap((Object)value, map);
            }
            Type t = value == null ? null : value.GetType();
            if (t != null && t.IsArray && typeof(Object).IsAssignableFrom(t.GetElementType()))
            {
                Array a = (Array)((Array)value).Clone();
                for (int i = 0; i < a.Length; i++)
                {
                    a.SetValue(Remap((Object)a.GetValue(i), map), i);
                }
                return a;
            }
            if (t != null && IsList(t) && typeof(Object).IsAssignableFrom(t.GetGenericArguments()[0]))
            {
                IList list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value)
                {
                    list.Add(Remap((Object)item, map));
                }
                return list;
            }
            return value;
        }

        private static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        private static bool IsSerialized(FieldInfo f)
        {
            return !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                && IsSerializable(f.FieldType);
        }

        private static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            Type element = t.IsArray && t.GetArrayRank() == 1 ? t.GetElementType() : IsList(t) ? t.GetGenericArguments()[0] : null;
            if (element != null)
            {
                return !element.IsArray && !IsList(element) && IsSerializable(element);
            }
            if (t.IsInterface || t.IsAbstract || typeof(Delegate).IsAssignableFrom(t) || t.IsGenericType)
            {
                return false;
            }
            if (t.Assembly == Engine)
            {
                return true;
            }
            return t.IsDefined(typeof(SerializableAttribute), false) && !IsSystem(t);
        }

        private static bool IsSystem(Type t)
        {
            return t.Namespace != null && (t.Namespace == "System" || t.Namespace.StartsWith("System."));
        }

        /// <summary>A serialized value: objects remapped, collections and plain serializable data copied.</summary>
        private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            // A null value stays null in the copy, unlike Unity, whose serializer keeps no null in
            // a field of a [Serializable] class or array type and gives the copy a new instance or
            // an empty array instead.
            if (value == null || value is Object)
            {
                return value == null ? null : Remap((Object)value, map);
            }
            // The copy takes the value's own runtime type, so a subclass held in a field declared
            // as its base class stays a subclass here; Unity's serializer, without
            // [SerializeReference], writes only the declared type's fields, and its copy is of the
            // declared type.
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string || depth > MaxDepth || IsSystem(t) && !IsList(t))
            {
                return value;
            }
            if (t.IsArray)
            {
                Array a = (Array)value;
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    copy.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                }
                return copy;
            }
            if (IsList(t))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value)
                {
                    copy.Add(CopyValue(item, map, depth + 1));
                }
                return copy;
            }
            if (t.IsValueType && t.Assembly == Engine)
            {
                return value;
            }
            bool hasCtor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                null, Type.EmptyTypes, null) != null;
            object result = t.IsValueType || hasCtor ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
            for (Type c = t; c != null && c != typeof(object) && c != typeof(ValueType); c = c.BaseType)
            {
                foreach (FieldInfo f in c.GetFields(Fields))
                {
                    if (c.Assembly == Engine || IsSerialized(f))
                    {
                        f.SetValue(result, CopyValue(f.GetValue(value), map, depth + 1));
                    }
                }
            }
            return result;
        }
    }
}
