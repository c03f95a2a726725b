/*
 * Holds four per-frame integer counters that other code sets and reads; nothing here changes them
 * on its own, and they start at zero.
 */
namespace Evvivan.Graphics
{
    public class FrameInfo
    {
        #region DECLARATIONS

        private int m_primitiveCount = 0;
        private int m_modelCount = 0;
        private int m_meshCount = 0;
        private int m_lightCount = 0;
        #endregion
        #region CONSTRUCTORS
        #endregion
        #region PROPERTIES

        public int PrimitiveCount
        {
            get { return m_primitiveCount; }
            set { m_primitiveCount = value; }
        }

        public int ModelCount
        {
            get { return m_modelCount; }
            set { m_modelCount = value; }
        }

        public int MeshCount
        {
            get { return m_meshCount; }
            set { m_meshCount = value; }
        }

        public int LightCount
        {
            get { return m_lightCount; }
            set { m_lightCount = value; }
        }
        #endregion
        #region METHODS

        /// <summary>
        /// Gives the model, mesh and primitive counts on separate lines joined by "\n"; LightCount
        /// is not included in the text.
        /// </summary>
        public override string ToString()
        {
            return "ModelCount: " + ModelCount +
                "\nMeshCount: " + MeshCount +
                "\nPrimitiveCount: " + PrimitiveCount;
        }
        #endregion
    }
}
