/*
 * Counts frames in Update and, every NB_FRAME_SAMPLE frames, turns the real time since the
 * previous sample into a frames-per-second figure kept in Framerate. Draw writes that figure as
 * white text using the sprite batch and font created in Initialize, so Initialize must run before
 * the first Draw.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Evvivan.Components
{
    public class FramerateComponent : DrawableGameComponent, IFramerateService
    {
        protected SpriteBatch m_spriteBatch;
        protected SpriteFont m_spriteFont;

        protected Vector2 m_position;


        protected int m_currentFrame;
        /// <summary>
        /// Real time at the end of the previous sample; it starts at zero, so the first figure is
        /// measured from the start of the game.
        /// </summary>
        protected TimeSpan m_referenceTime;

        protected int m_framerate;
        public int Framerate { get { return m_framerate; } }

        /// <summary>
        /// Frames per sample; Framerate changes only once per this many updates.
        /// </summary>
        protected int NB_FRAME_SAMPLE = 20;

        public FramerateComponent(Game game)
            : base(game)
        {
            this.m_currentFrame = 0;
            this.m_framerate = 0;
            this.m_position = new Vector2(5, 5);

            // Only this constructor registers the component as a service; the positioned
            // constructor below does not.
            game.Services.AddService(typeof(FramerateComponent), this);
        }

        public FramerateComponent(Game game, Vector2 position)
            : base(game)
        {
            this.m_currentFrame = 0;
            this.m_framerate = 0;
            this.m_position = position;
        }

        public override void Initialize()
        {
            this.m_spriteBatch = new SpriteBatch(this.Game.GraphicsDevice);
            this.m_spriteFont = this.Game.Content.Load<SpriteFont>("fpsFont");

            base.Initialize();
        }

        public override void Update(GameTime gameTime)
        {
            m_currentFrame++;
            if (m_currentFrame == NB_FRAME_SAMPLE)
            {
                // Whole milliseconds spent on the sample; with 20 frames taking 333 ms, the next
                // line gives 20 / 333 * 1000 = 60.06, truncated to 60.
                int time = (int)(gameTime.TotalRealTime.TotalMilliseconds - m_referenceTime.TotalMilliseconds);
                m_framerate = (int)(NB_FRAME_SAMPLE / (float)time * 1000);
                m_referenceTime = gameTime.TotalRealTime;
                m_currentFrame = 0;
            }


            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            m_spriteBatch.Begin(SpriteBlendMode.Additive, SpriteSortMode.Deferred, SaveStateMode.SaveState);
            m_spriteBatch.DrawString(m_spriteFont, "Framerate: " + this.Framerate, m_position, Color.White);
            m_spriteBatch.End();

            base.Update(gameTime);
        }
    }
}
