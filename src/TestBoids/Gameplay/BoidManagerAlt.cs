/*
 * Computes a steering vector for one boid per call by mixing weighted behaviours: forward drift,
 * cohesion, following the nearest leader, separation, and avoidance of block entities.
 * GetFinalSpeed gathers neighbours from the scene manager's radius queries and filters them by
 * field of view and type. It then stores the visible neighbours and the chosen leader on the boid
 * and sums the behaviour vectors. SceneManager must be set before the first call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TestBoids.Scene;
using TestBoids.Entities;
using TestBoids.Gameplay;
using Microsoft.Xna.Framework;

namespace TestBoids.Gameplay
{
    class BoidManagerAlt
    {
        SceneManager m_sceneManager;
        public SceneManager SceneManager { get { return m_sceneManager; } set { m_sceneManager = value; } }

        /// <summary>
        /// The view radius bounds the neighbour and leader queries. The separation radius bounds
        /// the crowding query and also scales the strength of Separation and Avoid.
        /// </summary>
        public float m_boidViewRadius = 120f;
        public float m_boidSeparationRadius = 80f;
        /// <summary>
        /// π/3, so the cone spans 30° on either side.
        /// </summary>
        public float m_fov = (float)Math.PI/ 3;

        public bool IsInFOV(Boid s, Entity other, float angle)
        {
            Vector2 toOther = other.Position - s.Position;
            float bearing = (float)Math.Atan2(toOther.Y, toOther.X);
            // The bearing is measured from the world +X axis, not from the boid's motion. With
            // π/3, an offset of (10, 5) has a bearing of about 0.46 rad, under π/6 ≈ 0.52, so it
            // counts; an offset of (0, 10) does not.
            if (Math.Abs(bearing) < angle / 2)
            {
                return true;
            }
            return false;
        }

        public bool IsCollider(Entity e)
        {
            // Only BlockEntity instances count as obstacles for Avoid.
            return e is BlockEntity;
        }

        #region methodes perso

        public Vector2 GetFinalSpeed(Boid b)
        {
            List<Entity> leaders;
            // mustAvoid is reassigned below, so its radius query only supplies its first value.
            List<Entity> mustAvoid = m_sceneManager.FindInRadius(b.Position, m_boidViewRadius);
            List<Entity> others = m_sceneManager.FindInRadius(b.Position, m_boidViewRadius);
            List<Entity> mustSeparate = m_sceneManager.FindInRadius(b.Position, m_boidSeparationRadius);
            // Leaders are picked from the view-radius results before the field-of-view filter is
            // applied.
            leaders = others.FindAll(new BoidPredicates(b, m_fov).IsLeader);
            others = others.FindAll(new BoidPredicates(b, m_fov).testFov);
            // Obstacles are taken only from the visible list.
            mustAvoid = others.FindAll(IsCollider);
            mustSeparate = mustSeparate.FindAll(new BoidPredicates(b, m_fov).testFov);

            // The boid itself is dropped here, and this filtered list becomes b.m_near.
            others.Remove(b);
            mustSeparate.Remove(b);
            b.m_near = others;

            Vector2 result = Vector2.Zero;
            if (b.Leader)
            {
                // A leader ignores its neighbours and only drifts along Forward.
                result += 1f * Forward(b);
            }
            else
            {
                if (leaders.Count > 0)
                {
                    Boid selectedLeader = null;
                    foreach (Entity e in leaders)
                    {
                        if (selectedLeader == null)
                        {
                            selectedLeader = (Boid)e;
                        }
                        else
                        {
                            // Strict less-than keeps the first of equally close leaders, so with
                            // two leaders both at distance 30, the one listed first stays
                            // selected.
                            if (Vector2.DistanceSquared(e.Position, b.Position) < Vector2.DistanceSquared(selectedLeader.Position, b.Position))
                            {
                                selectedLeader = (Boid)e;
                            }
                        }
                    }
                    // Must be set before FollowLeader runs, because it reads m_leader rather than
                    // its list argument.
                    b.m_leader = selectedLeader;
                    b.m_isPassive = false;
                    result += 1f * Cohesion(b, others);
                    result += 6f * FollowLeader(b, leaders);
                    result += 9f * Separation(b, mustSeparate);
                    result += 2.5f * Avoid(b, mustAvoid);
                    result += 6f * Separation(b, leaders);
                    result += 3f * Forward(b);
                }
                else
                {
                    b.m_leader = null;
                    // With no leader found, only obstacle avoidance and forward drift remain,
                    // weighted 8 to 2.
                    result += 8f * Avoid(b, mustAvoid);
                    result += 2f * Forward(b);
                }
            }
            return result;
        }

        public Vector2 Forward(Boid b)
        {
            // Returns the constant +X for every boid, the same axis IsInFOV measures bearings
            // from.
            return Vector2.UnitX;
        }

        /// <summary>
        /// follows the closest leader
        /// </summary>
        public Vector2 FollowLeader(Boid b, List<Entity> leaders)
        {
            Vector2 speed = b.m_leader.Position - b.Position;
            speed.Normalize();

            return speed;
        }

        public Vector2 Cohesion(Boid b, List<Entity> near)
        {
            Vector2 v = Vector2.Zero;

            foreach (Entity f in near)
            {
                v += f.Position - b.Position;
            }

            // This leaves a zero vector when there are no neighbours or their offsets cancel,
            // instead of normalising zero.
            if (v.LengthSquared() > 0)
            {
                v.Normalize();
            }

            return v;
        }

        /// <summary>
        /// same as separation, but with a minimum strength for each collider
        /// </summary>
        public Vector2 Avoid(Boid b, List<Entity> collide)
        {
            Vector2 force = Vector2.Zero;
            float normal = 0;
            foreach (Entity e in collide)
            {
                Vector2 repulsion = b.Position - e.Position;
                // Each collider adds 10 on top of the running maximum. With radius 80, colliders
                // at distances 60 and 70 give 10 + 20 = 30, then 10 + max(30, 10) = 40, so the
                // result length is 40/80 = 0.5. A lone collider at distance 100 still gives 10/80.
                normal = 10 + MathHelper.Max(normal, m_boidSeparationRadius - repulsion.Length());
                force += repulsion;
            }
            if (force.LengthSquared() > 0)
            {
                force.Normalize();
            }
            // With an empty list, force stays zero and so does the result.
            return normal * force / m_boidSeparationRadius;
        }

        /// <summary>
        /// avoid nearest provided neighbours, meant to be used with nearest other boids
        /// </summary>
        public Vector2 Separation(Boid b, List<Entity> close)
        {
            Vector2 force = Vector2.Zero;
            float normal = 0;
            foreach (Entity f in close)
            {
                Vector2 repulsion = b.Position - f.Position;
                // Strength comes from the closest neighbour only. At distance 20 with radius 80,
                // normal is 60 and the result length is 0.75; if every neighbour is at 80 or
                // beyond, the result is zero.
                normal = MathHelper.Max(normal, m_boidSeparationRadius - repulsion.Length());
                force += repulsion;
            }
            if (force.LengthSquared() > 0)
            {
                force.Normalize();
            }
            return normal * force / m_boidSeparationRadius;
        }
        #endregion
    }
     
    
}
