using Microsoft.Xna.Framework.Graphics;

namespace Evvivan.Graphics.Effects
{
    /// <summary>
    /// An effect drawn over the whole screen.
    /// </summary>
    public class FullScreenEffect : EffectWrapper
    {
        public FullScreenEffect(Effect effect)
            : base(effect)
        {
        }
    }
}
