/*
 * Obstacle entity whose Update only moves its collision shape, if it has one, to the current
 * position, without calling the base Update.
 */
using Evvivan.Graphics;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Evvivan;


namespace TestBoids.Entities
{
    public class BlockEntity : Entity
    {
        public BlockEntity(Vector2 position, Sprite sprite, float maxSpeed)
            : base(position, sprite, maxSpeed)
        {
        }

        public override void Update(float dt)
        {
            if (Collision != null) Collision.UpdatePosition(Position);
        }
    }
}
