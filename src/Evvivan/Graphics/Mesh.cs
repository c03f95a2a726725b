/*
 * Holds a mesh's device buffers, vertex layout and draw counts as protected fields that a
 * subclass's constructor fills. It exposes them read-only, except the bounding sphere, which
 * callers may also replace.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Evvivan.Graphics
{
    /// <summary>
    /// The buffers and counts that a subclass fills and the renderer draws whole.
    /// </summary>
    public abstract class Mesh
    {
        protected VertexBuffer m_vertexBuffer;
        protected IndexBuffer m_indexBuffer;
        protected VertexDeclaration m_vertexDeclaration;
        protected PrimitiveType m_primitiveType;
        /// <summary>
        /// This counts primitives, not indices. For a line list it is half the index count:
        /// LineMesh has two indices and sets 1.
        /// </summary>
        protected int m_primitiveCount;
        protected int m_verticesCount;
        /// <summary>
        /// A subclass sets this through the BoundingSphere property, as LineMesh does.
        /// </summary>
        protected BoundingSphere m_boundingSphere;

        public VertexBuffer VertexBuffer { get { return m_vertexBuffer; } }
        public IndexBuffer IndexBuffer { get { return m_indexBuffer; } }
        public VertexDeclaration VertexDeclaration { get { return m_vertexDeclaration; } }
        public PrimitiveType PrimitiveType { get { return m_primitiveType; } }
        public int PrimitiveCount { get { return m_primitiveCount; } }
        public int VerticesCount { get { return m_verticesCount; } }
        public BoundingSphere BoundingSphere { get { return m_boundingSphere; } set { m_boundingSphere = value; } }
    }
}
