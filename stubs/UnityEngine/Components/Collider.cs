// Stand-in for UnityEngine's Collider and BoxCollider (engine not available here):
// they keep their shape values and the enabled/isTrigger flags; there is no physics.

namespace UnityEngine
{
    public class Collider : Component
    {
        bool m_Enabled = true;

        public bool isTrigger;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
    }
}
