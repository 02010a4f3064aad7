/*
 * Caches one Material per shader name, building it on the first Get and returning the same
 * instance after that. Dispose destroys every cached material and empties the cache, so a later
 * Get builds new ones.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine.PostProcessing
{
    public sealed class MaterialFactory : IDisposable
    {
        Dictionary<string, Material> m_Materials;

        public MaterialFactory()
        {
            m_Materials = new Dictionary<string, Material>();
        }

        public Material Get(string shaderName)
        {
            Material material;

            if (!m_Materials.TryGetValue(shaderName, out material))
            {
				Shader shader = Shader.Find(shaderName);

				// An unknown shader throws and caches nothing, so each retry searches again.
				if (shader == null)
					throw new ArgumentException(string.Format("Shader not found ({0})", shaderName));

				material = new Material(shader)
				{
					name = string.Format("PostFX - {0}", shaderName.Substring(shaderName.LastIndexOf("/") + 1)),
					hideFlags = HideFlags.DontSave
				};

				m_Materials.Add(shaderName, material);
            }

            return material;
        }

        public void Dispose()
        {
            // Clean up the temporary objects used in post-processing

            foreach (var material in m_Materials)
                GraphicsUtils.Destroy(material.Value);

            m_Materials.Clear();
        }
    }
}
