/*
 * Uploads two white vertices and one index pair into device buffers and sets the Mesh fields so
 * that a renderer can draw them as a single line primitive.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Evvivan.Graphics
{
    /// <summary>
    /// One line-list segment from (-1, 0, 0) to (1, 0, 0): scaled by half a length and turned, it
    /// draws any segment.
    /// </summary>
    public class LineMesh : Mesh
    {
        public LineMesh(GraphicsDevice device)
        {
            VertexPositionColor[] vertices =
            {
                new VertexPositionColor(new Vector3(-1, 0, 0), Color.White),
                new VertexPositionColor(new Vector3(1, 0, 0), Color.White),
            };
            short[] indices = { 0, 1 };

            this.m_vertexBuffer = new VertexBuffer(device, typeof(VertexPositionColor), vertices.Length, BufferUsage.None);
            this.m_vertexBuffer.SetData(vertices);
            this.m_indexBuffer = new IndexBuffer(device, typeof(short), indices.Length, BufferUsage.None);
            this.m_indexBuffer.SetData(indices);
            this.m_vertexDeclaration = new VertexDeclaration(device, VertexPositionColor.VertexElements);

            this.m_primitiveType = PrimitiveType.LineList;
            // A line list uses two indices per primitive, so the index pair { 0, 1 } makes exactly
            // one line.
            this.m_primitiveCount = 1;
            this.m_verticesCount = vertices.Length;
            // Radius 1 about the origin just holds both endpoints, (-1, 0, 0) and (1, 0, 0).
            this.BoundingSphere = new BoundingSphere(Vector3.Zero, 1f);
        }
    }
}
