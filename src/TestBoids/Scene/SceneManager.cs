/*
 * Keeps the world's entities in a spatial grid and answers lookups around a point. AddEntity links
 * an entity back to this scene before the grid stores it. Each Update call lets every entity
 * update itself, then moves dynamic ones by speed times dt through the grid. The Point indexer
 * returns a cell's entity list, or a shared empty list when the cell is absent, so the radius and
 * collision searches can walk neighbouring cells without null checks.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using TestBoids.Entities;
using TestBoids.Collisions;

namespace TestBoids.Scene
{
    public class SceneManager
    {
        #region DECLARATIONS

        private Grid m_grid;

        /// <summary>
        /// This list is returned for every absent cell, so it must stay empty.
        /// </summary>
        private List<Entity> m_emptyList;

        private List<EnergyEntity> m_energyList = new List<EnergyEntity>();

        private EntityFactory m_factory;

        private Vector2 m_cameraPosition;

        private Boid m_selectedEntity = null;

        private Vector2 m_selectedEntityGoal;
        #endregion
        #region PROPERTIES
        public Grid Grid
        {
            get { return m_grid; }
            set { m_grid = value; }
        }

        public List<EnergyEntity> EnergyList
        {
            get { return m_energyList; }
            set { m_energyList = value; }
        }

        public int CellCount
        {
            get { return m_grid.GridCells.Count; }
        }

        public int EntityCount
        {
            get { return m_grid.EntityList.Count; }
        }

        public EntityFactory Factory
        {
            get { return m_factory; }
            set { m_factory = value; }
        }

        /// <summary>
        /// TryGetValue leaves cell null when the point has no entry, which selects the shared empty
        /// list.
        /// </summary>
        public List<Entity> this[Point p] {
            get
            {
                GridCell cell;
                m_grid.GridCells.TryGetValue(p, out cell);
                if (cell != null)
                    return cell.EntityList;
                return m_emptyList;
            }
        }

        public Vector2 CameraPosition
        {
            set { m_cameraPosition = value; }
            get { return m_cameraPosition; }
        }
        #endregion

        #region CONSTUCTORS

        /// <summary>
        /// Constructeur.
        /// </summary>
        public SceneManager()
        {
            // Cells are 40 world units wide, so the world point (85, -10) falls in cell (2, -1)
            // when the coordinates are floored.
            m_grid = new Grid(40.0f);
            m_emptyList = new List<Entity>();

        }

        /// <summary>
        /// Conversion du position du monde en position ecran
        /// </summary>
        /// <param name="world">Vector du monde</param>
        /// <returns>Vector ecran</returns>
        public Vector2 WorldToScreen(Vector2 world)
        {
            // Screen position is world position minus the camera position. For a camera at (100,
            // 50), the world point (130, 60) appears at (30, 10).
            return world - CameraPosition;
        }

        public Vector2 ScreenToWorld(Vector2 screen)
        {
            return screen + CameraPosition;
        }
        #endregion

        public Entity AddEntity(Entity e)
        {
            // The scene is set before the grid receives the entity.
            e.Scene = this;
            m_grid.AddEntity(e);
            return e;
        }

        public void RemoveEntity(Entity e)
        {
            m_grid.RemoveEntity(e);
        }

        public void UpdatePosition(Entity e, Vector2 newPos)
        {
            m_grid.UpdatePosition(e, newPos);
        }

        public void Update(float dt)
        {
            // Count is read again on every pass instead of being cached, so the loop follows any
            // change in the list's length during the pass.
            for (int i = 0; i < m_grid.EntityList.Count; i++)
            {
                Entity e = m_grid.EntityList[i];

                e.Update(dt);

                if (e.isDynamic())
                {
                    // Each step moves the entity by its speed times dt. For a speed of (10, 0) and
                    // a dt of 0.5, the entity moves 5 units along X. The move goes through the
                    // grid so that the entity's cell can follow it.
                    Vector2 newPos = e.Position + e.Speed * dt;
                    UpdatePosition(e, newPos);
                }
            }
        }

        public IEnumerator<Entity> GetEnumerator()
        {
            return m_grid.EntityList.GetEnumerator();
        }

        public List<Entity> FindInRadius(Vector2 center, float radius)
        {
            List<Entity> result = new List<Entity>();

            // The window reaches one cell further than radius / cellsize. With a radius of 50 it
            // covers 2 cells each way, so 5×5 cells are scanned.
            int cellsInRadius = (int)(radius / m_grid.Cellsize) + 1;

            // Math.Floor keeps negative coordinates in the right cell: x = -10 gives cell -1,
            // where a plain cast would give 0.
            Point centerCell = new Point((int)Math.Floor(center.X / m_grid.Cellsize),
                                            (int)Math.Floor(center.Y / m_grid.Cellsize));

            for (int i = -cellsInRadius; i <= cellsInRadius; i++)
                for (int j = -cellsInRadius; j <= cellsInRadius; j++)
                {
                    Point cell = new Point(i + centerCell.X, j + centerCell.Y);

                    // Only living Boids strictly closer than radius are kept; entities in the
                    // scanned corners beyond the circle are dropped.
                    foreach (Entity e in this[cell])
                        if (e is Boid && (e as Boid).isAlive)
                            if (Vector2.Distance(e.Position, center) < radius)
                                result.Add(e);
                }
            return result;
        }

        public Boid SelectedEntity
        {
            get { return m_selectedEntity; }
            set { m_selectedEntity = value; }
        }

        public Vector2 SelectedEntityGoal
        {
            set { m_selectedEntityGoal = value; }
            get { return m_selectedEntityGoal; }
        }

        /// <summary>
        /// Scans the 5×5 cells around e and returns the first living entity of exact type Boid that
        /// e collides with, or null.
        /// </summary>
        public Boid EntityCollideBoid(Entity e)
        {
            Point cell_round;

            int d = 2;

            for (int i = -d; i <= d; i++)
                for(int j = -d; j <= d; j++)
                {
                    // The (int) cast truncates toward zero, unlike the Math.Floor used in
                    // FindInRadius.
                    cell_round = new Point((int)(e.Position.X / this.Grid.Cellsize) + i, (int)(e.Position.Y / this.Grid.Cellsize) + j);

                    foreach(Entity t in this[cell_round])
                        if( t.GetType() == typeof(Boid) && (t as Boid).isAlive)
                            if( e.isCollideWith(t) )
                                return (Boid)t;
                }

            return null;
        }

        /// <summary>
        /// Treats pos as a point and returns the first living Boid in the surrounding 3×3 cells
        /// whose collider contains it, or null.
        /// </summary>
        public Boid FindBoidInCell(Vector2 pos)
        {
            Point cell_round;

            // Zero bounds make this collider a single point. Because the box test uses <=, a point
            // lying on a Boid's box edge still counts as a hit.
            PixelCollision p = new PixelCollision(Vector2.Zero, pos);

            int d = 1;

            for (int i = -d; i <= d; i++)
                for (int j = -d; j <= d; j++)
                {
                    cell_round = new Point((int)(pos.X / this.Grid.Cellsize) + i, (int)(pos.Y / this.Grid.Cellsize) + j);

                    foreach (Entity t in this[cell_round])
                        if (t is Boid && (t as Boid).isAlive)
                            if (p.isCollideWith(t.Collision))
                                return (Boid)t;
                }

            return null;
        }
    }
}
