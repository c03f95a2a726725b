using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Evvivan.Graphics.Effects
{
    /// <summary>
    /// Sets an effect's parameters by name; the effect must declare World, View and Projection
    /// for the transforms to be set.
    /// </summary>
    public class EffectWrapper
    {
        protected Effect m_effect;
        public Effect Effect { get { return m_effect; } }

        public EffectWrapper(Effect effect)
        {
            this.m_effect = effect;
        }

        public Matrix World { set { m_effect.Parameters["World"].SetValue(value); } }
        public Matrix View { set { m_effect.Parameters["View"].SetValue(value); } }
        public Matrix Projection { set { m_effect.Parameters["Projection"].SetValue(value); } }
    }
}
