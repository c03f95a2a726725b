/*
 * Builds a wire sphere for debug drawing out of three unit circles centred on the origin, one in
 * each axis-aligned plane, stored as a line list. The constructor fills shared vertex and index
 * lists with the three circle builders and then uploads both lists to GPU buffers, so every circle
 * must be built before createBuffers runs. With 64 steps per circle the mesh holds 384 vertices,
 * 384 indices and 192 line segments. Its bounding sphere of radius 1 matches the circles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Evvivan.Graphics
{
    public class BoundingSphereMesh : Mesh
    {
        List<VertexPositionColor> m_vertexList;
        List<short> m_indexList;
        /// <summary>
        /// Segments per circle. Each segment stores its own two vertices, so indices reach 6 × this
        /// value − 1 and must fit in a short; values above 5461 would wrap.
        /// </summary>
        int m_nbVertex = 64;

        public BoundingSphereMesh(GraphicsDevice device)
        {
            m_vertexList = new List<VertexPositionColor>();
            m_indexList = new List<short>();
            createCircleX();
            createCircleY();
            createCircleZ();
            // The buffers copy the lists as they are at this call, so a vertex added afterwards is
            // not drawn.
            createBuffers(device);

            // A line list reads indices two by two, which matches the two indices added per
            // segment.
            m_primitiveType = PrimitiveType.LineList;
            CreateBoundingSphere();
        }

        protected void createCircleX()
        {
            int i = 0;
            // Each pass consumes one angle step, so with 64 steps this circle gets 64 joined
            // segments.
            while (i < m_nbVertex)
            {
                // Circle in the YZ plane: at i = 16 the angle is 2π·16/64 = π/2, which gives (0,
                // 1, 0).
                Vector3 v1 = new Vector3(0, (float)Math.Sin(2 * Math.PI * i / m_nbVertex), (float)Math.Cos(2 * Math.PI * i / m_nbVertex));
                Vector3 v2 = new Vector3(0, (float)Math.Sin(2 * Math.PI * (i + 1) / m_nbVertex), (float)Math.Cos(2 * Math.PI * (i + 1) / m_nbVertex));
                i++;

                VertexPositionColor vertex1 = new VertexPositionColor(v1, Color.White);
                VertexPositionColor vertex2 = new VertexPositionColor(v2, Color.White);

                m_vertexList.Add(vertex1);
                m_vertexList.Add(vertex2);
                // vertex2 never equals vertex1, so LastIndexOf finds the slot just appended. The
                // indices therefore run 0, 1, 2, … in step with the vertices, and endpoints shared
                // by two segments are stored twice rather than reused.
                m_indexList.Add((short)m_vertexList.LastIndexOf(vertex1));
                m_indexList.Add((short)m_vertexList.LastIndexOf(vertex2));

                // Each pass adds one segment and two vertices to the counts held by the base mesh.
                m_primitiveCount++;
                m_verticesCount++;
                m_verticesCount++;
            }
        }

        protected void createCircleY()
        {
            int i = 0;
            // 64 passes, the last segment ending back at angle 2π.
            while(i < m_nbVertex)
            {
                // Circle in the XZ plane: i = 0 starts at (1, 0, 0) and i = 16 reaches (0, 0, 1).
                Vector3 v1 = new Vector3((float)Math.Cos(2 * Math.PI * i / m_nbVertex), 0, (float)Math.Sin(2 * Math.PI * i / m_nbVertex));
                Vector3 v2 = new Vector3((float)Math.Cos(2 * Math.PI * (i + 1) / m_nbVertex), 0, (float)Math.Sin(2 * Math.PI * (i + 1) / m_nbVertex));
                i++;

                VertexPositionColor vertex1 = new VertexPositionColor(v1, Color.White);
                VertexPositionColor vertex2 = new VertexPositionColor(v2, Color.White);

                m_vertexList.Add(vertex1);
                m_vertexList.Add(vertex2);
                m_indexList.Add((short)m_vertexList.LastIndexOf(vertex1));
                m_indexList.Add((short)m_vertexList.LastIndexOf(vertex2));

                m_primitiveCount++;
                m_verticesCount++;
                m_verticesCount++;
            }
        }

        protected void createCircleZ()
        {
            int i = 0;
            // Same bound as the Y circle: 64 segments lying in the XY plane.
            while (i < m_nbVertex)
            {
                // Circle in the XY plane: i = 16 reaches (0, 1, 0).
                Vector3 v1 = new Vector3((float)Math.Cos(2 * Math.PI * i / m_nbVertex), (float)Math.Sin(2 * Math.PI * i / m_nbVertex), 0);
                Vector3 v2 = new Vector3((float)Math.Cos(2 * Math.PI * (i + 1) / m_nbVertex), (float)Math.Sin(2 * Math.PI * (i + 1) / m_nbVertex), 0);
                i++;

                VertexPositionColor vertex1 = new VertexPositionColor(v1, Color.White);
                VertexPositionColor vertex2 = new VertexPositionColor(v2, Color.White);

                m_vertexList.Add(vertex1);
                m_vertexList.Add(vertex2);
                m_indexList.Add((short)m_vertexList.LastIndexOf(vertex1));
                m_indexList.Add((short)m_vertexList.LastIndexOf(vertex2));

                m_primitiveCount++;
                m_verticesCount++;
                m_verticesCount++;
            }

        }

        protected void createBuffers(GraphicsDevice device)
        {
            m_vertexBuffer = new VertexBuffer(device, typeof(VertexPositionColor),
                m_vertexList.Count, BufferUsage.None);
            m_vertexBuffer.SetData(m_vertexList.ToArray());
            m_indexBuffer = new IndexBuffer(device, typeof(short),
                m_indexList.Count, BufferUsage.None);
            m_indexBuffer.SetData(m_indexList.ToArray());
            // Matches the VertexPositionColor layout of the vertex buffer. BasicRenderer.DrawMesh
            // reads the stream stride from this declaration.
            m_vertexDeclaration = new VertexDeclaration(device, VertexPositionColor.VertexElements);
        }

        protected void CreateBoundingSphere()
        {
            // Every circle point lies at distance 1 from the origin, so radius 1 encloses them
            // all. The culling test transforms this sphere by the world matrix.
            BoundingSphere = new BoundingSphere(Vector3.Zero, 1);
        }
    }
}
