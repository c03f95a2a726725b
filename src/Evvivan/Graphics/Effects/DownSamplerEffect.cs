/*
 * Wraps a full-screen effect and forwards any texture assigned to Texture straight to the effect's
 * "Texture" parameter.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Evvivan.Graphics.Effects
{
    public class DownSamplerEffect : FullScreenEffect
    {
        public Texture2D Texture
        {
            set { m_effect.Parameters["Texture"].SetValue(value); }
        }

        public DownSamplerEffect(Effect effect)
            : base(effect)
        {
        }
    }
}
