// A stand-in for the XNA Framework 3.1 (content): there is no content pipeline, so an asset is
// read from its source file beside the program.
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Content
{
    public class ContentManager
    {
        private readonly Dictionary<string, object> m_loaded = new Dictionary<string, object>();
        private string m_rootDirectory = "";

        public string RootDirectory { get { return m_rootDirectory; } set { m_rootDirectory = value; } }

        /// <summary>
        /// Reads RootDirectory/assetName with the extension of T's source file (.png, .spritefont,
        /// .fx); the same name gives the same object.
        /// </summary>
        public T Load<T>(string assetName)
        {
            object asset;
            if (!m_loaded.TryGetValue(assetName, out asset))
            {
                string path = Path.Combine(AppContext.BaseDirectory, m_rootDirectory, assetName);
                if (typeof(T) == typeof(Texture2D))
                    asset = Texture2D.FromPng(path + ".png");
                else if (typeof(T) == typeof(SpriteFont))
                    asset = SpriteFont.FromFile(path + ".spritefont");
                else if (typeof(T) == typeof(Effect))
                    asset = Effect.FromFile(path + ".fx");
                else
                    throw new NotSupportedException("No source file format for " + typeof(T) + ".");
                m_loaded.Add(assetName, asset);
            }
            return (T)asset;
        }
    }
}
