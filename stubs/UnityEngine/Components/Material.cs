// Stand-in for UnityEngine's Material and Shader (engine not available here): a material keeps the
// shader values set on it by name; Shader.Find gives a named shader.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_Found = new Dictionary<string, Shader>();

        // Any name is found: there are no real shaders to miss.
        public static Shader Find(string name)
        {
            if (name == null)
                return null;
            Shader s;
            if (!s_Found.TryGetValue(name, out s) || s == null)
            {
                s = new Shader();
                s.name = name;
                s_Found[name] = s;
            }
            return s;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();

        public Shader shader;
        public int renderQueue = -1;

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader != null ? shader.name : "Default-Material";
        }

        public Material(Material source)
        {
            shader = source.shader;
            renderQueue = source.renderQueue;
            name = source.name;
            foreach (KeyValuePair<string, object> kv in source.m_Values)
                m_Values[kv.Key] = kv.Value;
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public bool HasProperty(string propertyName)
        {
            return m_Values.ContainsKey(propertyName);
        }

        T Get<T>(string propertyName, T fallback)
        {
            object v;
            if (propertyName != null && m_Values.TryGetValue(propertyName, out v) && v is T)
                return (T)v;
            return fallback;
        }

        public void SetFloat(string propertyName, float value) { m_Values[propertyName] = value; }
        public float GetFloat(string propertyName) { return Get(propertyName, 0f); }
        public void SetInt(string propertyName, int value) { m_Values[propertyName] = (float)value; }
        public int GetInt(string propertyName) { return (int)Get(propertyName, 0f); }
        public void SetVector(string propertyName, Vector4 value) { m_Values[propertyName] = value; }
        public Vector4 GetVector(string propertyName) { return Get(propertyName, Vector4.zero); }
        public void SetColor(string propertyName, Color value) { m_Values[propertyName] = (Vector4)value; }
        public Color GetColor(string propertyName) { return Get(propertyName, (Vector4)Color.white); }
        public void SetTexture(string propertyName, Texture value) { m_Values[propertyName] = value; }
        public Texture GetTexture(string propertyName) { return Get<Texture>(propertyName, null); }
    }
}
