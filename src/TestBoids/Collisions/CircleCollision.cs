using Microsoft.Xna.Framework;

namespace TestBoids.Collisions
{
    /// <summary>
    /// A disc around its position.
    /// </summary>
    public class CircleCollision : CollisionsManager
    {
        protected float m_radius;
        public float Radius { get { return m_radius; } set { m_radius = value; } }

        public CircleCollision(float radius, Vector2 position)
        {
            this.m_radius = radius;
            this.m_pos = position;
        }

        /// <summary>
        /// Two discs meet when their centres are closer than the sum of their radii; any other
        /// collider is taken as the point at its position.
        /// </summary>
        public override bool isCollideWith(CollisionsManager collision)
        {
            float reach = Radius;
            if (collision is CircleCollision)
                reach += ((CircleCollision)collision).Radius;
            return Vector2.Distance(Position, collision.Position) < reach;
        }
    }
}
