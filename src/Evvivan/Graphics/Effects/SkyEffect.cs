using Microsoft.Xna.Framework.Graphics;

namespace Evvivan.Graphics.Effects
{
    /// <summary>
    /// A vertical gradient from TopColor to BottomColor. Write-only; sent as RGBA in 0..1.
    /// </summary>
    public class SkyEffect : EffectWrapper
    {
        public SkyEffect(Effect effect)
            : base(effect)
        {
        }

        public Color TopColor { set { m_effect.Parameters["TopColor"].SetValue(value.ToVector4()); } }
        public Color BottomColor { set { m_effect.Parameters["BottomColor"].SetValue(value.ToVector4()); } }
    }
}
