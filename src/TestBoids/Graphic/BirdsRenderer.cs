/*
 * Draws the boids scene on top of BasicRenderer. Sprites and text go through a SpriteBatch, while
 * the sky gradient, lines and circles go through the base mesh path. Initialize replaces the
 * base's default camera with the HUD orthographic camera sized to the back buffer, so mesh drawing
 * works in pixel coordinates. World positions become screen positions by subtracting
 * CameraPosition. Initialize also registers a time component whose event advances the bird
 * animation.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Evvivan.Graphics;
using Evvivan.Components;
using Evvivan.Graphics.Effects;
using TestBoids.Entities;

namespace TestBoids.Graphic
{
    class BirdsRenderer : BasicRenderer
    {
        /// <summary>
        /// test sprite
        /// </summary>
        Sprite m_birdSprite;
        public Sprite BirdSprite { get { return m_birdSprite; } }

        SpriteBatch spriteBatch;
        SpriteFont m_font;

        SkyEffect m_skyEffect;

        public Vector2 CameraPosition
        {
            get { return m_cameraPosition; }
            set { m_cameraPosition = value; }
        }
        /// <summary>
        /// The view offset in world units, used by both WorldToScreen and ScreenToWorld.
        /// </summary>
        private Vector2 m_cameraPosition = Vector2.Zero;

        TimeComponent m_time;

        public BirdsRenderer(Game game): base(game)
        {
        }

        public override void Initialize()
        {
            base.Initialize();

            m_time = new TimeComponent(Game);
            // Adding the component to Game.Components lets the game update it. The subscription
            // below hooks its TimeElapsedEvent to the animated sprite's AddTime.
            Game.Components.Add(m_time);
            spriteBatch = new SpriteBatch(Game.GraphicsDevice);

            m_skyEffect = new SkyEffect(Game.Content.Load<Effect>("Shaders/VerticalGradient"));

            Texture2D piaf = Game.Content.Load<Texture2D>("Sprites/Piaf");
            // A few lines below, this is replaced by an animated sprite on the same texture, which
            // is what BirdSprite returns.
            m_birdSprite = new StaticSprite(piaf, new Vector2(50, 50));
            // Animated bird sprite
            AnimatedSprite birdSprite = new AnimatedSprite(piaf, new Vector2(50, 50),8, 6, 80);
            m_time.TimeElapsedEvent += birdSprite.AddTime;
            m_birdSprite = birdSprite;

            m_font = Game.Content.Load<SpriteFont>("fpsFont");

            // Must come after base.Initialize, which creates m_cameraHUD.
            Camera = m_cameraHUD;
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            // The clear happens in Update, so whatever is drawn afterwards lands on cornflower
            // blue.
            Game.GraphicsDevice.Clear(Color.CornflowerBlue);
        }

        #region drawing
        public Vector2 WorldToScreen(Vector2 world)
        {
            // With CameraPosition (100, 0), world (150, 40) maps to screen (50, 40).
            return world - CameraPosition;
        }

        /// <summary>
        /// please do not use this unless it is <i>very</i> necessary
        /// </summary>
        public Vector2 ScreenToWorld(Vector2 screen)
        {
            return screen + CameraPosition;
        }

        public void DrawSprite(Sprite sprite, Vector2 pos)
        {
            DrawSprite(sprite, pos, Color.White);
        }

        public void DrawSprite(Sprite sprite, Vector2 pos,Color color)
        {
            // An entity without a sprite is skipped without drawing anything.
            if (sprite == null) return;
            pos = WorldToScreen(pos);
            Rectangle textureSource = new Rectangle(
                    (int)sprite.TextureSourceOrigin.X,
                    (int)sprite.TextureSourceOrigin.Y,
                    (int)sprite.TextureSourceEnd.X - (int)sprite.TextureSourceOrigin.X,
                    (int)sprite.TextureSourceEnd.Y - (int)sprite.TextureSourceOrigin.Y);

            // Each call opens and closes its own batch, so separate sprites are not batched
            // together.
            spriteBatch.Begin();
            // Subtracting half the source size centres the frame on pos. Integer division drops
            // the half pixel on odd sizes: a width of 51 gives 25.
            spriteBatch.Draw(sprite.Texture, pos - new Vector2(textureSource.Width / 2, textureSource.Height / 2), textureSource, color);
            spriteBatch.End();
        }

        public void DrawText(string text, Vector2 pos, Color color)
        {
            spriteBatch.Begin();
            // pos is used as given, in screen coordinates, with no WorldToScreen step.
            spriteBatch.DrawString(m_font, text, pos, color);
            spriteBatch.End();
        }

        public void DrawSky(Color top, Color bottom, Vector2 center, Vector2 size)
        {
            m_skyEffect.TopColor = top;
            m_skyEffect.BottomColor = bottom;
            // center and size skip WorldToScreen, so the sky is placed in screen space.
            // BasicRenderer.DrawEffect does not read the rectangle argument.
            DrawEffect(m_skyEffect.Effect, new Rectangle(0,0,(int)size.X, (int)size.Y), center, size);
        }

        public void DrawLeaderBird(Entity e)
        {
            DrawSprite(e.Sprite, e.Position, Color.OrangeRed);
        }

        public void DrawEntity(Entity e)
        {
            DrawSprite(e.Sprite, e.Position);
        }

        public void DrawEntity(Entity e,Color color)
        {
            DrawSprite(e.Sprite, e.Position,color);
        }

        public void DrawLine(Vector2 v1, Vector2 v2)
        {
            v1 = WorldToScreen(v1);
            v2 = WorldToScreen(v2);

            // Example: v1 (0, 0) to v2 (0, 10) gives length 10, scale 5, angle π/2, and a
            // translation to the midpoint (0, 5).
            float length = Math.Abs(Vector2.Distance(v2, v1));
            Vector3 position = new Vector3((v1 + v2) * 0.5f, 0);
            float angle = (float)Math.Atan2(v2.Y - v1.Y, v2.X - v1.X);

            Matrix mat = Matrix.Identity;
            mat *= Matrix.CreateScale(0.5f * length);
            mat *= Matrix.CreateRotationZ(angle);
            mat *= Matrix.CreateTranslation(position);
            // Culling is off, and the line takes the uniform effect's colour, which DebugColor
            // sets.
            DrawMesh(m_lineMesh, mat, m_uniformEffect.Effect, false);
        }

        public void DrawRectangle(Vector2 pos, Vector2 size)
        {
            // Corners are given in world space; each DrawLine call converts its own endpoints.
            DrawLine(pos, pos + new Vector2(size.X, 0));
            DrawLine(pos + new Vector2(size.X, 0), pos + size);
            DrawLine(pos + size, pos + new Vector2(0, size.Y));
            DrawLine(pos + new Vector2(0, size.Y), pos);
        }

        public void DrawCircle(Vector2 center, float radius)
        {
            center = WorldToScreen(center);
            Matrix mat = Matrix.Identity;
            // The circle mesh is scaled by radius equally on all three axes and drawn without
            // culling.
            mat *= Matrix.CreateScale(radius);
            mat *= Matrix.CreateTranslation(new Vector3(center,0));
            DrawMesh(m_circleMesh, mat, m_uniformEffect.Effect, false);
        }

        #endregion
    }
}
