/*
 * Holds the entities placed in one grid cell. The list starts empty, and the setter can swap in
 * another list.
 */
using System.Collections.Generic;
using TestBoids.Entities;

namespace TestBoids.Scene
{
    public class GridCell
    {
        List<Entity> m_entityList;
        public List<Entity> EntityList { get { return m_entityList; } set { m_entityList = value; } }

        public GridCell()
        {
            m_entityList = new List<Entity>();
        }
    }
}
