/*
 * Holds a surface's shading settings: a diffuse color and a diffuse texture, an optional normal
 * map with a scale, an optional emissive texture, and a specular intensity and power. Each texture
 * has a matching Use flag, so a texture can be assigned while its flag decides whether it counts.
 * The class only stores values; rendering code reads these properties.
 */
using Microsoft.Xna.Framework.Graphics;

namespace Evvivan.Graphics
{
    public class Material
    {
        protected bool m_useDiffuseTexture;
        protected Microsoft.Xna.Framework.Graphics.Color m_diffuseColor;
        protected Texture2D m_diffuse;
        protected bool m_useNormal;
        protected Texture2D m_normal;
        protected float m_normalScale;
        protected bool m_useEmissive;
        protected Texture2D m_Emissive;
        protected float m_specularIntensity;
        protected float m_specularPower;

        public bool UseDiffuseTexture
        {
            get { return this.m_useDiffuseTexture; }
            set { this.m_useDiffuseTexture = value; }
        }

        public Microsoft.Xna.Framework.Graphics.Color DiffuseColor
        {
            get { return this.m_diffuseColor; }
            set { m_diffuseColor = value; }
        }

        /// <summary>
        /// Diffuse texture, stored in m_diffuse and paired with UseDiffuseTexture.
        /// </summary>
        public Texture2D Texture
        {
            get { return m_diffuse; }
            set { m_diffuse = value; }
        }

        public bool UseNormal
        {
            get { return m_useNormal; }
            set { m_useNormal = value; }
        }

        public Texture2D Normal
        {
            get { return m_normal; }
            set { m_normal = value; }
        }

        public float NormalScale
        {
            get { return m_normalScale; }
            set { m_normalScale = value; }
        }

        public bool UseEmissive
        {
            get { return m_useEmissive; }
            set { m_useEmissive = value; }
        }

        public Texture2D Emissive
        {
            get { return m_Emissive; }
            set { m_Emissive = value; }
        }

        public float SpecularIntensity
        {
            get { return m_specularIntensity; }
            set { m_specularIntensity = value; }
        }

        public float SpecularPower 
        {
            get { return m_specularPower; }
            set { m_specularPower = value; }
        }


        /// <summary>
        /// Returns a new Material on every read, so changing the result never alters later
        /// defaults.
        /// </summary>
        public static Material Default
        {
            get { return new Material(); }
        }

        /// <summary>
        /// Defaults: a black diffuse color, all textures off and null, normal scale 1, specular
        /// intensity 1 and specular power 24.
        /// </summary>
        public Material()
        {
            UseDiffuseTexture = false;
            DiffuseColor = Color.Black;
            Texture = null;
            UseEmissive = false;
            Emissive = null;
            UseNormal = false;
            Normal = null;
            NormalScale = 1;
            SpecularIntensity = 1;
            SpecularPower = 24;
        }
    }
}
