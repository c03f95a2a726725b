using Evvivan.Graphics;
using Microsoft.Xna.Framework;
using TestBoids.Collisions;
using TestBoids.Scene;

namespace TestBoids.Entities
{
    /// <summary>
    /// Makes the game's boids and blocks, each with its collision, and adds them to the scene.
    /// </summary>
    public class EntityFactory
    {
        /// <summary>
        /// A boid's collision radius; a leader's is twice as large.
        /// </summary>
        public const float BOID_RADIUS = 5f;

        /// <summary>
        /// A boid's MaxSpeed before its first update.
        /// </summary>
        public const float BOID_MAX_SPEED = 6f;

        protected SceneManager m_sceneManager;
        protected Sprite m_birdSprite;

        public EntityFactory(SceneManager sceneManager, Sprite birdSprite)
        {
            this.m_sceneManager = sceneManager;
            this.m_birdSprite = birdSprite;
        }

        public Boid CreateBoid(Vector2 position)
        {
            Boid boid = new Boid(position, m_birdSprite, BOID_MAX_SPEED);
            boid.Collision = new CircleCollision(BOID_RADIUS, position);
            m_sceneManager.AddEntity(boid);
            return boid;
        }

        /// <summary>
        /// A block has no sprite: it is drawn as its collision circle.
        /// </summary>
        public BlockEntity CreateBlock(Vector2 position, float radius)
        {
            BlockEntity block = new BlockEntity(position, null, 0f);
            block.Collision = new CircleCollision(radius, position);
            m_sceneManager.AddEntity(block);
            return block;
        }
    }
}
