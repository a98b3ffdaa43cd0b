// Stand-in for the engine's message dispatch (engine not available here): a message is a method found
// by name on the most-derived class that declares it, public or private, taking no argument or one.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        private const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance
            | BindingFlags.Public | BindingFlags.NonPublic;
        private static readonly Dictionary<(Type, string, Type), MethodInfo> cache =
            new Dictionary<(Type, string, Type), MethodInfo>();

        /// <summary>The method a message reaches: walking from the most-derived class towards
        /// MonoBehaviour, the first class that declares the name with a usable signature wins; there
        /// a one-parameter form that takes the argument is preferred to the no-parameter form (when there
        /// is an argument; without one, the no-parameter form is preferred and a reference parameter gets null).</summary>
        internal static MethodInfo Find(Type type, string name, Type argType)
        {
            var key = (type, name, argType);
            MethodInfo found;
            if (cache.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo none = null;
                MethodInfo one = null;
                foreach (MethodInfo m in t.GetMethods(Declared))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition)
                    {
                        continue;
                    }
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0)
                    {
                        none = m;
                    }
                    else if (ps.Length == 1 && Accepts(ps[0].ParameterType, argType))
                    {
                        one = m;
                    }
                }
                found = argType == null ? none ?? one : one ?? none;
            }
            cache[key] = found;
            return found;
        }

        private static bool Accepts(Type param, Type argType)
        {
            if (argType == null)
            {
                return !param.IsValueType;
            }
            return param.IsAssignableFrom(argType) || ImplicitOp(argType, param) != null;
        }

        private static MethodInfo ImplicitOp(Type from, Type to)
        {
            foreach (Type t in new[] { from, to })
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Public | BindingFlags.Static))
                {
                    if (m.Name == "op_Implicit" && m.ReturnType == to && m.GetParameters()[0].ParameterType == from)
                    {
                        return m;
                    }
                }
            }
            return null;
        }

        /// <summary>Calls the message on one script; false when it has no such method. An exception
        /// is logged as the engine does, and an IEnumerator result is started as a coroutine.</summary>
        internal static bool Call(Component target, string name, object arg = null)
        {
            MethodInfo m = Find(target.GetType(), name, arg == null ? null : arg.GetType());
            if (m == null)
            {
                return false;
            }
            object[] args = null;
            if (m.GetParameters().Length == 1)
            {
                Type p = m.GetParameters()[0].ParameterType;
                if (arg != null && !p.IsInstanceOfType(arg))
                {
                    arg = ImplicitOp(arg.GetType(), p).Invoke(null, new[] { arg });
                }
                args = new[] { arg };
            }
            try
            {
                IEnumerator routine = m.Invoke(target, args) as IEnumerator;
                if (routine != null && target is MonoBehaviour)
                {
                    ((MonoBehaviour)target).StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            return true;
        }

        /// <summary>SendMessage/BroadcastMessage: every script on the object (enabled or not), and with
        /// broadcast every active child too. True when some script had the method.</summary>
        internal static bool SendToObject(GameObject go, string name, object arg, bool broadcast)
        {
            bool received = false;
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour && !c.isDead)
                {
                    received |= Call(c, name, arg);
                }
            }
            if (broadcast)
            {
                foreach (Transform child in go.transform.children.ToArray())
                {
                    if (child.owner.activeSelf && !child.owner.isDead)
                    {
                        received |= SendToObject(child.owner, name, arg, true);
                    }
                }
            }
            return received;
        }
    }
}
