/*
 * Sets up the boid demo and runs it each frame. Initialize registers the renderer, framerate and
 * stats components, builds a scene of sixteen boids in a 4 by 4 block and three round blocks, and
 * marks the first listed entity as a leader. Update reads input and gives every living boid a
 * goal. It then moves the scene, marks boids touching a block as dead, and removes dead boids
 * whose screen position lies below the back buffer. Finally it scrolls the camera and reports
 * counts. Draw paints a sky, then leaders, other boids and blocks, before the components draw.
 */
using System.Collections.Generic;
using Evvivan.Components;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using TestBoids.Collisions;
using TestBoids.Entities;
using TestBoids.Gameplay;
using TestBoids.Graphic;
using TestBoids.Scene;

namespace TestBoids
{
    /// <summary>
    /// A flock flies right past blocks while the view scrolls with it. A click on a boid makes it
    /// the selected leader, which heads for the pointer.
    /// </summary>
    class MyGame : Game
    {
        /// <summary>
        /// The view scrolls at the leader's base MaxSpeed, in units a second.
        /// </summary>
        public const float CAMERA_SPEED = 6f;

        protected GraphicsDeviceManager m_graphics;
        protected BirdsRenderer m_renderer;
        protected StatsViewerComponent m_stats;
        protected TimeComponent m_time;

        protected SceneManager m_sceneManager;
        public SceneManager SceneManager { get { return m_sceneManager; } }

        protected BoidManagerAlt m_boidManager;
        protected ButtonState m_lastLeftButton = ButtonState.Released;

        public MyGame()
        {
            this.m_graphics = new GraphicsDeviceManager(this);
            this.Content.RootDirectory = "Content";
        }

        protected override void Initialize()
        {
            this.m_renderer = new BirdsRenderer(this);
            this.m_stats = new StatsViewerComponent(this);
            // The components are added before base.Initialize so that it initializes them. They
            // update and draw in the order they were added.
            this.Components.Add(this.m_renderer);
            this.Components.Add(new FramerateComponent(this));
            this.Components.Add(this.m_stats);
            base.Initialize();
            // This is read after base.Initialize, so any component that registers the service
            // while initializing has done so. Update needs it.
            this.m_time = (TimeComponent)this.Services.GetService(typeof(TimeComponent));

            this.m_sceneManager = new SceneManager();
            // The scene is built after base.Initialize, so the renderer has been initialized when
            // its BirdSprite is read.
            this.m_sceneManager.Factory = new EntityFactory(this.m_sceneManager, this.m_renderer.BirdSprite);
            // Boid i sits at column i % 4 and row i / 4. For example, i = 5 gives (90, 280), and
            // the sixteen boids span x 60..150 and y 250..340.
            for (int i = 0; i < 16; i++)
                this.m_sceneManager.Factory.CreateBoid(new Vector2(60 + 30 * (i % 4), 250 + 30 * (i / 4)));
            ((Boid)this.m_sceneManager.Grid.EntityList[0]).Leader = true;
            this.m_sceneManager.Factory.CreateBlock(new Vector2(450, 270), 15);
            this.m_sceneManager.Factory.CreateBlock(new Vector2(600, 330), 15);
            this.m_sceneManager.Factory.CreateBlock(new Vector2(750, 290), 15);

            this.m_boidManager = new BoidManagerAlt();
            this.m_boidManager.SceneManager = this.m_sceneManager;
        }

        protected override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            if (Keyboard.GetState().IsKeyDown(Keys.Escape))
                this.Exit();

            // dt is ElapsedTime divided by 1000. For example, 16 gives 0.016, which moves the
            // camera 6 * 0.016 = 0.096 units below.
            float dt = this.m_time.ElapsedTime / 1000f;

            MouseState mouse = Mouse.GetState();
            Vector2 pointer = this.m_sceneManager.ScreenToWorld(new Vector2(mouse.X, mouse.Y));
            // A selection happens only on the frame the button goes from released to pressed, so
            // holding it down does not reselect each frame.
            if (mouse.LeftButton == ButtonState.Pressed && this.m_lastLeftButton == ButtonState.Released)
                this.Select(this.m_sceneManager.FindBoidInCell(pointer));
            this.m_lastLeftButton = mouse.LeftButton;
            // The goal follows the pointer every frame, even without a click, so the selected boid
            // keeps heading for it.
            this.m_sceneManager.SelectedEntityGoal = pointer;

            // All goals are set before the scene moves anyone, so each boid's rules see positions
            // from the same frame. Other boids aim one GetFinalSpeed vector ahead of where they
            // are.
            foreach (Entity e in this.m_sceneManager)
            {
                Boid b = e as Boid;
                if (b == null || !b.isAlive)
                    continue;
                if (b == this.m_sceneManager.SelectedEntity)
                    b.SetGoal(this.m_sceneManager.SelectedEntityGoal);
                else
                    b.SetGoal(b.Position + this.m_boidManager.GetFinalSpeed(b));
            }
            this.m_sceneManager.Update(dt);

            foreach (Entity e in this.m_sceneManager)
            {
                if (!(e is BlockEntity))
                    continue;
                Boid hit;
                // This repeats until EntityCollideBoid gives null, marking each boid it returns as
                // dead. It relies on that method not returning a boid already marked dead.
                while ((hit = this.m_sceneManager.EntityCollideBoid(e)) != null)
                    hit.isAlive = false;
            }
            int screenHeight = this.GraphicsDevice.PresentationParameters.BackBufferHeight;
            // FindAll builds a separate list, so the removals below do not change the list being
            // searched.
            List<Entity> fallen = this.m_sceneManager.Grid.EntityList.FindAll(
                e => e is Boid && !((Boid)e).isAlive && this.m_sceneManager.WorldToScreen(e.Position).Y > screenHeight);
            foreach (Entity e in fallen)
                this.m_sceneManager.RemoveEntity(e);

            // The camera scrolls at CAMERA_SPEED along +X. The renderer gets the same position, so
            // drawing matches what ScreenToWorld assumes.
            this.m_sceneManager.CameraPosition += Vector2.UnitX * CAMERA_SPEED * dt;
            this.m_renderer.CameraPosition = this.m_sceneManager.CameraPosition;

            this.m_stats.SetEntryValue("Entities", this.m_sceneManager.EntityCount.ToString());
            this.m_stats.SetEntryValue("Cells", this.m_sceneManager.CellCount.ToString());
            this.m_stats.SetEntryValue("Last frame", this.m_renderer.LastFrameInfo.ToString());
        }

        /// <summary>
        /// The boid found becomes the selected leader; the one selected before stops leading.
        /// </summary>
        protected void Select(Boid picked)
        {
            // A click that finds no boid keeps the current selection.
            if (picked == null)
                return;
            // Only the previously selected boid is cleared; any other boid with Leader set keeps
            // it.
            if (this.m_sceneManager.SelectedEntity != null)
                this.m_sceneManager.SelectedEntity.Leader = false;
            this.m_sceneManager.SelectedEntity = picked;
            picked.Leader = true;
        }

        protected override void Draw(GameTime gameTime)
        {
            // With the default 800 by 600 back buffer, this passes (400, 300) and (800, 600).
            Vector2 screen = new Vector2(this.GraphicsDevice.PresentationParameters.BackBufferWidth, this.GraphicsDevice.PresentationParameters.BackBufferHeight);
            this.m_renderer.DrawSky(Color.CornflowerBlue, Color.White, screen * 0.5f, screen);

            foreach (Entity e in this.m_sceneManager)
            {
                Boid b = e as Boid;
                // Leader is tested first, so a leading boid gets the leader drawing instead of the
                // plain one.
                if (b != null && b.Leader)
                    this.m_renderer.DrawLeaderBird(b);
                else if (b != null)
                    this.m_renderer.DrawEntity(b);
                else if (e is BlockEntity)
                    this.m_renderer.DrawCircle(e.Position, ((CircleCollision)e.Collision).Radius);
            }

            // The drawable components draw after the calls above.
            base.Draw(gameTime);
        }
    }
}
