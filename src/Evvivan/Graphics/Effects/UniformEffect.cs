/*
 * Wraps an effect whose Color parameter is set, as an RGBA Vector4, through a write-only Color
 * property.
 */
using Microsoft.Xna.Framework.Graphics;

namespace Evvivan.Graphics.Effects
{
    public class UniformEffect : EffectWrapper
    {
        public UniformEffect(Effect effect)
            : base(effect)
        {
        }

        public Color Color
        {
            set { m_effect.Parameters["Color"].SetValue(value.ToVector4()); }
        }
    }
}
