// Stand-in for UnityEngine's GameObject (engine not available here): a named node with a Transform,
// an ordered component list, active flags, tag and layer, and the GetComponent/SendMessage family.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A scene node whose Transform is always first in its component list: it registers with
    /// EngineHost when built, AddComponent first adds any missing RequireComponent types, SetActive
    /// re-runs the life cycle over its subtree, and the component searches skip destroyed
    /// components, walking children depth-first and leaving out inactive branches unless asked.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        /// <summary>Root of a prefab asset (see EngineHost.CreatePrefab): its tree is not in the scene.</summary>
        internal bool isAssetRoot;
        private readonly Transform transformComponent;

        public int layer;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAssetRoot = asset;
            transformComponent = new Transform();
            transformComponent.owner = this;
            this.components.Add(transformComponent);
            EngineHost.Register(this, transformComponent);
        }

        public Transform transform
        {
            get { return transformComponent; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return activeSelfFlag; }
        }

        /// <summary>Active itself, all its parents active, and in the scene (not a prefab asset).</summary>
        public bool activeInHierarchy
        {
            get { return ActiveChain && !transformComponent.root.gameObject.isAssetRoot; }
        }

        /// <summary>Active itself and all parents, whether in the scene or in a prefab asset.</summary>
        internal bool ActiveChain
        {
            get
            {
                for (Transform t = transformComponent; t is not null; t = t.parentTransform)
                {
                    if (!t.owner.activeSelfFlag)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (isDead || activeSelfFlag == value)
            {
                return;
            }
            activeSelfFlag = value;
            EngineHost.RefreshTree(this);
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform))
            {
                return transformComponent;
            }
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type needed in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (needed != null && GetComponent(needed) == null)
                    {
                        AddComponent(needed);
                    }
                }
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.owner = this;
            components.Add(c);
            EngineHost.Register(null, c);
            EngineHost.Refresh(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T && !c.isDead)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.isDead)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            Collect<T>(this, typeof(T), true, true, list.Add);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            Collect<T>(this, typeof(T), includeInactive, false, list.Add);
            return list.ToArray();
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            List<object> list = new List<object>();
            Collect<object>(this, type, includeInactive, false, list.Add);
            Component[] result = (Component[])Array.CreateInstance(type, list.Count);
            for (int i = 0; i < list.Count; i++)
            {
                result[i] = (Component)list[i];
            }
            return result;
        }

        /// <summary>
        /// This walk does not check whether the object or its parents are active, unlike Unity,
        /// whose GetComponentInParent by default finds components only on active objects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transformComponent; t is not null; t = t.parentTransform)
            {
                T found = t.owner.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        /// <summary>Depth-first over this object and (unless selfOnly) its children; inactive ones
        /// (activeSelf of it or a parent false) only when includeInactive.</summary>
        private static void Collect<T>(GameObject go, Type type, bool includeInactive, bool selfOnly, Action<T> add)
        {
            if (go.isDead || (!includeInactive && !go.ActiveChain))
            {
                return;
            }
            foreach (Component c in go.components)
            {
                if (!c.isDead && type.IsInstanceOfType(c))
                {
                    add((T)(object)c);
                }
            }
            if (!selfOnly)
            {
                foreach (Transform child in go.transformComponent.children.ToArray())
                {
                    Collect(child.owner, type, includeInactive, false, add);
                }
            }
        }

        // ---- messages ----

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!Messages.SendToObject(this, methodName, value, false) && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!Messages.SendToObject(this, methodName, parameter, true) && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
            }
        }

        // ---- lookup ----

        /// <summary>An active object by name, or by path from a root ("A/B" or "/A/B").</summary>
        public static GameObject Find(string name)
        {
            if (name == null)
            {
                return null;
            }
            if (name.Contains("/"))
            {
                string path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                string rootName = slash < 0 ? path : path.Substring(0, slash);
                foreach (GameObject root in EngineHost.AllRoots)
                {
                    if (root.name != rootName)
                    {
                        continue;
                    }
                    Transform found = slash < 0 ? root.transform : root.transform.Find(path.Substring(slash + 1));
                    if (found != null && found.gameObject.activeInHierarchy)
                    {
                        return found.gameObject;
                    }
                }
                return null;
            }
            foreach (GameObject go in EngineHost.AllObjects)
            {
                if (go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }
    }
}
