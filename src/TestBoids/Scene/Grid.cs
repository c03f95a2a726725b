/*
 * Keeps every entity both in a list and in a sparse spatial hash from integer cell coordinates to
 * cells, so code can look only at the cells near a position. AddEntity, RemoveEntity and
 * UpdatePosition keep the two in step; a cell is made on first use and dropped once empty. An
 * entity's cell is worked out from its current Position each time. So its position must change
 * only through UpdatePosition, or the next removal or move looks in the wrong cell.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using TestBoids.Entities;

namespace TestBoids.Scene
{
    /// <summary>
    /// Every entity, and the cells of square size Cellsize that hold them; a cell is kept while it
    /// holds an entity.
    /// </summary>
    public class Grid
    {
        private float m_cellsize;
        public float Cellsize { get { return m_cellsize; } }

        private Dictionary<Point, GridCell> m_gridCells = new Dictionary<Point, GridCell>();
        public Dictionary<Point, GridCell> GridCells { get { return m_gridCells; } }

        private List<Entity> m_entityList = new List<Entity>();
        public List<Entity> EntityList { get { return m_entityList; } }

        public Grid(float cellsize)
        {
            this.m_cellsize = cellsize;
        }

        /// <summary>
        /// Floor, as SceneManager.FindInRadius computes it, so -5 falls in cell -1.
        /// </summary>
        private Point CellOf(Vector2 position)
        {
            // With Cellsize 50, (-5, 120) gives -0.1 and 2.4, which floor to cell (-1, 2). A plain
            // int cast would turn -0.1 into 0 and put it in the same cell as (5, 120).
            return new Point((int)Math.Floor(position.X / m_cellsize), (int)Math.Floor(position.Y / m_cellsize));
        }

        public void AddEntity(Entity e)
        {
            m_entityList.Add(e);
            AddToCell(e, CellOf(e.Position));
        }

        public void RemoveEntity(Entity e)
        {
            m_entityList.Remove(e);
            RemoveFromCell(e, CellOf(e.Position));
        }

        public void UpdatePosition(Entity e, Vector2 newPos)
        {
            // The old cell is found before Position is overwritten, since it can only be derived
            // from the old position.
            Point oldCell = CellOf(e.Position);
            Point newCell = CellOf(newPos);
            e.Position = newPos;
            if (oldCell != newCell)
            {
                RemoveFromCell(e, oldCell);
                AddToCell(e, newCell);
            }
        }

        private void AddToCell(Entity e, Point cell)
        {
            GridCell gridCell;
            if (!m_gridCells.TryGetValue(cell, out gridCell))
            {
                gridCell = new GridCell();
                m_gridCells.Add(cell, gridCell);
            }
            gridCell.EntityList.Add(e);
        }

        private void RemoveFromCell(Entity e, Point cell)
        {
            // The indexer throws KeyNotFoundException when no cell exists here, so the entity must
            // have been added to this cell.
            GridCell gridCell = m_gridCells[cell];
            gridCell.EntityList.Remove(e);
            // Dropping empty cells means GridCells only holds cells with at least one entity.
            if (gridCell.EntityList.Count == 0)
                m_gridCells.Remove(cell);
        }
    }
}
