// Stand-in for UnityEngine's Renderer, SpriteRenderer, MeshRenderer and ParticleSystemRenderer
// (engine not available here): nothing is drawn; they keep the values set on them.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        bool m_Enabled = true;
        Material[] m_Materials = new Material[0];

        public string sortingLayerName = "Default";
        public int sortingOrder;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        // Stand-in: a renderer that was given no material gets a blank one on first use, so code that
        // sets shader values on it runs (the views carry no materials).
        public Material sharedMaterial
        {
            get
            {
                if (m_Materials.Length == 0)
                    m_Materials = new Material[] { new Material((Shader)null) };
                return m_Materials[0];
            }
            set
            {
                if (m_Materials.Length == 0)
                    m_Materials = new Material[1];
                m_Materials[0] = value;
            }
        }

        protected internal override void EngineCopied(Component source)
        {
            m_Materials = (Material[])m_Materials.Clone();
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class ParticleSystemRenderer : Renderer
    {
    }
}
