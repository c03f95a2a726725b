// A stand-in for the XNA Framework 3.1 (the game loop): it draws no pixels; the console is the
// window and standard input the keyboard and mouse.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Xna.Framework
{
    public class GameTime
    {
        private readonly TimeSpan m_totalRealTime;
        private readonly TimeSpan m_totalGameTime;
        private readonly TimeSpan m_elapsedGameTime;

        public GameTime(TimeSpan totalRealTime, TimeSpan totalGameTime, TimeSpan elapsedGameTime)
        {
            m_totalRealTime = totalRealTime;
            m_totalGameTime = totalGameTime;
            m_elapsedGameTime = elapsedGameTime;
        }

        public TimeSpan TotalRealTime { get { return m_totalRealTime; } }
        public TimeSpan TotalGameTime { get { return m_totalGameTime; } }
        public TimeSpan ElapsedGameTime { get { return m_elapsedGameTime; } }
    }

    public class GameServiceContainer : IServiceProvider
    {
        private readonly Dictionary<Type, object> m_services = new Dictionary<Type, object>();

        public void AddService(Type type, object provider)
        {
            if (m_services.ContainsKey(type))
                throw new ArgumentException("A service of type " + type + " is already registered.");
            m_services.Add(type, provider);
        }

        public object GetService(Type type)
        {
            object provider;
            m_services.TryGetValue(type, out provider);
            return provider;
        }
    }

    public class GameComponent
    {
        private readonly Game m_game;

        public GameComponent(Game game) { m_game = game; }

        public Game Game { get { return m_game; } }

        public virtual void Initialize() { }
        public virtual void Update(GameTime gameTime) { }
    }

    public class DrawableGameComponent : GameComponent
    {
        public DrawableGameComponent(Game game) : base(game) { }

        public virtual void Draw(GameTime gameTime) { }
    }

    public class GameComponentCollection : List<GameComponent>
    {
    }

    public class GraphicsDeviceManager
    {
        /// <summary>
        /// The game argument is ignored and no service is registered. In XNA this manager registers
        /// itself as a service and creates the device, which Run does here.
        /// </summary>
        public GraphicsDeviceManager(Game game) { }
    }

    public class Game : IDisposable
    {
        private static readonly TimeSpan Step = TimeSpan.FromTicks(TimeSpan.TicksPerSecond / 60);

        private readonly GameServiceContainer m_services = new GameServiceContainer();
        private readonly GameComponentCollection m_components = new GameComponentCollection();
        private readonly ContentManager m_content = new ContentManager();
        private GraphicsDevice m_device;
        private volatile bool m_exiting;

        public GameServiceContainer Services { get { return m_services; } }
        public GameComponentCollection Components { get { return m_components; } }
        public ContentManager Content { get { return m_content; } }
        public GraphicsDevice GraphicsDevice { get { return m_device; } }

        /// <summary>
        /// Steps of 1/60 s, Update then Draw, paced to real time, until Exit.
        /// </summary>
        public void Run()
        {
            m_device = new GraphicsDevice();
            StandardInput.Listen(Console.In);
            Initialize();

            Stopwatch clock = Stopwatch.StartNew();
            TimeSpan total = TimeSpan.Zero;
            while (!m_exiting)
            {
                StandardInput.NextFrame();
                total += Step;
                GameTime gameTime = new GameTime(clock.Elapsed, total, Step);
                Update(gameTime);
                Draw(gameTime);
                m_device.Present();

                // This sleeps only when ahead. When behind, each loop still adds one 1/60 s step,
                // whereas XNA's fixed step calls Update several times to catch up.
                TimeSpan ahead = total - clock.Elapsed;
                if (ahead > TimeSpan.Zero)
                    Thread.Sleep(ahead);
            }
        }

        public void Exit() { m_exiting = true; }

        /// <summary>
        /// Components added while the others initialise are initialised too.
        /// </summary>
        protected virtual void Initialize()
        {
            for (int i = 0; i < m_components.Count; i++)
                m_components[i].Initialize();
        }

        protected virtual void Update(GameTime gameTime)
        {
            // All components run in list order. XNA skips disabled ones and orders by UpdateOrder.
            for (int i = 0; i < m_components.Count; i++)
                m_components[i].Update(gameTime);
        }

        protected virtual void Draw(GameTime gameTime)
        {
            for (int i = 0; i < m_components.Count; i++)
                (m_components[i] as DrawableGameComponent)?.Draw(gameTime);
        }

        public void Dispose() { }
    }
}
