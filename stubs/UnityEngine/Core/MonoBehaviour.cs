// Stand-in for UnityEngine's MonoBehaviour (engine not available here): a script component with
// its life-cycle state (Awake, OnEnable, Start) and its coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        /// <summary>Between OnEnable and OnDisable: enabled, awake, and active in the scene.</summary>
        internal bool isOn;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        /// <summary>Runs the routine's first step now; later steps after Update each frame.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: the routine is null");
                return null;
            }
            if (isDead || owner is null || !owner.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(this, routine);
            coroutines.Add(co);
            co.Resume();
            return co;
        }

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            MethodInfo m = Messages.Find(GetType(), methodName, value == null ? null : value.GetType());
            IEnumerator routine = m == null ? null
                : m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }) as IEnumerator;
            if (routine == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            Coroutine co = StartCoroutine(routine);
            if (co != null)
            {
                co.methodName = methodName;
            }
            return co;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine co in coroutines)
            {
                if (co.routine == routine)
                {
                    co.done = true;
                }
            }
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                routine.done = true;
            }
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine co in coroutines)
            {
                if (co.methodName == methodName)
                {
                    co.done = true;
                }
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in coroutines)
            {
                co.done = true;
            }
            coroutines.Clear();
        }
    }
}
