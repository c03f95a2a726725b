using Microsoft.Xna.Framework;

namespace TestBoids.Collisions
{
    /// <summary>
    /// A collider at a position, with bounds; each kind decides how it meets the others.
    /// </summary>
    public abstract class CollisionsManager
    {
        protected Vector2 m_bounds;
        public Vector2 Bounds { get { return m_bounds; } set { m_bounds = value; } }

        protected Vector2 m_pos;
        public Vector2 Position { get { return m_pos; } set { m_pos = value; } }

        public abstract bool isCollideWith(CollisionsManager collision);

        /// <summary>
        /// Moves the collider with its entity.
        /// </summary>
        public void UpdatePosition(Vector2 position)
        {
            this.m_pos = position;
        }
    }
}
