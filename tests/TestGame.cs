using System;
using System.IO;
using System.Threading.Tasks;
using Microsoft.Xna.Framework;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// A game that runs its components for a number of frames, calling back after each of its
    /// updates and before each of its draws.
    /// </summary>
    class TestGame : Game
    {
        private readonly int m_frames;
        private int m_frame;

        public Action<int> OnUpdate;
        public Action<int> OnDraw;

        public TestGame(int frames)
        {
            m_frames = frames;
            Content.RootDirectory = "Content";
        }

        protected override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            m_frame++;
            if (OnUpdate != null) OnUpdate(m_frame);
            if (m_frame == m_frames) Exit();
        }

        protected override void Draw(GameTime gameTime)
        {
            if (OnDraw != null) OnDraw(m_frame);
            base.Draw(gameTime);
        }

        /// <summary>
        /// Runs a game with the given lines as standard input and gives what it wrote; fails when the
        /// game does not stop by itself.
        /// </summary>
        public static string Run(Game game, string input = "")
        {
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetIn(new StringReader(input));
            Console.SetOut(output);
            bool ended;
            try
            {
                Task running = Task.Run(game.Run);
                ended = running.Wait(TimeSpan.FromSeconds(20));
                game.Exit();
                running.Wait();
            }
            finally { Console.SetOut(console); }
            Assert.True(ended, "The game did not stop by itself.");
            return output.ToString();
        }
    }
}
