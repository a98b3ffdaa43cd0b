// Stand-in for UnityEngine's Object (engine not available here): names, instance ids, fake null
// (a destroyed object equals null and is false as a bool), Instantiate, Destroy, DestroyImmediate.
using System;

namespace UnityEngine
{
    public class Object
    {
        private static int nextId;

        private int instanceId = ++nextId;
        private string objectName = "";
        internal bool isDead;
        public HideFlags hideFlags;

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName()
        {
            return objectName;
        }

        internal virtual void SetName(string value)
        {
            objectName = value ?? "";
        }

        public override string ToString()
        {
            return isDead ? "null" : name + " (" + GetType().FullName + ")";
        }

        public override int GetHashCode()
        {
            return instanceId;
        }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if ((object)o == null && other != null)
            {
                return false;
            }
            return Same(this, o);
        }

        private static bool Same(Object a, Object b)
        {
            bool aNull = (object)a == null || a.isDead;
            bool bNull = (object)b == null || b.isDead;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator ==(Object a, Object b)
        {
            return Same(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !Same(a, b);
        }

        public static implicit operator bool(Object o)
        {
            return (object)o != null && !o.isDead;
        }

        // ---- Instantiate ----

        public static Object Instantiate(Object original)
        {
            return Cloner.Clone(original, null, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Cloner.Clone(original, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Clone(original, null, null);
        }

        /// <summary>Copy of a plain (non-scene) object such as a Material or a Sprite.</summary>
        internal Object ShallowCopy()
        {
            Object copy = (Object)MemberwiseClone();
            copy.instanceId = ++nextId;
            copy.isDead = false;
            return copy;
        }

        // ---- Destroy ----

        /// <summary>Destroys the object at the end of the frame, or after t seconds of game time.</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj)
            {
                EngineHost.ScheduleDestroy(obj, t);
            }
        }

        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false)
        {
            if (obj)
            {
                EngineHost.DestroyNow(obj);
            }
        }

        /// <summary>There are no scene loads here, so every object already survives them.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }
    }
}
