using Microsoft.Xna.Framework;

namespace TestBoids.Collisions
{
    /// <summary>
    /// Collider given by a position and bounds.
    /// </summary>
    class PixelCollision : CollisionsManager
    {
        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="bounds">Dimensions du collider</param>
        /// <param name="position">Position du collider</param>
        public PixelCollision(Vector2 bounds, Vector2 position)
        {
            this.m_bounds = bounds;
            this.m_pos = position;
        }

        /// <summary>
        /// Two PixelCollision colliders touch when the boxes from their positions to position plus
        /// bounds overlap; other collider types decide the test themselves.
        /// </summary>
        public override bool isCollideWith(CollisionsManager collision)
        {
            /** COLLISION PIXEL PARFAITE */
            if (typeof(PixelCollision) == collision.GetType())
                return Position.X <= collision.Position.X + collision.Bounds.X && collision.Position.X <= Position.X + Bounds.X
                    && Position.Y <= collision.Position.Y + collision.Bounds.Y && collision.Position.Y <= Position.Y + Bounds.Y;
            
           return collision.isCollideWith(this);
        }
    }
}
