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
        /// Two PixelCollision colliders touch only when position plus bounds are exactly equal;
        /// other collider types decide the test themselves.
        /// </summary>
        public override bool isCollideWith(CollisionsManager collision)
        {
            /** COLLISION PIXEL PARFAITE */
            if (typeof(PixelCollision) == collision.GetType())
                return Position + Bounds == collision.Position + collision.Bounds;
            
           return collision.isCollideWith(this);
        }
    }
}
