/*
 * Holds the settings shared by lights: an intensity that defaults to 1 and a color that defaults
 * to white. It has no behavior of its own; PointLight extends it with a position and a range.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Evvivan.Graphics
{
    public class Light
    {
        protected float m_lightIntensity = 1.0f;
        public float LightIntensity 
        { 
            get { return m_lightIntensity; } 
            set { m_lightIntensity = value; } 
        }

        protected Color m_lightColor = Color.White;
        public Color LightColor
        {
            get { return m_lightColor; }
            set { m_lightColor = value; } 
        }

        public Light()
        {
        }
    }
}
