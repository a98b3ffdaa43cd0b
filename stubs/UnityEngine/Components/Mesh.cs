// Stand-in for UnityEngine's Mesh and MeshFilter (engine not available here): a mesh keeps its vertex
// arrays; a filter without a mesh gives a unit quad (4 vertices, 4 UVs), since the views carry none.
using System;

namespace UnityEngine
{
    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public Vector3[] normals = new Vector3[0];
        public Color[] colors = new Color[0];
        public int[] triangles = new int[0];

        internal Mesh Copy()
        {
            Mesh m = new Mesh();
            m.name = name;
            m.vertices = (Vector3[])vertices.Clone();
            m.uv = (Vector2[])uv.Clone();
            m.normals = (Vector3[])normals.Clone();
            m.colors = (Color[])colors.Clone();
            m.triangles = (int[])triangles.Clone();
            return m;
        }

        // Stand-in-only: the engine's built-in Quad (1x1, facing -z).
        internal static Mesh Quad()
        {
            Mesh m = new Mesh();
            m.name = "Quad";
            m.vertices = new Vector3[]
            {
                new Vector3(-0.5f, -0.5f, 0f), new Vector3(0.5f, 0.5f, 0f),
                new Vector3(0.5f, -0.5f, 0f), new Vector3(-0.5f, 0.5f, 0f)
            };
            m.uv = new Vector2[] { new Vector2(0f, 0f), new Vector2(1f, 1f), new Vector2(1f, 0f), new Vector2(0f, 1f) };
            m.normals = new Vector3[] { Vector3.back, Vector3.back, Vector3.back, Vector3.back };
            m.triangles = new int[] { 0, 1, 2, 1, 0, 3 };
            return m;
        }
    }

    public class MeshFilter : Component
    {
        Mesh m_Mesh;
        // True once `mesh` made this filter's own copy (the engine's instancing).
        bool m_Instanced;

        public Mesh sharedMesh
        {
            get { return m_Mesh; }
            set
            {
                m_Mesh = value;
                m_Instanced = false;
            }
        }

        public Mesh mesh
        {
            get
            {
                if (!m_Instanced)
                {
                    Mesh copy = m_Mesh != null ? m_Mesh.Copy() : Mesh.Quad();
                    copy.name = copy.name + " Instance";
                    m_Mesh = copy;
                    m_Instanced = true;
                }
                return m_Mesh;
            }
            set { sharedMesh = value; }
        }

        protected internal override void EngineCopied(Component source)
        {
            m_Instanced = false;
        }
    }
}
