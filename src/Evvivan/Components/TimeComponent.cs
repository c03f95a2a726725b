using System;
using Microsoft.Xna.Framework;

namespace Evvivan.Components
{
    /// <summary>
    /// Permet de récupérer et mettre à disposition le temps écoulé
    /// total ou entre chaque mise à jour du jeu.
    /// An application should instantiate and add to its
    /// Components collection only a single instance of this
    /// class.
    /// </summary>
    public class TimeComponent : GameComponent
    {
        /// <summary>
        /// Receives the game's elapsed time for the frame.
        /// </summary>
        public delegate void TimeWatcher(TimeSpan time);

        #region DECLARATIONS

        /// <summary>
        /// Temps total écoulé depuis le démarrage (en millisecondes)
        ///</summary>
        float m_totalTime = 0.0f;

        /// <summary>
        /// Temps écoulé depuis la dernière mise à jour (en millisecondes)
        ///</summary>
        float m_elapsedTime = 0.0f;

        /// <summary>
        /// Indique si le temps peut s'écouler ou non
        /// </summary>
        bool m_paused = false;

        private event TimeWatcher m_timeElapsedEvent;
        #endregion
        #region PROPERTIES

        public bool Paused
        {
            get { return m_paused; }
            set { m_paused = value; }
        }

        public float ElapsedTime
        {
            get { return m_elapsedTime; }
        }

        public float TotalTime
        {
            get { return m_totalTime; }
        }

        #endregion
        #region EVENTS

        public event TimeWatcher TimeElapsedEvent
        {
            add { m_timeElapsedEvent += value; }
            remove { m_timeElapsedEvent -= value; }
        }

        #endregion
        #region CONSTRUCTORS

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="game">Game object</param>
        public TimeComponent(Game game)
            : base(game)
        {
            game.Services.AddService(typeof(TimeComponent), this);
        }
        #endregion
        #region METHODS

        /// <summary>
        /// Detaches every subscriber to TimeElapsedEvent; the accumulated times are kept.
        /// </summary>
        public void Reset()
        {
            m_timeElapsedEvent = null;
        }

        /// <summary>
        /// Initializes the component
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// Updates the game's clock.
        /// Per-frame calculations involving time should use the totalTime
        /// and elapsedTime fields of this class rather than Game.TargetElapsedTime.
        /// </summary>
        /// <param name="gameTime">Time passed since the last call to Update.</param>
        public override void Update(GameTime gameTime)
        {
            // While paused, elapsed time reads zero, total time stops growing and no event is
            // raised.
            if (m_paused)
            {
                m_elapsedTime = 0.0f;
            }
            else
            {
                // Stored in milliseconds: a 60 Hz frame gives about 16.67.
                m_elapsedTime = (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                m_totalTime += m_elapsedTime;
                // gameTime has already been read above, so the null test here does not prevent a
                // failure on a null argument.
                if (gameTime != null && m_timeElapsedEvent != null)
                {
                    m_timeElapsedEvent(gameTime.ElapsedGameTime);
                }
            }
            base.Update(gameTime);
        }
        #endregion
    }
}
