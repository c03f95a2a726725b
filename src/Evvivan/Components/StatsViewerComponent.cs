/*
 * Keeps a set of named text statistics and draws them each frame as one block of "Name: Value"
 * lines at a fixed screen position. Each entry is held in two places: a list, whose insertion
 * order sets the display order, and a dictionary keyed by name for lookup. CreateNewEntry,
 * SetEntryValue and Reset keep those two collections in step. Initialize creates the sprite batch
 * and font that Draw needs.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Evvivan.Components
{
    public class StatsViewerComponent : DrawableGameComponent
    {
        /// <summary>
        /// Insertion-ordered entries that Draw walks; it must hold the same entries as
        /// m_entriesByName.
        /// </summary>
        protected ICollection<StatsEntry> m_entries;
        protected IDictionary<string, StatsEntry> m_entriesByName;

        protected SpriteBatch m_spriteBatch;
        protected SpriteFont m_spriteFont;

        protected Vector2 m_position;

        public StatsViewerComponent(Game game)
            : base(game)
        {
            this.m_position = new Vector2(40, 40);
            this.m_entries = new List<StatsEntry>();
            this.m_entriesByName = new Dictionary<string, StatsEntry>();

            // Only this constructor registers the component as a service.
            game.Services.AddService(typeof(StatsViewerComponent), this);
        }

        public StatsViewerComponent(Game game, Vector2 position)
            : base(game)
        {
            this.m_position = position;
            this.m_entries = new List<StatsEntry>();
            this.m_entriesByName = new Dictionary<string, StatsEntry>();
        }

        /// <summary>
        /// A name paired with a display string; the value stays empty until it is set.
        /// </summary>
        public class StatsEntry
        {
            protected string m_Name;
            public string Name { get { return m_Name; } set { m_Name = value; } }

            protected string m_Value;
            public string Value { get { return m_Value; } set { m_Value = value; } }

            public StatsEntry(string name)
            {
                this.m_Name = name;
                this.Value = "";
            }
        }

        /// <summary>
        /// A name that is already present makes Dictionary.Add throw, so use SetEntryValue when the
        /// entry may already exist.
        /// </summary>
        public StatsEntry CreateNewEntry(string name)
        {
            StatsEntry entry = new StatsEntry(name);
            this.m_entries.Add(entry);
            this.m_entriesByName.Add(name, entry);

            return entry;
        }

        /// <summary>
        /// Creates the entry on first use, so callers can set values without registering names
        /// first; later calls overwrite the value in place.
        /// </summary>
        public void SetEntryValue(string name, string value)
        {
            if (!this.m_entriesByName.ContainsKey(name))
                this.CreateNewEntry(name);

            this.m_entriesByName[name].Value = value;
        }

        public override void Initialize()
        {
            this.m_spriteBatch = new SpriteBatch(this.Game.GraphicsDevice);
            this.m_spriteFont = this.Game.Content.Load<SpriteFont>("fpsFont");

            base.Initialize();
        }

        public void Reset()
        {
            // Both collections are cleared together so lookup and display stay consistent.
            m_entries.Clear();
            m_entriesByName.Clear();
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }

        private bool m_drawStats = true;
        public bool DrawStats { get { return m_drawStats; } set { m_drawStats = value; } }

        public override void Draw(GameTime gameTime)
        {
            // Lines follow creation order and each ends in a newline, for example "Boids: 42\n".
            string text = "";
            foreach (var entry in this.m_entries)
            {
                text += entry.Name + ": " + entry.Value + "\n";
            }

            if(DrawStats)
            {
                m_spriteBatch.Begin(SpriteBlendMode.Additive, SpriteSortMode.Deferred, SaveStateMode.SaveState);
                m_spriteBatch.DrawString(m_spriteFont, text, m_position, Color.White);
                m_spriteBatch.End();
            }

            base.Update(gameTime);
        }
    }
}
