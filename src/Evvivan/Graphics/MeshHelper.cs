/*
 * Adapts a bounding sphere to a world matrix.
 */
using System.Linq;
using Microsoft.Xna.Framework;

namespace Evvivan.Graphics
{
    public class MeshHelper
    {
        /// <summary>
        /// Decomposes the matrix, shifts the center by the translation alone and scales the radius
        /// by the largest scale axis; for example, scale (1,2,3), translation (10,0,0), center
        /// (1,0,0) and radius 2 give center (11,0,0) and radius 6.
        /// </summary>
        public static BoundingSphere TransformBoundingSphere(BoundingSphere boundingSphere, Matrix World)
        {
            // Get the individual components of the world transform
            Vector3 scl;
            Quaternion rot;
            Vector3 pos;
            World.Decompose(out scl, out rot, out pos);

            float maxComp = MathHelper.Max(scl.X, MathHelper.Max(scl.Y, scl.Z));

            BoundingSphere ret;
            ret.Center = boundingSphere.Center + pos;
            ret.Radius = boundingSphere.Radius * maxComp;
            return ret;
        }
    }
}
