using Evvivan.Graphics;
using Microsoft.Xna.Framework;

namespace TestBoids.Entities
{
    /// <summary>
    /// An entity that the scene lists apart, in its EnergyList.
    /// </summary>
    public abstract class EnergyEntity : Entity
    {
        public EnergyEntity(Vector2 position, Sprite sprite, float maxSpeed)
            : base(position, sprite, maxSpeed)
        {
        }
    }
}
