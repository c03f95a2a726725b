/*
 * Describes a sprite as a texture, a source rectangle given by its origin and end corners in
 * texels, and a drawn size. StaticSprite uses the whole texture. SpriteSheet treats the texture as
 * one row of equal-width frames and moves the source rectangle to a chosen frame. AnimatedSprite
 * picks that frame from accumulated milliseconds.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Evvivan.Graphics
{
    public abstract class Sprite
    {
        protected Texture2D m_texture;
        public Texture2D Texture { get { return m_texture; } set { m_texture = value; } }

        /// <summary>
        /// Top-left corner of the source region in texels; TextureSourceEnd is the bottom-right
        /// corner, not a size.
        /// </summary>
        protected Vector2 m_origin;
        public Vector2 TextureSourceOrigin { get{ return m_origin;} set { m_origin = value; } }
        protected Vector2 m_end;
        public Vector2 TextureSourceEnd { get { return m_end; } set { m_end = value; } }

        protected Vector2 m_size;
        public Vector2 Size { get { return m_size; } set { m_size = value; } }
    }


    /// <summary>
    /// The whole texture, drawn at size.
    /// </summary>
    public class StaticSprite : Sprite
    {
        public StaticSprite(Texture2D texture, Vector2 size)
        {
            Texture = texture;
            this.TextureSourceOrigin = Vector2.Zero;
            this.TextureSourceEnd = new Vector2(texture.Width, texture.Height);
            Size = size;
        }
    }


    public class SpriteSheet : Sprite
    {
        /// <summary>
        /// Width of one frame and the full height of the texture.
        /// </summary>
        protected Vector2 m_spriteSize;
        public Vector2 SpriteSize 
        { 
            get { return m_spriteSize; } 
            set { m_spriteSize = value; } 
        }

        protected int m_totalSprites;
        /// <summary>
        /// Frame selection wraps at this count, so frames past it are skipped.
        /// </summary>
        protected int m_usedSprites;
        protected int m_currentSprite;

        public SpriteSheet(Texture2D texture, Vector2 size, int totalSprites, int usedSprites)
        {
            Texture = texture;
            m_totalSprites = totalSprites;
            m_usedSprites = usedSprites;
            m_currentSprite = 0;

            // Integer division: a 250-pixel strip of 8 frames gives 31-pixel frames.
            m_spriteSize.X = texture.Width / totalSprites;
            m_spriteSize.Y = texture.Height;

            this.TextureSourceOrigin = Vector2.Zero;
            this.TextureSourceEnd = SpriteSize;

            Size = size;
        }

        public void SetSprite(int i)
        {
            // Example: with 32-pixel frames and 6 used frames, SetSprite(10) picks frame 4, giving
            // origin (128, 0) and end (160, height).
            m_currentSprite = i % m_usedSprites;

			this.TextureSourceOrigin = Vector2.Zero + Vector2.UnitX * SpriteSize.X * m_currentSprite;
			this.TextureSourceEnd = this.TextureSourceOrigin + SpriteSize;
        }

        public void NextSprite()
        {
            // Wraps from the last used frame back to frame 0.
            SetSprite(m_currentSprite + 1);
        }
    }

    public class AnimatedSprite : SpriteSheet
    {
    	private bool m_loop = true;
    	public bool Loop { get { return m_loop; } set { m_loop = value; } }

        protected int m_frameTime;
        /// <summary>
        /// Milliseconds per frame; changing it selects the frame again.
        /// </summary>
        public int FrameTime { get { return m_frameTime; } set { m_frameTime = value; SpriteFromTime(); } }

        protected int m_totalTime;
        public int AnimationTime { get { return m_totalTime; } set { m_totalTime = value; SpriteFromTime(); } }


        public AnimatedSprite(Texture2D texture, Vector2 size, int totalSprites, int usedSprites, int frameTime)
            : base(texture, size, totalSprites, usedSprites)
        {
            // Set on the field, so no frame is selected here; the sheet starts at frame 0.
            m_frameTime = frameTime;
        }

        /// <summary>
        /// Accumulates through AnimationTime, so each call selects the frame again.
        /// </summary>
        public void AddTime(TimeSpan time)
        {
            this.AnimationTime += (int)time.TotalMilliseconds;
        }

        /// <summary>
        /// Example: FrameTime 100 ms and 750 ms elapsed give frame 7; with 5 used frames this shows
        /// frame 2 when looping, and holds the last frame, 4, when not looping.
        /// </summary>
        protected void SpriteFromTime()
        {
            int frame = m_totalTime / m_frameTime;
            int currentSprite = frame % m_usedSprites;

            if (!Loop && frame >= m_usedSprites)
            {
            	this.SetSprite(m_usedSprites - 1);
            }
            else
            {
            	this.SetSprite(currentSprite);
            }
        }
    }
}
