using Microsoft.Xna.Framework;

namespace Evvivan.Graphics
{
    /// <summary>
    /// A view and a projection; the frustum is recomputed from them on each read.
    /// </summary>
    public abstract class Camera
    {
        /// <summary>
        /// The default back buffer is 800 by 600.
        /// </summary>
        protected const float ASPECT_RATIO = 800f / 600f;

        protected Matrix m_viewMatrix = Matrix.Identity;
        public Matrix ViewMatrix { get { return m_viewMatrix; } }

        protected Matrix m_projectionMatrix = Matrix.Identity;
        public Matrix ProjectionMatrix { get { return m_projectionMatrix; } }

        public BoundingFrustum Frustrum { get { return new BoundingFrustum(m_viewMatrix * m_projectionMatrix); } }

        protected void SetPerspective()
        {
            m_projectionMatrix = Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver4, ASPECT_RATIO, 1f, 10000f);
        }
    }

    /// <summary>
    /// Looks at a point of interest from Radius away, along +Z.
    /// </summary>
    public class OrbitCamera : Camera
    {
        protected Vector3 m_pointOfInterest = Vector3.Zero;

        protected float m_radius = 1f;
        public float Radius { get { return m_radius; } set { m_radius = value; UpdateView(); } }

        public OrbitCamera()
        {
            SetPerspective();
            UpdateView();
        }

        public void SetPointOfInterest(Vector3 pointOfInterest)
        {
            m_pointOfInterest = pointOfInterest;
            UpdateView();
        }

        protected void UpdateView()
        {
            m_viewMatrix = Matrix.CreateLookAt(m_pointOfInterest + new Vector3(0, 0, m_radius), m_pointOfInterest, new Vector3(0, 1, 0));
        }
    }

    /// <summary>
    /// Looks straight down on a point of the XY plane from Height above it.
    /// </summary>
    public class TopDownCamera : OrbitCamera
    {
        public float Height { get { return Radius; } set { Radius = value; } }

        public new void SetPointOfInterest(Vector3 pointOfInterest)
        {
            base.SetPointOfInterest(new Vector3(pointOfInterest.X, pointOfInterest.Y, 0));
        }
    }

    /// <summary>
    /// Pixel space as SpriteBatch uses it: x to the right and y down from position, z = 0 in view.
    /// </summary>
    public class OrthoCam : Camera
    {
        public OrthoCam(Vector2 position, Vector2 size)
        {
            m_projectionMatrix = Matrix.CreateOrthographicOffCenter(position.X, position.X + size.X, position.Y + size.Y, position.Y, -1f, 1f);
        }
    }
}
