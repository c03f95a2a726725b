/*
 * Tests the flock game from two sides. GameTests runs the whole game, usually as a ShortGame that
 * stops itself after a set number of updates, through TestGame.Run, which feeds scripted lines
 * (Escape, click, mouse) as standard input and returns what the game wrote to the console. The
 * tests then read the state left behind. FlockTests builds a bare SceneManager with a factory and
 * drives boids, steering and the grid directly, with no window.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using TestBoids;
using TestBoids.Collisions;
using TestBoids.Entities;
using TestBoids.Gameplay;
using TestBoids.Graphic;
using TestBoids.Scene;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The game, stopped after a number of frames, with hooks after its Initialize and its Draw.
    /// </summary>
    class ShortGame : MyGame
    {
        /// <summary>
        /// Number of updates after which the game exits itself.
        /// </summary>
        private readonly int m_frames;
        private int m_frame;

        public Action OnInitialize;
        public Action OnDraw;

        public ShortGame(int frames) { m_frames = frames; }

        public BirdsRenderer Renderer { get { return m_renderer; } }

        /// <summary>
        /// Runs OnInitialize after base.Initialize, so the hook sees whatever state the base
        /// Initialize left, such as the scene's factory used to add entities.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            if (OnInitialize != null) OnInitialize();
        }

        protected override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            // Exits on the update that brings the count to m_frames. With m_frames zero or
            // negative the count never matches, so TestGame.Run gives up after 20 seconds and
            // fails.
            if (++m_frame == m_frames) Exit();
        }

        protected override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
            if (OnDraw != null) OnDraw();
        }
    }

    /// <summary>
    /// Every test here swaps the process-wide Console through TestGame.Run, which is why the
    /// assembly turns off parallel test runs.
    /// </summary>
    public class GameTests
    {
        /// <summary>
        /// The flock's boids stand 30 apart in rows of 4 from (60, 250); the first one leads.
        /// </summary>
        static Boid FlockBoid(MyGame game, int i) { return (Boid)game.SceneManager.Grid.EntityList[i]; }

        [Fact]
        public void StartsShowsItsSceneAndQuitsOnEscape()
        {
            // The only input is Escape, so the game must quit on it; otherwise Run times out and
            // fails.
            string shown = TestGame.Run(new MyGame(), "Escape\n");

            Assert.StartsWith("Framerate: 0\nEntities: 19\nCells: 12\n", shown);
        }

        [Fact]
        public void HudShowsTheFramerateAndTheLastFramesDrawCounts()
        {
            string shown = TestGame.Run(new ShortGame(25));

            // After 25 frames the framerate must be non-zero, unlike the first frame, which shows
            // 0.
            Assert.Matches(@"Framerate: [1-9]\d*\nEntities: 19\nCells: 12\nLast frame: ModelCount: 0\nMeshCount: 4\nPrimitiveCount: 194\n", shown);
        }

        [Fact]
        public void ClickedBoidLeadsTowardThePointer()
        {
            ShortGame game = new ShortGame(60);

            TestGame.Run(game, "click 90 280\nmouse 90 100\n");

            // Index 5 is row 1, column 1 of the rows of 4: (60 + 30, 250 + 30) = (90, 280), the
            // clicked point.
            Boid clicked = FlockBoid(game, 5);
            Assert.Same(clicked, game.SceneManager.SelectedEntity);
            Assert.True(clicked.Leader);
            // The pointer is above the boid's start at y 280, so the leader must have moved up by
            // at least half a unit.
            Assert.True(clicked.Position.Y < 279.5f, "Y: " + clicked.Position.Y);
        }

        [Fact]
        public void ANewSelectionEndsTheFormerAndAClickOnNothingKeepsIt()
        {
            ShortGame game = new ShortGame(10);

            // The second click lands on boid 15, at row 3, column 3, which is (150, 340). The
            // third click, at (400, 50), hits nothing and must leave boid 15 selected.
            TestGame.Run(game, "click 90 280\nclick 150 340\nclick 400 50\n");

            Assert.False(FlockBoid(game, 5).Leader);
            Assert.True(FlockBoid(game, 15).Leader);
            Assert.Same(FlockBoid(game, 15), game.SceneManager.SelectedEntity);
        }

        [Fact]
        public void BoidOnABlockDiesFallsAndLeavesTheSceneBelowTheScreen()
        {
            ShortGame game = new ShortGame(90);
            Boid low = null, high = null;
            game.OnInitialize = () =>
            {
                EntityFactory factory = game.SceneManager.Factory;
                // Each boid starts 5 below the centre of a block. The low pair sits near the
                // bottom, so its dead boid falls out of the scene, while the high one is still
                // falling at (0, 4.5).
                factory.CreateBlock(new Vector2(300, 590), 15);
                factory.CreateBlock(new Vector2(300, 200), 15);
                low = factory.CreateBoid(new Vector2(300, 595));
                high = factory.CreateBoid(new Vector2(300, 205));
            };

            TestGame.Run(game);

            Assert.False(low.isAlive || high.isAlive);
            Assert.Equal(new Vector2(0, 4.5f), high.Speed);
            Assert.DoesNotContain(low, game.SceneManager.Grid.EntityList);
            Assert.Contains(high, game.SceneManager.Grid.EntityList);
        }

        [Fact]
        public void ViewScrollsAndConvertsWorldAndScreenPoints()
        {
            ShortGame game = new ShortGame(60);

            TestGame.Run(game);

            SceneManager scene = game.SceneManager;
            // After 60 frames the camera has scrolled to x 6, checked to three decimals, and the
            // renderer's camera must match the scene's.
            Assert.Equal(6f, scene.CameraPosition.X, 3);
            Assert.Equal(scene.CameraPosition, game.Renderer.CameraPosition);
            // Only x shifts by the camera, so a world point maps back to itself through the
            // renderer's round trip.
            Assert.Equal(new Vector2(100 - scene.CameraPosition.X, 20), scene.WorldToScreen(new Vector2(100, 20)));
            Assert.Equal(new Vector2(100, 20), game.Renderer.ScreenToWorld(game.Renderer.WorldToScreen(new Vector2(100, 20))));
        }

        [Fact]
        public void RendererDrawsShapesAndText()
        {
            ShortGame game = new ShortGame(3);
            game.OnDraw = () =>
            {
                game.Renderer.DrawLine(new Vector2(0, 0), new Vector2(10, 10));
                game.Renderer.DrawRectangle(new Vector2(0, 0), new Vector2(10, 10));
                game.Renderer.DrawCircle(new Vector2(0, 0), 3);
                game.Renderer.DrawText("Hello", Vector2.Zero, Color.White);
            };

            string shown = TestGame.Run(game);

            Assert.Contains("Hello\nFramerate: 0\n", shown);
            // Against the HUD test's baseline of 4 meshes and 194 primitives, the drawn line,
            // rectangle and circle add 6 meshes and 69 primitives.
            Assert.Contains("MeshCount: 10\nPrimitiveCount: 263\n", shown);
        }
    }

    public class FlockTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test starts with an empty scene.
        /// </summary>
        SceneManager m_scene = new SceneManager();

        public FlockTests() { m_scene.Factory = new EntityFactory(m_scene, null); }

        Boid Leader(float x, float y)
        {
            Boid b = m_scene.Factory.CreateBoid(new Vector2(x, y));
            b.Leader = true;
            return b;
        }

        [Fact]
        public void FollowerSteersForTheClosestLeaderAndMovesThroughTheGrid()
        {
            Boid near = Leader(200, 100);
            Leader(200, 220);
            Boid follower = m_scene.Factory.CreateBoid(new Vector2(150, 130));
            BoidManagerAlt manager = new BoidManagerAlt();
            manager.SceneManager = m_scene;

            for (int i = 0; i < 60; i++)
            {
                foreach (Entity e in m_scene)
                    ((Boid)e).SetGoal(e.Position + manager.GetFinalSpeed((Boid)e));
                m_scene.Update(1 / 60f);
            }

            // The leader at (200, 100) is about 58 from the follower, and the one at (200, 220)
            // about 103, so the nearer one must be picked.
            Assert.Same(near, follower.m_leader);
            Assert.True(follower.Position.X > 150 && follower.Position.Y < 130, "Position: " + follower.Position);
            Assert.Contains(follower, m_scene[new Point(3, 3)]);
        }

        [Fact]
        public void FollowerSeparatesOnlyFromBoidsWithinTheSeparationRadius()
        {
            Leader(160, 100);
            m_scene.Factory.CreateBoid(new Vector2(200, 140));
            Boid follower = m_scene.Factory.CreateBoid(new Vector2(100, 100));
            BoidManagerAlt manager = new BoidManagerAlt();
            manager.SceneManager = m_scene;

            Vector2 speed = manager.GetFinalSpeed(follower);

            // Both components are pinned to four decimals, so any change in the weighting of
            // separation, cohesion or leader pull shows up here.
            Assert.Equal(0.97014f + 6 - 9 * 0.25f - 6 * 0.25f + 3, speed.X, 4);
            Assert.Equal(0.24254f, speed.Y, 4);
        }

        [Fact]
        public void PixelCollidersMeetWhereTheirBoxesOverlap()
        {
            PixelCollision box = new PixelCollision(new Vector2(10, 10), new Vector2(0, 0));

            Assert.True(box.isCollideWith(new PixelCollision(new Vector2(10, 10), new Vector2(5, 5))));
            // A zero-size box at (3, 4) still counts as a hit. The (2, 2) box at (12, 0) lies
            // clear of the first one.
            Assert.True(box.isCollideWith(new PixelCollision(Vector2.Zero, new Vector2(3, 4))));
            Assert.False(box.isCollideWith(new PixelCollision(new Vector2(2, 2), new Vector2(12, 0))));
        }

        [Fact]
        public void OfTwoLeadersWithin10UnitsOneStopsLeading()
        {
            Boid first = Leader(100, 100);
            Boid second = Leader(108, 100);
            Boid apart = Leader(100, 111);

            m_scene.Update(0.01f);

            // Exactly one of the two leaders 8 apart keeps leading. The third is 11 from the first
            // and keeps its role.
            Assert.Equal(1, Convert.ToInt32(first.Leader) + Convert.ToInt32(second.Leader));
            Assert.True(apart.Leader);
        }

        [Fact]
        public void MaxSpeedBlendsDownTo2AndALeaderKeepsPaceWithTheCamera()
        {
            Boid alone = m_scene.Factory.CreateBoid(new Vector2(100, 100));
            Boid leader = Leader(100, 300);
            // One update with a leader raises the boid's top speed. After the leader is cleared,
            // each 1.5 s update blends it down, first to 4 and then to 2.
            alone.m_leader = leader;
            alone.Update(0);
            alone.m_leader = null;

            alone.Update(1.5f);
            float halfway = alone.MaxSpeed;
            alone.Update(1.5f);
            leader.Update(0);
            float behind = leader.MaxSpeed;
            m_scene.CameraPosition = new Vector2(-300, 0);
            leader.Update(0);

            Assert.Equal(4f, halfway, 4);
            Assert.Equal(2f, alone.MaxSpeed, 4);
            // The leader's limit is scaled by 1.4 at the starting camera and by 0.6 once the
            // camera moves to x -300.
            Assert.Equal(6f * 1.4f, behind, 4);
            Assert.Equal(6f * 0.6f, leader.MaxSpeed, 4);
        }

        [Fact]
        public void GridMovesEntitiesBetweenCellsAndFindsThemAcrossANegativeEdge()
        {
            Boid b = m_scene.Factory.CreateBoid(new Vector2(5, 5));

            // Moving from x 5 to -5 crosses into cell (-1, 0), and the emptied cell (0, 0) must
            // disappear from the keys.
            m_scene.UpdatePosition(b, new Vector2(-5, 5));

            Assert.Equal(new[] { new Point(-1, 0) }, m_scene.Grid.GridCells.Keys);
            // From (3, 5) the boid is 8 away, inside radius 10. From (6, 5) it is 11 away,
            // outside.
            Assert.Equal(new[] { b }, m_scene.FindInRadius(new Vector2(3, 5), 10));
            Assert.Empty(m_scene.FindInRadius(new Vector2(6, 5), 10));
        }

        [Fact]
        public void FindBoidInCellFindsTheBoidUnderAPointWithinItsRadius()
        {
            Boid b = m_scene.Factory.CreateBoid(new Vector2(100, 100));

            // (103, 102) is about 3.6 from the boid and hits it. (108, 100) is 8 away and misses
            // until the boid becomes a leader.
            Boid under = m_scene.FindBoidInCell(new Vector2(103, 102));
            Boid beside = m_scene.FindBoidInCell(new Vector2(108, 100));
            b.Leader = true;

            Assert.Same(b, under);
            Assert.Null(beside);
            Assert.Same(b, m_scene.FindBoidInCell(new Vector2(108, 100)));
        }
    }
}
