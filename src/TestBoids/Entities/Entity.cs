using Evvivan.Graphics;
using Microsoft.Xna.Framework;
using TestBoids.Collisions;
using TestBoids.Scene;

namespace TestBoids.Entities
{
    /// <summary>
    /// Whether the scene moves an entity by its speed at each update.
    /// </summary>
    public enum EntityMovementType
    {
        MT_Static,
        MT_Dynamic
    }

    /// <summary>
    /// Something in the scene, at a position, drawn with a sprite. Its position changes through
    /// the scene, which keeps the grid in step.
    /// </summary>
    public abstract class Entity
    {
        protected Vector2 m_position;
        public Vector2 Position { get { return m_position; } set { m_position = value; } }

        protected Vector2 m_speed;
        public Vector2 Speed { get { return m_speed; } set { m_speed = value; } }

        protected float m_maxSpeed;
        public float MaxSpeed { get { return m_maxSpeed; } set { m_maxSpeed = value; } }

        protected Sprite m_sprite;
        public Sprite Sprite { get { return m_sprite; } set { m_sprite = value; } }

        protected CollisionsManager m_collision;
        public CollisionsManager Collision { get { return m_collision; } set { m_collision = value; } }

        protected SceneManager m_sceneManager;
        public SceneManager Scene { get { return m_sceneManager; } set { m_sceneManager = value; } }

        protected EntityMovementType m_movementType = EntityMovementType.MT_Static;
        public EntityMovementType MovementType { get { return m_movementType; } set { m_movementType = value; } }

        public Entity(Vector2 position, Sprite sprite, float maxSpeed)
        {
            this.m_position = position;
            this.m_sprite = sprite;
            this.m_maxSpeed = maxSpeed;
        }

        public bool isDynamic()
        {
            return m_movementType == EntityMovementType.MT_Dynamic;
        }

        /// <summary>
        /// False unless both have a collision.
        /// </summary>
        public bool isCollideWith(Entity other)
        {
            return Collision != null && other.Collision != null && Collision.isCollideWith(other.Collision);
        }

        public abstract void Update(float dt);
    }
}
