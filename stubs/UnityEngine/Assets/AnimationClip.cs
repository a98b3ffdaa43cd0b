// Stand-in for UnityEngine's AnimationClip and AnimationEvent (engine not available here): a clip
// is a name, a length, a wrap mode, events and optional float curves that set a member of a
// component (or a field of a struct member, e.g. Transform.localScale.x) on the animated object
// or a child of it by path. Also the by-name method call that animation events use.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Imitates UnityEngine's AnimationClip and AnimationEvent, and supplies the reflection the
    /// Animation stub uses: curves set a component member, or a field of a struct member, on the
    /// animated object or a child found by path, and events call a method by name on the object's
    /// scripts.
    /// </summary>
    public class AnimationEvent
    {
        /// <summary>
        /// Unlike Unity's AnimationEvent, this stub has no messageOptions or animationState, so an
        /// event cannot mark itself as not needing a receiver and FireEvent always warns when no
        /// script takes the call.
        /// </summary>
        public float time { get; set; }
        public string functionName { get; set; }
        public string stringParameter { get; set; }
        public float floatParameter { get; set; }
        public int intParameter { get; set; }
        public Object objectReferenceParameter { get; set; }

        public AnimationEvent()
        {
            functionName = string.Empty;
            stringParameter = string.Empty;
        }
    }

    public class AnimationClip : Object
    {
        /// <summary>One animated float: the target object (path from the animated object), the
        /// type of its component (or GameObject), the member and an optional field of it.</summary>
        internal class Curve
        {
            public string path;
            public Type type;
            public string member;
            public string sub;
            public Func<float, float> evaluate;
        }

        private float _length;
        /// <summary>
        /// Unity exposes a clip's events as a public events array and its curves through SetCurve
        /// and ClearCurves with AnimationCurve; here events can only be added through AddEvent, and
        /// curves only through the internal AddCurve with a plain delegate.
        /// </summary>
        internal readonly List<AnimationEvent> EventList = new List<AnimationEvent>();
        internal readonly List<Curve> Curves = new List<Curve>();

        /// <summary>
        /// Unity's AnimationClip also has frameRate, legacy and localBounds, which this stub does
        /// not have.
        /// </summary>
        public WrapMode wrapMode = WrapMode.Default;

        public AnimationClip()
        {
        }

        internal AnimationClip(string name, float length, WrapMode wrapMode)
        {
            this.name = name;
            _length = length;
            this.wrapMode = wrapMode;
        }

        public float length { get { return _length; } internal set { _length = value; } }

        public void AddEvent(AnimationEvent evt)
        {
            if (evt != null) EventList.Add(evt);
        }

        internal void AddCurve(string relativePath, Type type, string propertyName, Func<float, float> evaluate)
        {
            string prop = propertyName.StartsWith("m_") ? propertyName.Substring(2) : propertyName;
            int dot = prop.IndexOf('.');
            Curves.Add(new Curve
            {
                path = relativePath == "." ? string.Empty : (relativePath ?? string.Empty),
                type = type,
                member = dot < 0 ? prop : prop.Substring(0, dot),
                sub = dot < 0 ? null : prop.Substring(dot + 1),
                evaluate = evaluate,
            });
        }

        /// <summary>Linear between keys, held before the first and after the last.</summary>
        internal static Func<float, float> Linear(float[] times, float[] values)
        {
            return t =>
            {
                if (times.Length == 0) return 0f;
                if (t <= times[0]) return values[0];
                for (int i = 1; i < times.Length; i++)
                {
                    if (t <= times[i])
                    {
                        float span = times[i] - times[i - 1];
                        float f = span > 0f ? (t - times[i - 1]) / span : 1f;
                        return values[i - 1] + (values[i] - values[i - 1]) * f;
                    }
                }
                return values[values.Length - 1];
            };
        }

        public void SampleAnimation(GameObject go, float time)
        {
            Apply(go, AnimationState.WrapTime(time, _length, wrapMode == WrapMode.Default ? WrapMode.Once : wrapMode));
        }

        /// <summary>Sets every curve's member on the animated object at clip time t.</summary>
        internal void Apply(GameObject root, float t)
        {
            if (root == null) return;
            foreach (Curve c in Curves)
            {
                GameObject go = root;
                if (c.path.Length > 0)
                {
                    Transform child = root.transform.Find(c.path);
                    if (child == null) continue;
                    go = child.gameObject;
                }
                object target;
                if (c.type == typeof(GameObject)) target = go;
                else target = go.GetComponent(c.type);
                if (target == null || (target is Object && !(Object)target)) continue;
                try
                {
                    SetMember(target, c.member, c.sub, c.evaluate(t));
                }
                catch (Exception ex)
                {
                    Debug.LogWarning("Animation curve " + c.type.Name + "." + c.member + " on " + go.name + ": " + ex.Message);
                }
            }
        }

        private static void SetMember(object target, string member, string sub, float v)
        {
            if (target is GameObject && sub == null && (member == "active" || member == "IsActive" || member == "activeSelf"))
            {
                GameObject go = (GameObject)target;
                bool on = v > 0.5f;
                if (go.activeSelf != on) go.SetActive(on);
                return;
            }
            AssetMember m = AssetMember.Find(target.GetType(), member);
            if (m == null) throw new MissingMemberException(target.GetType().Name, member);
            if (sub == null)
            {
                m.Set(target, FromFloat(v, m.Type));
                return;
            }
            object boxed = m.Get(target);
            AssetMember s = AssetMember.Find(m.Type, sub);
            if (s == null || boxed == null) throw new MissingMemberException(m.Type.Name, sub);
            s.Set(boxed, FromFloat(v, s.Type));
            m.Set(target, boxed);
        }

        private static object FromFloat(float v, Type t)
        {
            if (t == typeof(float)) return v;
            if (t == typeof(double)) return (double)v;
            if (t == typeof(int)) return (int)Math.Round(v);
            if (t == typeof(bool)) return v > 0.5f;
            if (t == typeof(byte)) return (byte)Math.Round(v);
            return Convert.ChangeType(v, t);
        }
    }

    /// <summary>A field or property found by name on a class chain (exact name first, then ignoring case).</summary>
    internal class AssetMember
    {
        private static readonly Dictionary<string, AssetMember> cache = new Dictionary<string, AssetMember>();
        private FieldInfo fieldInfo;
        private PropertyInfo propInfo;

        public Type Type { get { return fieldInfo != null ? fieldInfo.FieldType : propInfo.PropertyType; } }
        public object Get(object o) { return fieldInfo != null ? fieldInfo.GetValue(o) : propInfo.GetValue(o); }
        public void Set(object o, object v) { if (fieldInfo != null) fieldInfo.SetValue(o, v); else propInfo.SetValue(o, v); }

        public static AssetMember Find(Type type, string name)
        {
            string key = type.AssemblyQualifiedName + "|" + name;
            AssetMember m;
            if (cache.TryGetValue(key, out m)) return m;
            m = Search(type, name, false) ?? Search(type, name, true);
            cache[key] = m;
            return m;
        }

        private static AssetMember Search(Type type, string name, bool ignoreCase)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            StringComparison cmp = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(flags))
                    if (string.Equals(f.Name, name, cmp) && !f.IsInitOnly) return new AssetMember { fieldInfo = f };
                foreach (PropertyInfo p in t.GetProperties(flags))
                    if (string.Equals(p.Name, name, cmp) && p.CanWrite && p.GetIndexParameters().Length == 0)
                        return new AssetMember { propInfo = p };
            }
            return null;
        }
    }

    /// <summary>Calls a method by name on every script of a GameObject, as animation events do:
    /// the method may take nothing, a string, float, int, bool, enum, Object or the AnimationEvent.</summary>
    internal static class AnimationEventCall
    {
        private static readonly Dictionary<string, MethodInfo> cache = new Dictionary<string, MethodInfo>();

        public static bool Send(GameObject go, string method, AnimationEvent e)
        {
            bool found = false;
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
            {
                if (mb == null) continue;
                MethodInfo m = FindMethod(mb.GetType(), method);
                if (m == null) continue;
                found = true;
                try
                {
                    ParameterInfo[] ps = m.GetParameters();
                    object result = m.Invoke(m.IsStatic ? null : mb, ps.Length == 0 ? null : new object[] { Argument(ps[0].ParameterType, e) });
                    if (result is System.Collections.IEnumerator) mb.StartCoroutine((System.Collections.IEnumerator)result);
                }
                catch (TargetInvocationException ex)
                {
                    Debug.LogException(ex.InnerException ?? ex);
                }
            }
            return found;
        }

        private static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.AssemblyQualifiedName + "|" + name;
            MethodInfo found;
            if (cache.TryGetValue(key, out found)) return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public
                | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && found == null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(flags))
                {
                    if (m.Name != name || m.GetParameters().Length > 1 || m.IsGenericMethodDefinition) continue;
                    if (found == null || (found.GetParameters().Length == 0 && m.GetParameters().Length == 1)) found = m;
                }
            }
            cache[key] = found;
            return found;
        }

        private static object Argument(Type t, AnimationEvent e)
        {
            if (t == typeof(string)) return e.stringParameter;
            if (t == typeof(float)) return e.floatParameter;
            if (t == typeof(double)) return (double)e.floatParameter;
            if (t == typeof(int)) return e.intParameter;
            if (t == typeof(bool)) return e.intParameter != 0;
            if (t.IsEnum) return Enum.ToObject(t, e.intParameter);
            if (t == typeof(AnimationEvent)) return e;
            if (typeof(Object).IsAssignableFrom(t)) return t.IsInstanceOfType(e.objectReferenceParameter) ? e.objectReferenceParameter : null;
            if (t == typeof(object)) return e.stringParameter;
            return t.IsValueType ? Activator.CreateInstance(t) : null;
        }
    }
}
