// Stand-in for UnityEngine's Component and Behaviour (engine not available here): a part of a
// GameObject, with shortcuts to it, and the hooks that the built-in stand-in components use.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner is null ? null : owner.transform; }
        }

        internal override string GetName()
        {
            return owner is null ? base.GetName() : owner.name;
        }

        internal override void SetName(string value)
        {
            if (owner is null)
            {
                base.SetName(value);
            }
            else
            {
                owner.name = value;
            }
        }

        /// <summary>Called by EngineHost once per frame, after every LateUpdate, while the object is
        /// active in the hierarchy and (for a Behaviour) enabled. Built-in stand-ins advance their time here.</summary>
        protected internal virtual void EngineUpdate()
        {
        }

        /// <summary>Called on each copy made by Instantiate, after its fields were copied from source
        /// (references into the copied tree already point at the copies). Deep-clone private collections here.</summary>
        protected internal virtual void EngineCopied(Component source)
        {
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return owner.GetComponent(type);
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return owner.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return owner.GetComponentsInChildren<T>(includeInactive);
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            return owner.GetComponentsInChildren(type, includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return owner.GetComponentInParent<T>();
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;

        /// <summary>Setting it sends OnEnable/OnDisable to a MonoBehaviour whose object is active.</summary>
        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag != value)
                {
                    enabledFlag = value;
                    EngineHost.Refresh(this);
                }
            }
        }
    }
}
