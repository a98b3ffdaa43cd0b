// Stand-in for UnityEngine's Material and Shader (engine not available here): a material keeps the
// shader values set on it by name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();

        public Shader shader;

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader != null ? shader.name : "Default-Material";
        }

        public void SetFloat(string propertyName, float value) { m_Values[propertyName] = value; }
        public void SetVector(string propertyName, Vector4 value) { m_Values[propertyName] = value; }
    }
}
