/*
 * xUnit tests check the engine's renderer, components, sprites, meshes, effect wrappers, cameras
 * and point light against fixed numbers. Drawing and component tests run a TestGame, draw in its
 * OnDraw hook and read results in OnUpdate with the frame number; the asserts expect LastFrameInfo
 * to describe the frame drawn before the update that reads it. Other tests build objects directly,
 * feed them GameTime values by hand and check what comes out. SpriteTests.Content supplies the
 * ContentManager that the sprite and effect tests load assets from.
 */
using System;
using System.Collections.Generic;
using Evvivan.Components;
using Evvivan.Graphics;
using Evvivan.Graphics.Effects;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Zombids.Graphics;
using Xunit;

namespace Tests
{
    public class RendererTests
    {
        [Fact]
        public void DrawsSpritesHudFullScreenAndEffectsAndCountsThemNextFrame()
        {
            TestGame game = new TestGame(2);
            BasicRenderer renderer = new BasicRenderer(game);
            game.Components.Add(renderer);
            FrameInfo counted = null;
            Matrix fullScreen = Matrix.Identity;
            game.OnDraw = frame =>
            {
                Texture2D texture = game.Content.Load<Texture2D>("Sprites/Piaf");
                Sprite sprite = new StaticSprite(texture, new Vector2(50, 50));
                // These are four draws: a world sprite, a HUD sprite, a full-screen sprite and an
                // effect rectangle. The asserts count them as 4 meshes and 8 primitives, which is
                // two triangles each.
                renderer.DrawSprite(texture, new Rectangle(0, 0, 50, 50), Vector2.Zero, new Vector2(10, 10), 0.5f, 1f);
                renderer.DrawHUD(sprite, new Vector2(400, 300), 0f);
                renderer.DrawFullScreen(sprite, 0.5f);
                // This is read right after DrawFullScreen, while the SpriteEffect's World
                // parameter is expected to hold the full-screen transform.
                fullScreen = game.Content.Load<Effect>("Shaders/SpriteEffect").Parameters["World"].GetValueMatrix();
                renderer.DrawEffect(game.Content.Load<Effect>("Shaders/UniformEffect"), new Rectangle(0, 0, 10, 10), Vector2.Zero, new Vector2(10, 10));
            };
            // The value is overwritten on every update, so it ends holding what the last frame
            // saw, which is the previous frame's draw.
            game.OnUpdate = frame => counted = renderer.LastFrameInfo;

            TestGame.Run(game);

            Assert.Equal(4, counted.MeshCount);
            Assert.Equal(8, counted.PrimitiveCount);
            // The expected World maps the unit quad onto the screen. Corner (-1,-1) scales to
            // (-400,-300) and is translated to (0,0), and corner (1,1) becomes (800,600).
            Assert.Equal(Matrix.CreateScale(400f, 300f, 1f) * Matrix.CreateTranslation(new Vector3(400f, 300f, 0f)), fullScreen);
        }

        [Fact]
        public void LastFrameInfoHoldsThePreviousFrameWithoutCulledSprites()
        {
            TestGame game = new TestGame(3);
            BasicRenderer renderer = new BasicRenderer(game);
            game.Components.Add(renderer);
            int[] meshes = new int[4];
            game.OnDraw = frame =>
            {
                Sprite sprite = new StaticSprite(game.Content.Load<Texture2D>("Sprites/Piaf"), new Vector2(50, 50));
                renderer.DrawHUD(sprite, new Vector2(400, 300), 0f);
                // On frame 1 the second 50 px sprite sits wholly left of the screen at x -100.
                // Later, at (790,590), it still overlaps the screen.
                renderer.DrawHUD(sprite, frame == 1 ? new Vector2(-100, 300) : new Vector2(790, 590), 0f);
            };
            game.OnUpdate = frame => meshes[frame] = renderer.LastFrameInfo.MeshCount;

            TestGame.Run(game);

            // Index 0 is never written. Frame 1 sees nothing drawn yet, giving 0. Frame 2 sees
            // frame 1, where the second sprite was culled, giving 1. Frame 3 sees both sprites of
            // frame 2, giving 2.
            Assert.Equal(new[] { 0, 0, 1, 2 }, meshes);
        }
    }

    public class ComponentTests
    {
        [Fact]
        public void ShowsFramerateAndStatsAndKeepsTime()
        {
            TestGame game = new TestGame(30);
            StatsViewerComponent stats = new StatsViewerComponent(game);
            TimeComponent time = new TimeComponent(game);
            game.Components.Add(new FramerateComponent(game));
            game.Components.Add(stats);
            game.Components.Add(time);
            game.OnUpdate = frame => stats.SetEntryValue("Frame", frame.ToString());

            string shown = TestGame.Run(game);

            // On frame 1 the framerate still reads 0. By frame 30 the regex only requires a
            // nonzero rate.
            Assert.Contains("Framerate: 0\nFrame: 1\n", shown);
            Assert.Matches(@"Framerate: [1-9]\d*\nFrame: 30\n", shown);
            // Each step is expected to take a fixed 1000/60 ≈ 16.667 ms, so 30 frames total about
            // 500 ms.
            Assert.Equal(1000f / 60, time.ElapsedTime, 3);
            Assert.Equal(30 * 1000f / 60, time.TotalTime, 2);
        }

        [Fact]
        public void TwentyUpdatesOver400MillisecondsRead50()
        {
            FramerateComponent framerate = new FramerateComponent(new Game());
            // The first argument totals 20, 40, …, 400 ms, and the others stay zero.
            for (int i = 1; i <= 20; i++)
                framerate.Update(new GameTime(TimeSpan.FromMilliseconds(20 * i), TimeSpan.Zero, TimeSpan.Zero));

            // Twenty updates over 0.4 s gives 20 / 0.4 = 50 per second.
            Assert.Equal(50, framerate.Framerate);
        }

        [Fact]
        public void PausedTimeNeitherCountsNorRaisesItsEvent()
        {
            TimeComponent time = new TimeComponent(new Game());
            List<TimeSpan> raised = new List<TimeSpan>();
            time.TimeElapsedEvent += raised.Add;
            // Only the third argument is set, a 20 ms step. It is reused for both updates.
            GameTime step = new GameTime(TimeSpan.Zero, TimeSpan.Zero, TimeSpan.FromMilliseconds(20));

            time.Update(step);
            time.Paused = true;
            time.Update(step);

            // The first update adds 20 ms and raises the event once. The paused update sets
            // ElapsedTime to 0, leaves TotalTime at 20 and raises nothing.
            Assert.Equal(0f, time.ElapsedTime);
            Assert.Equal(20f, time.TotalTime);
            Assert.Equal(new[] { TimeSpan.FromMilliseconds(20) }, raised);
        }
    }

    public class SpriteTests
    {
        /// <summary>
        /// A fresh TestGame is made for each call only for its ContentManager, and no frames are
        /// run.
        /// </summary>
        internal static ContentManager Content() { return new TestGame(0).Content; }

        [Fact]
        public void SpritesPickTheirSourceRectangle()
        {
            Texture2D piaf = Content().Load<Texture2D>("Sprites/Piaf");
            SpriteSheet sheet = new SpriteSheet(piaf, new Vector2(50, 50), 8, 6);
            AnimatedSprite animated = new AnimatedSprite(piaf, new Vector2(50, 50), 8, 6, 100);
            StaticSprite whole = new StaticSprite(piaf, new Vector2(20, 20));

            sheet.SetSprite(7);
            animated.AddTime(TimeSpan.FromMilliseconds(350));
            // This is captured now because the next AddTime moves the origin.
            int heldFrame = (int)animated.TextureSourceOrigin.X;
            animated.AddTime(TimeSpan.FromMilliseconds(300));

            // Piaf is 400×50 (see whole.TextureSourceEnd). The expected origins fit six 50 px
            // frames: sprite 7 wraps to frame 1 (x 50). 350 ms at 100 ms a frame is frame 3 (x
            // 150), and 650 ms is frame 6, which wraps to 0.
            Assert.Equal(new Vector2(50, 0), sheet.TextureSourceOrigin);
            Assert.Equal(new Vector2(100, 50), sheet.TextureSourceEnd);
            Assert.Equal(150, heldFrame);
            Assert.Equal(Vector2.Zero, animated.TextureSourceOrigin);
            Assert.Equal(new Vector2(400, 50), whole.TextureSourceEnd);
        }

        [Fact]
        public void AnimationWithoutLoopHoldsItsLastFrame()
        {
            AnimatedSprite animated = new AnimatedSprite(Content().Load<Texture2D>("Sprites/Piaf"), new Vector2(50, 50), 8, 6, 100);
            animated.Loop = false;

            animated.AddTime(TimeSpan.FromMilliseconds(1000));

            // 1000 ms would reach frame 10, but without Loop the animation stays on frame 5, x
            // 250.
            Assert.Equal(new Vector2(250, 0), animated.TextureSourceOrigin);
        }
    }

    public class MeshTests
    {
        /// <summary>
        /// This is the z of the cross product of edges ab and ac. Its sign tells whether the
        /// triangle runs clockwise or counter-clockwise in the XY plane.
        /// </summary>
        static float Winding(VertexPositionNormalTexture[] vertices, short[] indices, int triangle)
        {
            Vector3 a = vertices[indices[3 * triangle]].Position, b = vertices[indices[3 * triangle + 1]].Position, c = vertices[indices[3 * triangle + 2]].Position;
            return (b.X - a.X) * (c.Y - a.Y) - (b.Y - a.Y) * (c.X - a.X);
        }

        [Fact]
        public void MeshesHoldTheirPrimitivesAndBoundingSpheres()
        {
            GraphicsDevice device = new GraphicsDevice();
            Mesh plan = new PlanMesh(device);
            Mesh circle = new CircleMesh(device);
            Mesh sphere = new BoundingSphereMesh(device);
            Mesh line = new LineMesh(device);
            VertexPositionNormalTexture[] planVertices = new VertexPositionNormalTexture[4];
            short[] planIndices = new short[6];
            plan.VertexBuffer.GetData(planVertices);
            plan.IndexBuffer.GetData(planIndices);
            VertexPositionColor[] circleVertices = new VertexPositionColor[circle.VerticesCount];
            // A line list uses two indices per primitive.
            short[] circleIndices = new short[2 * circle.PrimitiveCount];
            circle.VertexBuffer.GetData(circleVertices);
            circle.IndexBuffer.GetData(circleIndices);
            float circleLength = 0;
            for (int i = 0; i < circleIndices.Length; i += 2)
            {
                Vector3 a = circleVertices[circleIndices[i]].Position, b = circleVertices[circleIndices[i + 1]].Position;
                circleLength += Vector2.Distance(new Vector2(a.X, a.Y), new Vector2(b.X, b.Y));
            }

            Assert.Equal((PrimitiveType.TriangleList, 2, 4), (plan.PrimitiveType, plan.PrimitiveCount, plan.VerticesCount));
            Assert.Equal(Math.Sqrt(2), plan.BoundingSphere.Radius, 5);
            // Both triangles must wind the same way, or one would face away from the camera.
            Assert.Equal(Math.Sign(Winding(planVertices, planIndices, 0)), Math.Sign(Winding(planVertices, planIndices, 1)));
            Assert.Equal((PrimitiveType.LineList, 64, 128), (circle.PrimitiveType, circle.PrimitiveCount, circle.VerticesCount));
            // The 64 chords of a unit circle sum to 64·2·sin(π/64) ≈ 6.2807, within one decimal of
            // 2π ≈ 6.2832.
            Assert.Equal(2 * Math.PI, circleLength, 1);
            // These are three times the circle's 64 lines and 128 vertices.
            Assert.Equal((PrimitiveType.LineList, 192, 384), (sphere.PrimitiveType, sphere.PrimitiveCount, sphere.VerticesCount));
            Assert.Equal((PrimitiveType.LineList, 1, 2, 1f), (line.PrimitiveType, line.PrimitiveCount, line.VerticesCount, line.BoundingSphere.Radius));
        }

        [Fact]
        public void TransformedBoundingSphereMovesAndGrowsByTheLargestScale()
        {
            // With row vectors the scale is applied first. The centre (1,0,0) scales to (1,0,0)
            // and moves to (6,6,7). The radius 1 grows by the largest scale factor, 3.
            Matrix world = Matrix.CreateScale(1, 3, 2) * Matrix.CreateTranslation(new Vector3(5, 6, 7));

            BoundingSphere moved = MeshHelper.TransformBoundingSphere(new BoundingSphere(Vector3.UnitX, 1), world);

            Assert.Equal(new Vector3(6, 6, 7), moved.Center);
            Assert.Equal(3f, moved.Radius, 5);
        }
    }

    public class EffectTests
    {
        [Fact]
        public void WrappersSetTheirShadersParameters()
        {
            ContentManager content = SpriteTests.Content();
            Texture2D piaf = content.Load<Texture2D>("Sprites/Piaf");
            UniformEffect uniform = new UniformEffect(content.Load<Effect>("Shaders/UniformEffect"));
            SpriteEffect sprite = new SpriteEffect(content.Load<Effect>("Shaders/SpriteEffect"));
            WireFrameEffect wire = new WireFrameEffect(content.Load<Effect>("Shaders/WireFrame"));
            SkyEffect sky = new SkyEffect(content.Load<Effect>("Shaders/VerticalGradient"));
            EffectParameterCollection spriteParameters = sprite.Effect.Parameters;

            uniform.Color = Color.Orange;
            uniform.Projection = Matrix.CreateScale(2f);
            wire.WireColor = Color.Black;
            sky.TopColor = Color.White;
            sky.BottomColor = Color.OrangeRed;
            sprite.UVScale = new Vector2(0.125f, 1);
            sprite.UVOffset = new Vector2(0.5f, 0);
            sprite.Alpha = 0.25f;
            sprite.Texture = piaf;
            Texture2D spriteTexture = spriteParameters["Texture"].GetValueTexture2D();
            sprite.Texture = null;
            // The Texture parameter is cleared before each wrapper is built around the same
            // effect. This shows that DownSamplerEffect and EdgeEffect each set it themselves.
            new DownSamplerEffect(sprite.Effect).Texture = piaf;
            Texture2D downSampled = spriteParameters["Texture"].GetValueTexture2D();
            sprite.Texture = null;
            new EdgeEffect(sprite.Effect).Texture = piaf;

            // Color.Orange is (255,165,0) and OrangeRed is (255,69,0), so the channels are divided
            // by 255.
            Assert.Equal(new Vector4(1, 165 / 255f, 0, 1), uniform.Effect.Parameters["Color"].GetValueVector4());
            Assert.Equal(Matrix.CreateScale(2f), uniform.Effect.Parameters["Projection"].GetValueMatrix());
            Assert.Equal(new Vector4(0, 0, 0, 1), wire.Effect.Parameters["WireColor"].GetValueVector4());
            Assert.Equal(new Vector4(1, 1, 1, 1), sky.Effect.Parameters["TopColor"].GetValueVector4());
            Assert.Equal(new Vector4(1, 69 / 255f, 0, 1), sky.Effect.Parameters["BottomColor"].GetValueVector4());
            Assert.Equal(new Vector2(0.125f, 1), spriteParameters["UVScale"].GetValueVector2());
            Assert.Equal(new Vector2(0.5f, 0), spriteParameters["UVOffset"].GetValueVector2());
            Assert.Equal(0.25f, spriteParameters["Alpha"].GetValueSingle());
            Assert.Same(piaf, spriteTexture);
            Assert.Same(piaf, downSampled);
            Assert.Same(piaf, spriteParameters["Texture"].GetValueTexture2D());
        }
    }

    public class CameraTests
    {
        static ContainmentType Sees(Camera camera, float x, float y, float z)
        {
            // This uses a unit-radius sphere, so Disjoint means the whole sphere lies outside.
            return camera.Frustrum.Contains(new BoundingSphere(new Vector3(x, y, z), 1));
        }

        [Fact]
        public void CamerasSeeWhatIsInFrontOfThemOnly()
        {
            OrthoCam hud = new OrthoCam(new Vector2(0, 100), new Vector2(800, 600));
            TopDownCamera topDown = new TopDownCamera();
            topDown.Height = 100;
            topDown.SetPointOfInterest(new Vector3(500, 0, 50));
            OrbitCamera orbit = new OrbitCamera();
            orbit.SetPointOfInterest(new Vector3(0, 0, 10));
            orbit.Radius = 850;

            // The HUD camera is expected to cover x 0–800 and y 100–700. (400,50) lies above that
            // range, and (810,300) lies wholly past the right edge.
            Assert.Equal(ContainmentType.Contains, Sees(hud, 790, 690, 0));
            Assert.Equal(ContainmentType.Disjoint, Sees(hud, 400, 50, 0));
            Assert.Equal(ContainmentType.Disjoint, Sees(hud, 810, 300, 0));
            Assert.Equal(ContainmentType.Contains, Sees(topDown, 500, 0, 0));
            Assert.Equal(ContainmentType.Disjoint, Sees(topDown, 0, 0, 0));
            Assert.Equal(ContainmentType.Disjoint, Sees(topDown, 500, 0, 150));
            Assert.Equal(ContainmentType.Contains, Sees(orbit, 0, 0, 10));
            // (0,0,870) is 860 from the point of interest, farther than the 850 radius, and is
            // expected to be unseen.
            Assert.Equal(ContainmentType.Disjoint, Sees(orbit, 0, 0, 870));
        }
    }

    public class LightTests
    {
        [Fact]
        public void EffectiveRadiusShrinksWithTheCutOutThreshold()
        {
            PointLight light = new PointLight();
            light.LightExponent = 2;
            light.LightRadius = 10;
            light.LightFallOffRadius = 2;
            float uncut = light.EffectiveRadius;

            light.CutOutThreshold = 0.01f;

            Assert.Equal(10f, uncut, 5);
            // Setting a 0.01 cut-out threshold is expected to shrink the effective radius from the
            // full 10 to 9.2.
            Assert.Equal(9.2f, light.EffectiveRadius, 5);
        }
    }
}
