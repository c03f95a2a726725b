/*
 * Scenery entity with a max speed of 0 whose Update does nothing and skips the base
 * implementation.
 */
using Evvivan.Graphics;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Evvivan;


namespace TestBoids.Entities
{
    public class BackgroundEntity : Entity
    {
        public BackgroundEntity(Vector2 position, Sprite sprite)
            : base(position, sprite, 0f)
        {
        }

        public override void Update(float dt)
        {
        }
    }
}
