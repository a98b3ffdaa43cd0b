// Stand-in only (the engine's player loop is not available here): the scene's objects, the life cycle
// (Awake, OnEnable, Start, Update, coroutines, LateUpdate, OnDisable, OnDestroy), deferred destroys,
// and the frame loop that the example program and the tests drive.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        private static readonly List<GameObject> roots = new List<GameObject>();
        private static readonly List<Component> allComponents = new List<Component>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();

        public static bool HasQuit { get; private set; }

        /// <summary>True while WaitForEndOfFrame coroutines run.</summary>
        internal static bool InEndOfFrame { get; private set; }

        /// <summary>Called at the end of Reset, for other stand-ins that keep static state.</summary>
        public static event Action Resetting;

        /// <summary>The live scene objects at the top of the hierarchy, in creation order.</summary>
        public static List<GameObject> AllRoots
        {
            get { return roots.FindAll(g => !g.isDead); }
        }

        /// <summary>Every live scene object, active or not: each root followed by its descendants.</summary>
        public static List<GameObject> AllObjects
        {
            get
            {
                List<GameObject> all = new List<GameObject>();
                foreach (GameObject root in AllRoots)
                {
                    AddTree(root, all);
                }
                return all;
            }
        }

        private static void AddTree(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.transform.children)
            {
                AddTree(child.owner, list);
            }
        }

        /// <summary>A prefab root for the view loader: it and anything under it are outside the scene
        /// (no Awake, Update...; activeInHierarchy false) until Instantiate makes a live copy.
        /// Parent children to it before adding their components.</summary>
        public static GameObject CreatePrefab(string name)
        {
            return new GameObject(name, true);
        }

        // ---- registry ----

        internal static void Register(GameObject go, Component c)
        {
            if (go is not null)
            {
                AddRoot(go);
            }
            if (c is not null)
            {
                allComponents.Add(c);
                if (c is MonoBehaviour)
                {
                    behaviours.Add((MonoBehaviour)c);
                }
            }
        }

        internal static void AddRoot(GameObject go)
        {
            if (!go.isAssetRoot && !roots.Contains(go))
            {
                roots.Add(go);
            }
        }

        internal static void RemoveRoot(GameObject go)
        {
            roots.Remove(go);
        }

        // ---- life cycle ----

        /// <summary>Brings a script's state in line with its object: Awake the first time it is active
        /// in the scene, then OnEnable/OnDisable when "enabled and active" changes; coroutines stop
        /// when the object is no longer active.</summary>
        internal static void Refresh(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb is null)
            {
                return;
            }
            bool live = IsLive(mb);
            if (live && !mb.awoken)
            {
                mb.awoken = true;
                Messages.Call(mb, "Awake");
                live = IsLive(mb);
            }
            bool on = live && mb.enabledFlag;
            if (on != mb.isOn)
            {
                mb.isOn = on;
                Messages.Call(mb, on ? "OnEnable" : "OnDisable");
            }
            if (!IsLive(mb) && mb.coroutines.Count > 0)
            {
                mb.StopAllCoroutines();
            }
        }

        private static bool IsLive(MonoBehaviour mb)
        {
            return !mb.isDead && mb.owner is not null && !mb.owner.isDead && mb.owner.activeInHierarchy;
        }

        /// <summary>Refresh for every script on the object and below it (after SetActive or a new parent).</summary>
        internal static void RefreshTree(GameObject go)
        {
            List<GameObject> tree = new List<GameObject>();
            AddTree(go, tree);
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.components.ToArray())
                {
                    Refresh(c);
                }
            }
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + Math.Max(0f, delay)));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.isDead)
            {
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            GameObject go = obj as GameObject;
            Component component = obj as Component;
            if (go is null && component is null)
            {
                obj.isDead = true;
                return;
            }
            List<GameObject> tree = new List<GameObject>();
            List<Component> parts = new List<Component>();
            if (go is not null)
            {
                AddTree(go, tree);
                foreach (GameObject g in tree)
                {
                    parts.AddRange(g.components);
                }
            }
            else
            {
                parts.Add(component);
            }
            foreach (Component c in parts)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb is not null && mb.isOn)
                {
                    mb.isOn = false;
                    Messages.Call(mb, "OnDisable");
                }
            }
            foreach (Component c in parts)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb is not null && mb.awoken && !mb.isDead)
                {
                    mb.StopAllCoroutines();
                    Messages.Call(mb, "OnDestroy");
                }
            }
            foreach (Component c in parts)
            {
                c.isDead = true;
            }
            foreach (GameObject g in tree)
            {
                g.isDead = true;
            }
            if (go is null)
            {
                component.owner.components.Remove(component);
            }
            else if (go.transform.parentTransform is not null)
            {
                go.transform.parentTransform.children.Remove(go.transform);
            }
            else
            {
                roots.Remove(go);
            }
        }

        private static void RunDestroys()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                List<KeyValuePair<Object, float>> due = pendingDestroys.FindAll(p => p.Value <= Time.time);
                if (due.Count == 0)
                {
                    return;
                }
                pendingDestroys.RemoveAll(p => p.Value <= Time.time);
                foreach (var p in due)
                {
                    DestroyNow(p.Key);
                }
            }
        }

        // ---- the frame ----

        /// <summary>One frame: time advances; Start for scripts not started yet; Update; coroutines;
        /// LateUpdate; the built-in components' EngineUpdate; WaitForEndOfFrame coroutines; then the
        /// destroys that are due.</summary>
        public static void Step(float dt = 1f / 30f)
        {
            Time.BeginFrame(dt);
            Input.BeginFrame();
            RunStarts();
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.isDead && mb.isOn && mb.started)
                {
                    Messages.Call(mb, "Update");
                }
            }
            RunCoroutines(false);
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.isDead && mb.isOn && mb.started)
                {
                    Messages.Call(mb, "LateUpdate");
                }
            }
            foreach (Component c in allComponents.ToArray())
            {
                if (!c.isDead && c.owner.activeInHierarchy && (!(c is Behaviour) || ((Behaviour)c).enabledFlag))
                {
                    try
                    {
                        c.EngineUpdate();
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
            InEndOfFrame = true;
            RunCoroutines(true);
            InEndOfFrame = false;
            RunDestroys();
            allComponents.RemoveAll(c => c.isDead);
            behaviours.RemoveAll(c => c.isDead);
        }

        private static void RunStarts()
        {
            for (int pass = 0; pass < 100; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour mb in behaviours.ToArray())
                {
                    if (!mb.isDead && mb.isOn && !mb.started)
                    {
                        mb.started = true;
                        any = true;
                        Messages.Call(mb, "Start");
                    }
                }
                if (!any)
                {
                    return;
                }
            }
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.coroutines.Count == 0)
                {
                    continue;
                }
                foreach (Coroutine co in mb.coroutines.ToArray())
                {
                    if (!mb.isDead && co.Ready(endOfFrame))
                    {
                        co.Resume();
                    }
                }
                mb.coroutines.RemoveAll(co => co.done);
            }
        }

        /// <summary>Frames at 30 a second for the given game time (stops early once quit).</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds * 30f);
            for (int i = 0; i < frames && !HasQuit; i++)
            {
                Step(1f / 30f);
            }
        }

        /// <summary>The key is down during the next frame (GetKeyDown and GetKey true), up the frame after.</summary>
        public static void PressKey(KeyCode key)
        {
            Input.Press(key);
        }

        /// <summary>OnApplicationQuit to every awake script, once; then HasQuit is true.</summary>
        public static void Quit()
        {
            if (HasQuit)
            {
                return;
            }
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.isDead && mb.awoken)
                {
                    Messages.Call(mb, "OnApplicationQuit");
                }
            }
            HasQuit = true;
        }

        /// <summary>For tests: every scene object is gone (without messages), time and input start
        /// again from zero. Prefab assets stay.</summary>
        public static void Reset()
        {
            foreach (GameObject root in roots.ToArray())
            {
                List<GameObject> tree = new List<GameObject>();
                AddTree(root, tree);
                foreach (GameObject g in tree)
                {
                    g.isDead = true;
                    foreach (Component c in g.components)
                    {
                        c.isDead = true;
                    }
                }
            }
            roots.Clear();
            allComponents.RemoveAll(c => c.isDead);
            behaviours.RemoveAll(c => c.isDead);
            pendingDestroys.Clear();
            Time.ResetTime();
            Input.ResetKeys();
            HasQuit = false;
            if (Resetting != null)
            {
                Resetting();
            }
        }
    }
}
