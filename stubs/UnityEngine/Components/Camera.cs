// Stand-in for UnityEngine's Camera and CameraClearFlags (engine not available here): nothing is
// drawn; the camera converts points between world, viewport and screen space from its transform's
// position and rotation (orthographic) over Screen.width x height.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1,
        Color = 2,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float depth;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public int cullingMask = -1;
        // Normalized viewport rectangle on the screen.
        public Rect rect = new Rect(0f, 0f, 1f, 1f);

        float m_Aspect = -1f;

        // First enabled camera on an active object tagged "MainCamera", or null.
        public static Camera main
        {
            get
            {
                foreach (Camera c in Live())
                    if (c.gameObject.tag == "MainCamera")
                        return c;
                return null;
            }
        }

        static List<Camera> Live()
        {
            return EngineHost.LiveBehaviours<Camera>();
        }

        public Rect pixelRect
        {
            get
            {
                float w = Screen.width, h = Screen.height;
                return new Rect(rect.x * w, rect.y * h, rect.width * w, rect.height * h);
            }
            set
            {
                float w = Screen.width, h = Screen.height;
                rect = new Rect(value.x / w, value.y / h, value.width / w, value.height / h);
            }
        }

        // Width over height of pixelRect, unless set.
        public float aspect
        {
            get
            {
                if (m_Aspect > 0f)
                    return m_Aspect;
                Rect p = pixelRect;
                return p.height > 0f ? p.width / p.height : 1f;
            }
            set { m_Aspect = value; }
        }

        // Half the view's height and width.
        void HalfExtents(out float halfW, out float halfH)
        {
            halfH = orthographicSize;
            halfW = halfH * aspect;
        }

        /// <summary>
        /// Points always map through an orthographic view whose half-height is orthographicSize and
        /// whose half-width is that times aspect; Unity's Camera projects in perspective unless
        /// orthographic is set, and this stub has no perspective path.
        /// </summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float hw, hh;
            HalfExtents(out hw, out hh);
            if (hw == 0f || hh == 0f)
                return new Vector3(0.5f, 0.5f, local.z);
            return new Vector3((local.x / hw + 1f) * 0.5f, (local.y / hh + 1f) * 0.5f, local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float hw, hh;
            HalfExtents(out hw, out hh);
            Vector3 local = new Vector3((position.x * 2f - 1f) * hw, (position.y * 2f - 1f) * hh, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect p = pixelRect;
            return new Vector3(p.x + position.x * p.width, p.y + position.y * p.height, position.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect p = pixelRect;
            return new Vector3(p.width != 0f ? (position.x - p.x) / p.width : 0f,
                p.height != 0f ? (position.y - p.y) / p.height : 0f, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return ViewportToScreenPoint(WorldToViewportPoint(position));
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(ScreenToViewportPoint(position));
        }
    }
}
