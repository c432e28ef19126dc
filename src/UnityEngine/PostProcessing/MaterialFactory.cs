using System;
using System.Collections.Generic;

namespace UnityEngine.PostProcessing
{
    using Object = UnityEngine.Object;

    /// <summary>
    /// Material factory. Creates materials from shader names, keeps track of them and destroys
    /// them when disposed.
    /// </summary>
    public sealed class MaterialFactory : IDisposable
    {
        /// <summary>
        /// Keyed by the full shader name, so each shader gets at most one material per factory.
        /// </summary>
        private Dictionary<string, Material> m_Materials;

        /// <summary>
        /// Creates a new instance of <see cref="MaterialFactory"/>
        /// </summary>
        public MaterialFactory()
        {
            m_Materials = new Dictionary<string, Material>();
        }

        /// <summary>
        /// Gets a new <see cref="Material"/> that uses the given shader. If the material already
        /// exists it'll return the current instance instead of creating a new one.
        /// </summary>
        /// <param name="shaderName">Target shader to create the material from</param>
        /// <returns>A new (or existing) <see cref="Material"/></returns>
        public Material Get(string shaderName)
        {
            Material material;

            // Shader.Find and material creation run only on the first request for a name. Later
            // calls return the cached instance.
            if (!m_Materials.TryGetValue(shaderName, out material))
            {
                // Make sure the shader exists
                var shader = Shader.Find(shaderName);
                // An unknown name throws and caches nothing. The material is named from the text
                // after the last slash: "Hidden/Post FX/Bloom" gives "PostFX - Bloom". A name with
                // no slash is used whole. DontSave keeps it out of the scene, so Dispose must
                // destroy it.
                if (shader == null)
                    throw new ArgumentException(string.Format("Shader not found ({0})", shaderName));

                // Create a new material and make sure it doesn't get saved
                material = new Material(shader)
                {
                    name = string.Format(
                        "PostFX - {0}",
                        shaderName.Substring(shaderName.LastIndexOf("/") + 1)
                        ),
                    hideFlags = HideFlags.DontSave
                };

                // Keep track of the material
                m_Materials.Add(shaderName, material);
            }

            return material;
        }

        /// <summary>
        /// Destroys all materials created by this factory.
        /// </summary>
        public void Dispose()
        {
            foreach (var material in m_Materials.Values)
                GraphicsUtils.Destroy(material);

            // Clearing after destroying makes a later Get build fresh materials rather than return
            // destroyed ones.
            m_Materials.Clear();
        }
    }
}
