// Stand-in for UnityEngine's Transform (engine not available here): the hierarchy (parent, ordered
// children, root, Find) and local position/rotation/scale composed through the parents.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        /// <summary>
        /// These are public fields here, while Unity's localPosition, localRotation and localScale
        /// are properties. So a member write such as transform.localPosition.x = 1 compiles in this
        /// stub and changes the transform in place. Unity rejects that write, and there a changed
        /// copy has to be assigned back.
        /// </summary>
        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        internal Transform()
        {
        }

        // ---- world space ----

        public Vector3 position
        {
            get { return parentTransform is null ? localPosition : parentTransform.TransformPoint(localPosition); }
            set { localPosition = parentTransform is null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform is null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        /// <summary>The product of the scales up the chain (rotations ignored, as for axis-aligned parents).</summary>
        public Vector3 lossyScale
        {
            get { return parentTransform is null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
        }

        /// <summary>
        /// Read-only in this stub. Unity's forward can also be assigned, which turns the object to
        /// face the given direction.
        /// </summary>
        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        /// <summary>Setting it turns the object so that its up axis points along the value.</summary>
        public Vector3 up
        {
            get { return rotation * Vector3.up; }
            set { rotation = FromToRotation(Vector3.up, value); }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = localPosition + localRotation * Vector3.Scale(localScale, point);
            return parentTransform is null ? p : parentTransform.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = parentTransform is null ? point : parentTransform.InverseTransformPoint(point);
            return Divide(Quaternion.Inverse(localRotation) * (p - localPosition), localScale);
        }

        private static Vector3 Divide(Vector3 v, Vector3 s)
        {
            return new Vector3(s.x == 0f ? 0f : v.x / s.x, s.y == 0f ? 0f : v.y / s.y, s.z == 0f ? 0f : v.z / s.z);
        }

        private static Quaternion FromToRotation(Vector3 from, Vector3 to)
        {
            from = from.normalized;
            to = to.normalized;
            float dot = Vector3.Dot(from, to);
            if (dot < -0.999999f)
            {
                Vector3 axis = Vector3.Cross(Vector3.right, from);
                if (axis.sqrMagnitude < 1e-6f)
                {
                    axis = Vector3.Cross(Vector3.up, from);
                }
                axis = axis.normalized;
                return new Quaternion(axis.x, axis.y, axis.z, 0f);
            }
            Vector3 c = Vector3.Cross(from, to);
            float w = 1f + dot;
            float n = (float)Math.Sqrt(c.x * c.x + c.y * c.y + c.z * c.z + w * w);
            return new Quaternion(c.x / n, c.y / n, c.z / n, w / n);
        }

        // ---- hierarchy ----

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        /// <summary>Moves this object under newParent (null: to the scene root), keeping its world
        /// position, rotation and scale when worldPositionStays.</summary>
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (ReferenceEquals(newParent, parentTransform) || isDead)
            {
                return;
            }
            for (Transform t = newParent; t is not null; t = t.parentTransform)
            {
                if (ReferenceEquals(t, this))
                {
                    Debug.LogError("Cannot make '" + name + "' a child of itself or of its own child.");
                    return;
                }
            }
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            if (parentTransform is not null)
            {
                parentTransform.children.Remove(this);
            }
            else
            {
                EngineHost.RemoveRoot(owner);
            }
            parentTransform = newParent;
            if (newParent is not null)
            {
                newParent.children.Add(this);
            }
            else
            {
                EngineHost.AddRoot(owner);
            }
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                localScale = newParent is null ? worldScale : Divide(worldScale, newParent.lossyScale);
            }
            EngineHost.RefreshTree(owner);
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.parentTransform is not null)
                {
                    t = t.parentTransform;
                }
                return t;
            }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= children.Count)
            {
                throw new UnityException("Transform child out of bounds");
            }
            return children[index];
        }

        /// <summary>A descendant by name or by path ("A/B"), active or not.</summary>
        public Transform Find(string name)
        {
            Transform current = this;
            foreach (string part in name.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.children)
                {
                    if (child.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }

        public IEnumerator GetEnumerator()
        {
            // Enumerates a copy of the child list taken when the loop starts, so children added,
            // removed or moved during a foreach don't change what it visits. Unity's enumerator
            // reads the live children by index.
            return children.ToArray().GetEnumerator();
        }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message)
        {
        }
    }
}
