using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Evvivan.Graphics.Effects
{
    /// <summary>
    /// Draws the part of a texture given by UVScale and UVOffset, faded by Alpha. Write-only.
    /// </summary>
    public class SpriteEffect : EffectWrapper
    {
        public SpriteEffect(Effect effect)
            : base(effect)
        {
        }

        public Texture2D Texture { set { m_effect.Parameters["Texture"].SetValue(value); } }
        public Vector2 UVScale { set { m_effect.Parameters["UVScale"].SetValue(value); } }
        public Vector2 UVOffset { set { m_effect.Parameters["UVOffset"].SetValue(value); } }
        public float Alpha { set { m_effect.Parameters["Alpha"].SetValue(value); } }
    }
}
