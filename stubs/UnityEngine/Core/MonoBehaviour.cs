// Stand-in for UnityEngine's MonoBehaviour (engine not available here): a script component with
// its life-cycle state (Awake, OnEnable, Start) and its coroutines.
using System;
using System.Collections;
using System.Collections.Generic;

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
