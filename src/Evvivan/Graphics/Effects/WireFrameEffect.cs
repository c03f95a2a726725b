/*
 * Wraps an effect whose WireColor parameter is set, as an RGBA Vector4, through a write-only
 * WireColor property.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Evvivan.Graphics.Effects
{
    public class WireFrameEffect : EffectWrapper
    {
        public WireFrameEffect(Effect effect)
            : base(effect)
        {
        }

        public Color WireColor { set { m_effect.Parameters["WireColor"].SetValue(value.ToVector4()); } }
    }
}
