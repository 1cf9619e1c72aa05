/*
 * Caches one Material per shader name, creating it on first request and destroying all cached
 * materials on Dispose. After Dispose the cache is empty, and Get builds fresh materials.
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
                var shader = Shader.Find(shaderName);

                // An unknown shader name throws, and nothing is cached.
                if (shader == null)
                    throw new ArgumentException(string.Format("Shader not found ({0})", shaderName));

                var newMaterial = new Material(shader);
                // The name keeps the text after the last slash, so "Hidden/Post FX/Bloom" becomes
                // "PostFX - Bloom". Without a slash, LastIndexOf gives -1 and the whole name is
                // kept.
                newMaterial.name = string.Format("PostFX - {0}", shaderName.Substring(shaderName.LastIndexOf("/") + 1));
                newMaterial.hideFlags = HideFlags.DontSave;

                material = newMaterial;
                m_Materials.Add(shaderName, material);
            }

            return material;
        }

        public void Dispose()
        {
            var enumerator = m_Materials.GetEnumerator();
            while (enumerator.MoveNext())
            {
                var material = enumerator.Current.Value;
                GraphicsUtils.Destroy(material);
            }

            m_Materials.Clear();
        }
    }
}
