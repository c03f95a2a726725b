/*
 * Builds a fixed square mesh for a graphics device. The constructor fills vertex and index lists,
 * copies them into GPU buffers, sets triangle-list drawing and then fits a bounding sphere to the
 * vertex positions. The lists stay on the instance after the buffers are made, and
 * CreateBoundingSphere reads them, so createQuad must run before it.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Evvivan.Graphics
{
    public class PlanMesh : Mesh
    {
        private List<VertexPositionNormalTexture> m_vertexList;
        private List<short> m_indexList;

        public PlanMesh(GraphicsDevice device)
        {
            m_vertexList = new List<VertexPositionNormalTexture>();
            m_indexList = new List<short>();

            // Create vertices
            createQuad();
            // Create Buffers
            createBuffers(device);

            m_primitiveType = PrimitiveType.TriangleList;

            CreateBoundingSphere();
        }

        /// <summary>
        /// The four corners span -1 to 1 in X and Y at Z = 0, and all share a normal pointing along
        /// -Z. Texture coordinates map the (-1, -1) corner to (0, 0) and the (1, 1) corner to (1,
        /// 1).
        /// </summary>
        protected void createQuad()
        {
            VertexPositionNormalTexture vUL = new VertexPositionNormalTexture(
                new Vector3(-1, -1, 0), //position
                new Vector3(0, 0, -1.0f), //normal
                new Vector2(0, 0)); //texture coordinates

            VertexPositionNormalTexture vUR = new VertexPositionNormalTexture(
                new Vector3(1, -1, 0), 
                new Vector3(0, 0, -1.0f), 
                new Vector2(1, 0));

            VertexPositionNormalTexture vLR = new VertexPositionNormalTexture(
                new Vector3(1, 1, 0), 
                new Vector3(0, 0, -1.0f), 
                new Vector2(1, 1));

            VertexPositionNormalTexture vLL = new VertexPositionNormalTexture(
                new Vector3(-1, 1, 0), 
                new Vector3(0, 0, -1.0f), 
                new Vector2(0, 1));

            this.m_vertexList.Add(vUL);
            this.m_vertexList.Add(vUR);
            this.m_vertexList.Add(vLR);
            this.m_vertexList.Add(vLL);
            // The vertex and primitive counts are set by hand, so they must match the lists: 4
            // vertices, and 6 indices that form 2 triangles.
            m_verticesCount = 4;
            
            // The two triangles share the diagonal from the (-1, -1) corner to the (1, 1) corner,
            // both wound the same way.
            m_indexList.Add((short)this.m_vertexList.IndexOf(vUL));
            // IndexOf finds each vertex by value. The four vertices all differ, so the six indices
            // resolve to 0, 1, 2 and then 0, 2, 3.
            m_indexList.Add((short)this.m_vertexList.IndexOf(vUR));
            m_indexList.Add((short)this.m_vertexList.IndexOf(vLR));

            m_indexList.Add((short)this.m_vertexList.IndexOf(vUL));
            m_indexList.Add((short)this.m_vertexList.IndexOf(vLR));
            m_indexList.Add((short)this.m_vertexList.IndexOf(vLL));

            m_primitiveCount = 2;
        }

        protected void createBuffers(GraphicsDevice device)
        {
            // Buffer sizes come from the list counts, so the buffers hold exactly the 4 vertices
            // and 6 short indices built above.
            m_vertexBuffer = new VertexBuffer(device, typeof(VertexPositionNormalTexture),
                m_vertexList.Count, BufferUsage.None);
            this.m_vertexBuffer.SetData<VertexPositionNormalTexture>(m_vertexList.ToArray());

            this.m_indexBuffer = new IndexBuffer(device, typeof(short),
                m_indexList.Count, BufferUsage.None);
            this.m_indexBuffer.SetData<short>(m_indexList.ToArray());

            // The declaration uses the VertexPositionNormalTexture layout, which matches the
            // element type written into the vertex buffer.
            this.m_vertexDeclaration = new VertexDeclaration(device,
                VertexPositionNormalTexture.VertexElements);
        }

        protected void CreateBoundingSphere()
        {
            List<Vector3> vertices_pos = new List<Vector3>();

            foreach (VertexPositionNormalTexture vert in m_vertexList)
                vertices_pos.Add(vert.Position);

            // Each of the four corners lies sqrt(2), about 1.41, from the origin, so the sphere is
            // built from those corner positions.
            BoundingSphere = BoundingSphere.CreateFromPoints(vertices_pos.ToArray());
        }
    }
}
