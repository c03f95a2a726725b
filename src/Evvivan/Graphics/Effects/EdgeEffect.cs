/*
 * Wraps an effect and exposes a write-only Texture property that sets the effect's Texture
 * parameter.
 */
using Microsoft.Xna.Framework.Graphics;

namespace Evvivan.Graphics.Effects
{
    public class EdgeEffect : FullScreenEffect
    {
        public Texture2D Texture { set { m_effect.Parameters["Texture"].SetValue(value); } }

        public EdgeEffect(Effect effect)
            : base(effect)
        {
        }
    }
}
