/*
 * A flocking agent that steers toward a goal: it moves right at MaxSpeed while the goal lies ahead
 * and accelerates vertically toward it. Each frame, Update rebuilds MaxSpeed from leadership,
 * neighbour count, the leader's position, a passive timer and, for leaders, a screen anchor.
 * UpdateSpeed then applies the result. Becoming leader doubles the circular collision radius, and
 * nearby leaders demote each other.
 */
using System;
using System.Linq;
using Evvivan.Graphics;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Evvivan;
using System.Collections.Generic;
using TestBoids.Collisions;


namespace TestBoids.Entities
{
    public class Boid : Entity
    {
        protected bool m_isAlive = true;
        /// <summary>
        /// Only assignments made while alive take effect, so a dead boid stays dead; each accepted
        /// assignment sets speed to (0, 4.5) and drops leadership.
        /// </summary>
        public bool isAlive { get { return m_isAlive; }
                            set {
                                if (m_isAlive)
                                {
                                    m_isAlive = value;
                                    Speed = new Vector2(0, 4.5f);
                                    if (Leader) Leader = false;
                                }
                            }
        }

        private bool m_isLeader;

        public bool Leader { get { return m_isLeader; } 
                             set { 
                                // The change check keeps repeated sets from compounding the
                                // radius; Collision must be a CircleCollision here.
                                if(value != m_isLeader)
                                {
                                    m_isLeader = value;
                                    if(value)
                                        ((CircleCollision)Collision).Radius = ((CircleCollision)Collision).Radius * 2;
                                    else
                                        ((CircleCollision)Collision).Radius = ((CircleCollision)Collision).Radius / 2;
                                }
                            }
                           }
        public int Level = 1;

        protected float m_mass = 1;
        protected float m_acceleration = 6;
        public Boid m_leader;
        protected Vector2 m_goal;

        protected float m_passiveTimerMax = 3f;
        protected float m_passiveTimer = 0f;
        public bool m_isPassive = true;

        public List<Entity> m_near = new List<Entity>();

        public Boid(Vector2 position, Sprite sprite, float maxSpeed)
            : base(position, sprite, maxSpeed)
        {
            MovementType = EntityMovementType.MT_Dynamic;
        }

        public void SetGoal(Vector2 absoluteGoal)
        {
            m_goal = absoluteGoal;
        }

        public void UpdateSpeed(float dt)
        {
            Vector2 direction = m_goal - m_position;
            if (direction.Length() > 0)
            {
                direction.Normalize();
            }

            m_speed.Y += direction.Y * m_acceleration / m_mass * dt;

		
            // Damping comes after the vertical push, then X is overwritten with m_maxSpeed
            // whenever the goal is to the right, so horizontal speed is not damped in that case.
            m_speed *= 0.9f;

            if (direction.X > 0)
            {
                m_speed.X = m_maxSpeed;
            }

        }

        /// <summary>
        /// Checks a cone centred on the +X axis, not on the boid's heading; with angle pi/2, an
        /// offset of (1, 1) has bearing pi/4, which is not strictly less, so it counts as outside.
        /// </summary>
        public bool IsInFOV(Boid s, Entity other, float angle)
        {
            Vector2 toOther = other.Position - s.Position;
            float bearing = (float)Math.Atan2(toOther.Y, toOther.X);
            if (Math.Abs(bearing) < angle / 2f)
            {
                return true;
            }
            return false;
        }

        private void UpdatePassivestate(float dt)
        {
            if (Leader || m_leader != null)
            {
                m_isPassive = false;
                m_passiveTimer = m_passiveTimerMax;
            }
            else if (m_passiveTimer > 0)
            {
                m_passiveTimer -= dt;
            }
            else
            {
                m_passiveTimer = 0;
            }
        }

        private void DesactivateNearLeaders()
        {
            // Any other leader within 10 units is demoted, so of two close leaders the one updated
            // first keeps leadership.
            if (Leader)
            {
                float RADIUS = 10f;

                var colliders = m_sceneManager.FindInRadius(this.Position, RADIUS);
                foreach (var c in colliders)
                {
                    if (c != this && c is Boid && ((Boid)c).Leader)
                    {
                        ((Boid)c).Leader = false;
                    }
                }
            }
        }

        private void UpdateMaxSpeed()
        {
        	// Starts at 8; one or two neighbours keep 8, none or being leader gives 6, and more
        	// than two gives 6.4 with a leader or 5.8 without.
        	MaxSpeed = 8;
            if (Leader)
            {
                MaxSpeed = 6;
            }
            else if (m_near.Count == 0)
            {
                MaxSpeed = 6;
            }
            else if (m_near.Count > 2)
            {
                if (m_leader != null)
                {
                    MaxSpeed = 6.4f;
                }
                else
                {
                    MaxSpeed = 5.8f;
                }
            }


            if (m_leader != null && !Leader)
            {
                // A leader behind on X multiplies the value by 0.4, a leader not among the
                // neighbours multiplies it by 0.8, and the two stack.
                if (m_leader.Position.X < Position.X)
                {
                    MaxSpeed *= 0.4f;
                }

                if (!m_near.Contains(m_leader))
                {
                    MaxSpeed *= 0.8f;
                }
            }

            // Blends toward 2 as the timer drains: with t = timer / 3, result = (1 - t) * 2 + t *
            // MaxSpeed, so timer 1.5 with 8 gives 5.
            MaxSpeed = (m_passiveTimerMax - m_passiveTimer) / m_passiveTimerMax * 2 + m_passiveTimer / m_passiveTimerMax * MaxSpeed;
        }

        private void SyncWithCam(float desiredX)
        {
                // Only the X of the screen point matters; a leader behind it is sped up 1.4 times,
                // and one past it is slowed to 0.6 times.
                var worldPos = Scene.ScreenToWorld(new Vector2(desiredX, 0));

                if (Leader)
                {
                    if (Position.X < worldPos.X)
                    {
                        MaxSpeed = MaxSpeed * 1.4f;
                    }
                    else if (Position.X > worldPos.X)
                    {
                        MaxSpeed = MaxSpeed * 0.6f;
                    }
                }
        }

        public override void Update(float dt)
        {
            // Runs before the alive check so a dead boid's collision shape still follows it.
            if (Collision != null) Collision.UpdatePosition(Position);
            if (!isAlive) return;
	
        	DesactivateNearLeaders();
	
        	UpdatePassivestate(dt);
        	UpdateMaxSpeed();
        
        	// Must follow UpdateMaxSpeed, which rebuilds MaxSpeed from scratch and would discard
        	// the camera scaling.
        	SyncWithCam(250);

        	UpdateSpeed(dt);
        }
    }
}
