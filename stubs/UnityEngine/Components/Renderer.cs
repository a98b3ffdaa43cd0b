// Stand-in for UnityEngine's Renderer, SpriteRenderer, MeshRenderer and ParticleSystemRenderer
// (engine not available here): nothing is drawn; they keep the values set on them.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        bool m_Enabled = true;
        Material[] m_Materials = new Material[0];
        // True once `material`/`materials` made this renderer's own copies (the engine's instancing).
        bool m_Instanced;

        public string sortingLayerName = "Default";
        public int sortingOrder;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public bool isVisible
        {
            get { return m_Enabled && gameObject.activeInHierarchy; }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set
            {
                m_Materials = value != null ? (Material[])value.Clone() : new Material[0];
                m_Instanced = false;
            }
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
                m_Instanced = false;
            }
        }

        // Like the engine: the first access copies the shared materials for this renderer alone.
        public Material material
        {
            get
            {
                Instance();
                return m_Materials[0];
            }
            set { sharedMaterial = value; }
        }

        public Material[] materials
        {
            get
            {
                Instance();
                return (Material[])m_Materials.Clone();
            }
            set { sharedMaterials = value; }
        }

        void Instance()
        {
            if (m_Materials.Length == 0)
                m_Materials = new Material[] { new Material((Shader)null) };
            if (m_Instanced)
                return;
            for (int i = 0; i < m_Materials.Length; i++)
            {
                if (m_Materials[i] == null)
                    continue;
                Material copy = new Material(m_Materials[i]);
                copy.name = m_Materials[i].name + " (Instance)";
                m_Materials[i] = copy;
            }
            m_Instanced = true;
        }

        protected internal override void EngineCopied(Component source)
        {
            m_Materials = (Material[])m_Materials.Clone();
            m_Instanced = false;
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
        public bool flipY;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class ParticleSystemRenderer : Renderer
    {
    }
}
