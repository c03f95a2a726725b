using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Evvivan.Graphics.Effects;
using Zombids.Graphics;

namespace Evvivan.Graphics
{
    /// <summary>
    /// Draws meshes, sprites and full-screen effects with a swappable camera and counts meshes and
    /// primitives per frame.
    /// </summary>
    public class BasicRenderer : GameComponent
    {
        /// <summary>
        /// The graphics device.
        /// </summary>
        protected GraphicsDevice m_device;

        /// <summary>
        /// The current camera.
        /// </summary>
        protected Camera m_camera = null;

        public Camera Camera
        {
            get { return m_camera; }
            set { m_camera = value; }
        }

        /// <summary>
        /// The HUD camera
        /// </summary>
        protected Camera m_cameraHUD;

        public Camera CameraHUD { get { return m_cameraHUD; } set { m_cameraHUD = value; } }

        /// <summary>
        /// The color used for debug drawing.
        /// </summary>
        Color m_debugColor;

        public Color DebugColor
        {
            get { return m_debugColor; }
            // Also pushes the color into the uniform effect, so debug lines drawn after this use
            // it without another call.
            set { m_debugColor = value; m_uniformEffect.Color = value; }
        }

        /// <summary>
        /// The plan mesh , to draw full screen effects.
        /// </summary>
        protected Mesh m_spriteMesh;

        protected Mesh m_lineMesh;
        protected Mesh m_circleMesh;

        /// <summary>
        /// The sprite effect.
        /// </summary>
        protected Evvivan.Graphics.Effects.SpriteEffect m_spriteEffect;

        /// <summary>
        /// The uniform effect.
        /// </summary>
        protected Evvivan.Graphics.Effects.UniformEffect m_uniformEffect;

        /// <summary>
        /// The full screen quad matrix.
        /// </summary>
        private Matrix m_fullScreenQuadMatrix;

        #region Rendered information
        /// <summary>
        /// The last mesh rendered.
        /// </summary>
        private Mesh m_lastMesh;

        protected FrameInfo m_lastFrameInfo;

        public FrameInfo LastFrameInfo { get { return m_lastFrameInfo; } }

        protected FrameInfo m_currentFrameInfo;

        #endregion

        public BasicRenderer(Game game): base(game)
        {
            
        }

        public override void Initialize()
        {
            base.Initialize();
            m_device = Game.GraphicsDevice;

            // This orbit camera is replaced on the next line by the top-down camera; only the last
            // assignment stays in effect.
            m_camera = new OrbitCamera();
            (m_camera as OrbitCamera).SetPointOfInterest(Vector3.Zero);
            (m_camera as OrbitCamera).Radius = 850;
            m_camera = new TopDownCamera();
            (m_camera as TopDownCamera).Height = 100;
            (m_camera as TopDownCamera).SetPointOfInterest(Vector3.Zero);

            // The HUD camera, you can set the view in its constructor
            m_cameraHUD = new OrthoCam(new Vector2(0, 0), new Vector2(m_device.PresentationParameters.BackBufferWidth, m_device.PresentationParameters.BackBufferHeight));

            // Set the logging frame info to 0
            m_lastFrameInfo = new FrameInfo();
            m_currentFrameInfo = new FrameInfo();

            // Creates the projection matrix for the full screen quad.
            m_fullScreenQuadMatrix = Matrix.Identity;
            // Scaling 400 by 300 and then moving by the same amounts stretches a half-size-1 plane
            // over an 800 by 600 area whose corner is at the origin.
            m_fullScreenQuadMatrix *= Matrix.CreateScale(400f, 300f, 1f);
            m_fullScreenQuadMatrix *= Matrix.CreateTranslation(new Vector3(400f, 300f, 0.0f));

            // Sets the rendering state.
            m_lastMesh = null;

            // Single plane 2d effect
            m_spriteEffect = new Evvivan.Graphics.Effects.SpriteEffect(Game.Content.Load<Effect>("Shaders/SpriteEffect"));
            m_uniformEffect = new Evvivan.Graphics.Effects.UniformEffect(Game.Content.Load<Effect>("Shaders/UniformEffect"));
            m_uniformEffect.Color = Color.Orange;

            m_spriteMesh = new PlanMesh(Game.GraphicsDevice);
            m_lineMesh = new LineMesh(m_device);
            m_circleMesh = new CircleMesh(m_device);
        }

        /// <summary>
        /// The counts gathered since the last update become LastFrameInfo.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            m_lastFrameInfo = m_currentFrameInfo;
            m_currentFrameInfo = new FrameInfo();
            base.Update(gameTime);
        }

        /// <summary>
        /// Tests the frustrum culling for a mesh.
        /// </summary>
        /// <param name="mesh">The mesh.</param>
        /// <param name="world">The world matrix.</param>
        protected bool TestFrustrumCulling(Mesh mesh, Matrix world)
        {
            // Transform the mesh's bounding sphere using the world matrix
            // and test it against the view frustrum. If it doesn't intersect, bail early.
            BoundingSphere transformedSphere = MeshHelper.TransformBoundingSphere(
                mesh.BoundingSphere, world);
            // Culling uses whichever camera is current, so the HUD camera must be set first when
            // drawing HUD items.
            BoundingFrustum frustrum = m_camera.Frustrum;
            // Intersecting counts as visible; only spheres fully outside the frustum are skipped.
            if (frustrum.Contains(transformedSphere) != ContainmentType.Disjoint)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Draws the given mesh with the given world matrix.
        /// </summary>
        protected void DrawMesh(Mesh mesh, Matrix world, Effect effect, bool testFrustrumCulling)
        {
            if (testFrustrumCulling == false || TestFrustrumCulling(mesh, world) == true)
            {
                // Brutal : only ever draw full buffers.
                {
                    // Rebinding happens only when the mesh changes. If other code changes the
                    // device buffers, m_lastMesh must be reset or a stale binding is drawn.
                    if (mesh != m_lastMesh)
                    {
                        // Set the buffers to the current mesh
                        m_device.VertexDeclaration = mesh.VertexDeclaration;
                        // The stride comes from the declaration, so a mesh's declaration must
                        // match its vertex type.
                        m_device.Vertices[0].SetSource(mesh.VertexBuffer, 0, mesh.VertexDeclaration.GetVertexStrideSize(0));
                        m_device.Indices = mesh.IndexBuffer;
                    }
                }

                // World, view and projection are set on every draw because one effect is shared by
                // many meshes with different transforms.
                EffectWrapper wrap = new EffectWrapper(effect);
                wrap.World = world;
                wrap.View = this.Camera.ViewMatrix;
                wrap.Projection = this.Camera.ProjectionMatrix;

                effect.Begin();
                foreach (EffectPass pass in effect.CurrentTechnique.Passes)
                {
                    pass.Begin();

                    // Always somehow draw the whole mesh
                    m_device.DrawIndexedPrimitives(mesh.PrimitiveType, 0, 0, mesh.VerticesCount, 0, mesh.PrimitiveCount);
                    // Primitives are counted once per pass, so multi-pass effects add more than
                    // the mesh's own count.
                    m_currentFrameInfo.PrimitiveCount += mesh.PrimitiveCount;

                    pass.End();
                }
                m_currentFrameInfo.MeshCount += 1;
                effect.End();
            }
        }

        /// <summary>
        /// Draws a full screen sprite, for a HUD.
        /// </summary>
        /// <param name="sprite">The sprite.</param>
        public void DrawHUD(Sprite sprite, Vector2 spriteCenter, float spriteRotation)
        {
            DrawHUD(sprite, spriteCenter, spriteRotation, 1.0f);
        }

        /// <summary>
        /// Draws a full screen sprite, for a HUD.
        /// </summary>
        /// <param name="sprite">The sprite.</param>
        public void DrawHUD(Sprite sprite, Vector2 spriteCenter, float spriteRotation, float alpha)
        {
            // Use HUD camera
            Camera tmpCam = this.Camera;
            // The camera is swapped and then restored after drawing. Any exception in between
            // would leave the HUD camera active.
            this.Camera = CameraHUD;

            // No depth for HUD
            m_device.RenderState.DepthBufferEnable = false;

            // Draw sprite
            Rectangle textureSource = new Rectangle(
                    (int)sprite.TextureSourceOrigin.X,
                    (int)sprite.TextureSourceOrigin.Y,
                    (int)sprite.TextureSourceEnd.X - (int)sprite.TextureSourceOrigin.X,
                    (int)sprite.TextureSourceEnd.Y - (int)sprite.TextureSourceOrigin.Y);
            DrawSprite(sprite.Texture, textureSource, spriteCenter, sprite.Size, spriteRotation, alpha);

            // Restore camera
            this.Camera = tmpCam;
        }

        /// <summary>
        /// Draws a full screen sprite.
        /// </summary>
        /// <param name="sprite">The sprite.</param>
        public void DrawFullScreen(Sprite sprite, float alpha)
        {
            // Use HUD camera
            Camera tmpCam = this.Camera;
            this.Camera = CameraHUD;

            // No depth for HUD
            m_device.RenderState.DepthBufferEnable = false;

            // Draw full screen
            Rectangle textureSource = new Rectangle(
                    (int)sprite.TextureSourceOrigin.X,
                    (int)sprite.TextureSourceOrigin.Y,
                    (int)sprite.TextureSourceEnd.X - (int)sprite.TextureSourceOrigin.X,
                    (int)sprite.TextureSourceEnd.Y - (int)sprite.TextureSourceOrigin.Y);
            Vector2 screen = new Vector2(m_device.PresentationParameters.BackBufferWidth, m_device.PresentationParameters.BackBufferHeight);
            DrawSprite(sprite.Texture, textureSource, screen * 0.5f, screen, 0, alpha);

            // Restore camera
            this.Camera = tmpCam;
        }

        /// <summary>
        /// Draws an effect in the 2D space.
        /// </summary>
        /// <param name="effect">The effect.</param>
        protected void DrawFullScreen(Effect effect)
        {
            // Use HUD camera
            Camera tmpCam = this.Camera;
            this.Camera = CameraHUD;

            // No culling
            m_device.RenderState.CullMode = CullMode.None;
            DrawMesh(m_spriteMesh, m_fullScreenQuadMatrix, effect, false);

            // Restore camera
            this.Camera = tmpCam;
        }



        public void DrawSprite(Texture2D texture, Rectangle textureSource, Vector2 spriteCenter, Vector2 spriteSize, 
            float spriteRotation, float alpha)
        {
            Matrix mat = Matrix.Identity;
            // Half-extents are used because the plane mesh spans -1 to 1; scaling then rotating
            // then translating keeps rotation about the sprite center.
            mat *= Matrix.CreateScale(new Vector3(spriteSize.X * 0.5f, spriteSize.Y * 0.5f, 1f));
            mat *= Matrix.CreateRotationZ(spriteRotation);
            mat *= Matrix.CreateTranslation(new Vector3(spriteCenter.X, spriteCenter.Y, 0));

            m_spriteEffect.Texture = texture;
            // UV scale and offset pick the source rectangle in 0..1 texture space; for example 32
            // px of a 128 px texture gives 0.25.
            Vector2 uvscale = new Vector2(textureSource.Width / (float)texture.Width, textureSource.Height / (float)texture.Height);            
            Vector2 uvoffset = new Vector2(textureSource.Left / (float)texture.Width, textureSource.Top / (float)texture.Height);
            m_spriteEffect.UVScale = uvscale;
            m_spriteEffect.UVOffset = uvoffset;
            m_spriteEffect.Alpha = alpha;
            // No culling
            m_device.RenderState.CullMode = CullMode.None;
            DrawMesh(m_spriteMesh, mat, m_spriteEffect.Effect, true);
        }

        public void DrawEffect(Effect effect, Rectangle textureSource, Vector2 center, 
            Vector2 size)
        {
            Matrix mat = Matrix.Identity;
            mat *= Matrix.CreateScale(new Vector3(size.X * 0.5f, size.Y * 0.5f, 1f));
            mat *= Matrix.CreateTranslation(new Vector3(center.X, center.Y, 0));

            // No culling
            m_device.RenderState.CullMode = CullMode.None;
            DrawMesh(m_spriteMesh, mat, effect, true);
        }
    }
}
