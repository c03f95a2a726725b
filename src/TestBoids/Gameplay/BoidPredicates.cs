using TestBoids.Entities;

namespace TestBoids.Gameplay
{
    /// <summary>
    /// Filters of a boid's neighbours, for List.FindAll.
    /// </summary>
    class BoidPredicates
    {
        private Boid m_boid;
        private float m_fov;

        public BoidPredicates(Boid b, float fov)
        {
            this.m_boid = b;
            this.m_fov = fov;
        }

        /// <summary>
        /// The boid itself is a leader when it leads.
        /// </summary>
        public bool IsLeader(Entity e)
        {
            return e is Boid && ((Boid)e).Leader;
        }

        public bool testFov(Entity e)
        {
            return m_boid.IsInFOV(m_boid, e, m_fov);
        }
    }
}
