/*
 * Builds a unit circle at the origin as a line list. The constructor fills vertex and index lists
 * with createCircleZ, copies them into device buffers, sets the primitive type and assigns a
 * bounding sphere of radius 1. Each segment stores its own two endpoints, so neighbouring segments
 * duplicate the point they share.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Evvivan.Graphics;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Zombids.Graphics
{
    public class CircleMesh : Mesh
    {
        /// <summary>
        /// Copies in memory that createBuffers uploads; the create methods append to them, so
        /// calling more than one puts several circles in the same mesh.
        /// </summary>
        protected List<VertexPositionColor> m_vertexList;
        protected List<short> m_indexList;

        /// <summary>
        /// Sets how finely the circle is split. Each pass of a create loop consumes one of these
        /// steps and emits one segment.
        /// </summary>
        protected int m_nbVertex = 64;

        public CircleMesh(GraphicsDevice device)
        {
            this.m_vertexList = new List<VertexPositionColor>();
            this.m_indexList = new List<short>();
            // The lists must be filled before createBuffers sizes and uploads the buffers.
            this.createCircleZ();
            this.createBuffers(device);
            // With LineList each pair of indices is one segment, matching the 64 primitives
            // counted.
            this.m_primitiveType = PrimitiveType.LineList;
            this.CreateBoundingSphere();
        }

        /// <summary>
        /// Points lie in the YZ plane. With 64 steps and a strict bound, i runs 0, 1, ..., 63,
        /// giving 64 segments and 128 vertices.
        /// </summary>
        protected void createCircleX()
        {
            for(int i = 0; i < m_nbVertex;i++)
            {
                Vector3 pos1 = new Vector3(0,(float) Math.Sin(2 *Math.PI*i/m_nbVertex), (float)Math.Cos(2*Math.PI*i/m_nbVertex));
                Vector3 pos2 = new Vector3(0,(float) Math.Sin(2 *Math.PI*(i + 1)/m_nbVertex), (float)Math.Cos(2*Math.PI*(i + 1)/m_nbVertex));
                VertexPositionColor vertex1 = new VertexPositionColor(pos1, Color.White);
                VertexPositionColor vertex2 = new VertexPositionColor(pos2, Color.White);

                m_vertexList.Add(vertex1);
                m_vertexList.Add(vertex2);

                // Each new vertex is the last equal entry in the list, so these indices are the
                // positions just filled: Count - 2 and Count - 1.
                m_indexList.Add((short)m_vertexList.LastIndexOf(vertex1));
                m_indexList.Add((short)m_vertexList.LastIndexOf(vertex2));

                // The counters advance with the lists: one line and two vertices per pass.
                m_primitiveCount++;
                m_verticesCount++;
                m_verticesCount++;
            }
        }
        /// <summary>
        /// Points lie in the XZ plane, starting at (1, 0, 0).
        /// </summary>
        protected void createCircleY()
        {
            for(int i = 0; i < m_nbVertex;i++)
            {
                Vector3 pos1 = new Vector3((float) Math.Cos(2*Math.PI*i/m_nbVertex),0,(float) Math.Sin(2 *Math.PI*i/m_nbVertex));
                Vector3 pos2 = new Vector3((float) Math.Cos(2*Math.PI*(i + 1)/m_nbVertex),0,(float) Math.Sin(2 *Math.PI*(i + 1)/m_nbVertex));
                VertexPositionColor vertex1 = new VertexPositionColor(pos1, Color.White);
                VertexPositionColor vertex2 = new VertexPositionColor(pos2, Color.White);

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
            // With 64 steps, i runs 0, 1, ..., 63, giving 64 segments and 128 vertices.
            for(int i = 0; i < m_nbVertex;i++)
            {
                // Points lie in the XY plane, starting at (1, 0, 0); the last segment ends at
                // angle 2 pi, back at the start up to rounding.
                Vector3 pos1 = new Vector3((float) Math.Cos(2*Math.PI*i/m_nbVertex),(float) Math.Sin(2 *Math.PI*i/m_nbVertex),0);
                // Segment i joins points i and i+1, so together they close the circle.
                Vector3 pos2 = new Vector3((float) Math.Cos(2*Math.PI*(i + 1)/m_nbVertex),(float) Math.Sin(2 *Math.PI*(i + 1)/m_nbVertex),0);
                VertexPositionColor vertex1 = new VertexPositionColor(pos1, Color.White);
                VertexPositionColor vertex2 = new VertexPositionColor(pos2, Color.White);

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
            // Buffer sizes come from the list counts. Every index must fit in a short (at most
            // 32767), so m_nbVertex can be at most 16384.
            m_vertexBuffer = new VertexBuffer(device, typeof(VertexPositionColor), m_vertexList.Count, BufferUsage.None);
            m_vertexBuffer.SetData(m_vertexList.ToArray());

            m_indexBuffer = new IndexBuffer(device, typeof(short), m_indexList.Count, BufferUsage.None);
            m_indexBuffer.SetData(m_indexList.ToArray());

            // Declares the position-and-color layout needed to draw these vertices.
            m_vertexDeclaration = new VertexDeclaration(device, VertexPositionColor.VertexElements);
        }

        protected void CreateBoundingSphere()
        {
            // Radius 1 exactly fits any of the unit circles.
            this.BoundingSphere = new BoundingSphere(Vector3.Zero, 1f);
        }
    }
}
