// A stand-in for the XNA Framework 3.1 (graphics): the device draws no pixels. It checks that a
// draw has what it needs, and each frame the text drawn with SpriteBatch.DrawString is written
// to standard output when it differs from the previous frame's.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace Microsoft.Xna.Framework.Graphics
{
    public enum PrimitiveType { LineList, TriangleList }
    public enum BufferUsage { None }
    public enum CullMode { None, CullCounterClockwiseFace }
    public enum SpriteBlendMode { Additive }
    public enum SpriteSortMode { Deferred }
    public enum SaveStateMode { SaveState }
    public enum VertexElementFormat { Vector2, Vector3, Color }

    public struct Color
    {
        public byte R;
        public byte G;
        public byte B;
        public byte A;

        public Color(byte r, byte g, byte b) { R = r; G = g; B = b; A = 255; }

        public static Color White { get { return new Color(255, 255, 255); } }
        public static Color Black { get { return new Color(0, 0, 0); } }
        public static Color Orange { get { return new Color(255, 165, 0); } }
        public static Color OrangeRed { get { return new Color(255, 69, 0); } }
        public static Color CornflowerBlue { get { return new Color(100, 149, 237); } }

        public Vector4 ToVector4() { return new Vector4(R / 255f, G / 255f, B / 255f, A / 255f); }
    }

    public class PresentationParameters
    {
        /// <summary>
        /// The size is always 800 by 600 here. In XNA these follow the device's settings, whose
        /// default size is the same.
        /// </summary>
        public int BackBufferWidth = 800;
        public int BackBufferHeight = 600;
    }

    public class RenderState
    {
        public bool DepthBufferEnable = true;
        public CullMode CullMode = CullMode.CullCounterClockwiseFace;
    }

    public class VertexStream
    {
        internal VertexBuffer Source;

        /// <summary>
        /// The offset and stride are ignored. XNA reads vertices from that offset with the given
        /// stride.
        /// </summary>
        public void SetSource(VertexBuffer vb, int offsetInBytes, int vertexStride) { Source = vb; }
    }

    public class VertexStreamCollection
    {
        private readonly VertexStream[] m_streams = { new VertexStream() };

        public VertexStream this[int index] { get { return m_streams[index]; } }
    }

    public class GraphicsDevice
    {
        private readonly PresentationParameters m_presentationParameters = new PresentationParameters();
        private readonly RenderState m_renderState = new RenderState();
        private readonly VertexStreamCollection m_vertices = new VertexStreamCollection();
        private readonly StringBuilder m_text = new StringBuilder();
        private string m_shownText = "";

        public PresentationParameters PresentationParameters { get { return m_presentationParameters; } }
        public RenderState RenderState { get { return m_renderState; } }
        public VertexStreamCollection Vertices { get { return m_vertices; } }
        public VertexDeclaration VertexDeclaration { get; set; }
        public IndexBuffer Indices { get; set; }

        public void Clear(Color color) { }

        public void DrawIndexedPrimitives(PrimitiveType primitiveType, int baseVertex, int minVertexIndex, int numVertices, int startIndex, int primitiveCount)
        {
            if (VertexDeclaration == null || m_vertices[0].Source == null || Indices == null)
                throw new InvalidOperationException("A vertex declaration, a vertex source and an index buffer must be set before drawing.");
        }

        internal void AddText(string text) { m_text.AppendLine(text); }

        /// <summary>
        /// Ends the frame: its text goes to standard output when it changed.
        /// </summary>
        internal void Present()
        {
            string text = m_text.ToString();
            m_text.Clear();
            if (text != m_shownText)
                Console.Write(text);
            m_shownText = text;
        }
    }

    public class Texture2D
    {
        private readonly int m_width;
        private readonly int m_height;

        private Texture2D(int width, int height) { m_width = width; m_height = height; }

        public int Width { get { return m_width; } }
        public int Height { get { return m_height; } }

        /// <summary>
        /// Width and height come from the PNG header (IHDR).
        /// </summary>
        internal static Texture2D FromPng(string path)
        {
            byte[] bytes = File.ReadAllBytes(path);
            if (bytes.Length < 24 || Encoding.ASCII.GetString(bytes, 12, 4) != "IHDR")
                throw new InvalidDataException(path + " is not a PNG file.");
            return new Texture2D(BinaryPrimitives.ReadInt32BigEndian(bytes.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(bytes.AsSpan(20)));
        }
    }

    public class SpriteFont
    {
        private SpriteFont() { }

        internal static SpriteFont FromFile(string path)
        {
            // This only checks that the file parses as XML and reads no glyphs, unlike an XNA font
            // built from it.
            XDocument.Load(path);
            return new SpriteFont();
        }
    }

    /// <summary>
    /// Begin and End, called in turn.
    /// </summary>
    internal class BeginEnd
    {
        private bool m_begun;

        internal void Begin()
        {
            if (m_begun)
                throw new InvalidOperationException("End must be called before Begin is called again.");
            m_begun = true;
        }

        internal void CheckBegun()
        {
            if (!m_begun)
                throw new InvalidOperationException("Begin must be called first.");
        }

        internal void End()
        {
            CheckBegun();
            m_begun = false;
        }
    }

    public class SpriteBatch
    {
        private readonly GraphicsDevice m_device;
        private readonly BeginEnd m_batch = new BeginEnd();

        public SpriteBatch(GraphicsDevice graphicsDevice) { m_device = graphicsDevice; }

        public void Begin() { m_batch.Begin(); }
        /// <summary>
        /// All three modes are ignored, and RenderState is left as it was. XNA's SpriteBatch
        /// changes render states such as depth buffering and culling, and with
        /// SaveStateMode.SaveState it restores them at End.
        /// </summary>
        public void Begin(SpriteBlendMode blendMode, SpriteSortMode sortMode, SaveStateMode stateMode) { m_batch.Begin(); }

        public void Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color) { m_batch.CheckBegun(); }

        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color)
        {
            m_batch.CheckBegun();
            m_device.AddText(text);
        }

        public void End() { m_batch.End(); }
    }

    public class EffectParameter
    {
        private object m_value;

        public void SetValue(Matrix value) { m_value = value; }
        public void SetValue(Vector2 value) { m_value = value; }
        public void SetValue(Vector4 value) { m_value = value; }
        public void SetValue(float value) { m_value = value; }
        public void SetValue(Texture2D value) { m_value = value; }

        public Matrix GetValueMatrix() { return (Matrix)m_value; }
        public Vector2 GetValueVector2() { return (Vector2)m_value; }
        public Vector4 GetValueVector4() { return (Vector4)m_value; }
        public float GetValueSingle() { return (float)m_value; }
        public Texture2D GetValueTexture2D() { return (Texture2D)m_value; }
    }

    public class EffectParameterCollection
    {
        private readonly Dictionary<string, EffectParameter> m_parameters = new Dictionary<string, EffectParameter>();

        internal void Add(string name) { m_parameters[name] = new EffectParameter(); }

        /// <summary>
        /// Null for a name the effect does not declare.
        /// </summary>
        public EffectParameter this[string name]
        {
            get
            {
                EffectParameter parameter;
                m_parameters.TryGetValue(name, out parameter);
                return parameter;
            }
        }
    }

    public class EffectPass
    {
        private readonly BeginEnd m_pass = new BeginEnd();

        public void Begin() { m_pass.Begin(); }
        public void End() { m_pass.End(); }
    }

    public class EffectTechnique
    {
        private readonly List<EffectPass> m_passes = new List<EffectPass>();

        public List<EffectPass> Passes { get { return m_passes; } }
    }

    public class Effect
    {
        private static readonly Regex Parameter = new Regex(
            @"^\s*(?:(?:uniform|shared|extern)\s+)*(?:float\d?(?:x\d)?|half\d?|int\d?|bool|matrix|texture\w*|sampler\w*)\s+(\w+)\s*(?:[:=][^;]*)?$");

        private readonly EffectParameterCollection m_parameters = new EffectParameterCollection();
        private readonly EffectTechnique m_currentTechnique = new EffectTechnique();
        private readonly BeginEnd m_effect = new BeginEnd();

        private Effect() { }

        public EffectParameterCollection Parameters { get { return m_parameters; } }
        public EffectTechnique CurrentTechnique { get { return m_currentTechnique; } }

        /// <summary>
        /// The parameters are the declarations outside any braces; the passes, those of the file.
        /// </summary>
        internal static Effect FromFile(string path)
        {
            string source = Regex.Replace(File.ReadAllText(path), @"//[^\n]*|/\*.*?\*/", "", RegexOptions.Singleline);
            Effect effect = new Effect();
            StringBuilder outside = new StringBuilder();
            int depth = 0;
            foreach (char c in source)
            {
                if (c == '{' && depth++ == 0)
                    outside.Append(';');
                else if (c == '}')
                    depth--;
                else if (depth == 0)
                    outside.Append(c);
            }
            foreach (string statement in outside.ToString().Split(';'))
            {
                Match match = Parameter.Match(statement);
                if (match.Success)
                    effect.m_parameters.Add(match.Groups[1].Value);
            }
            // This counts the passes of every technique in the file. XNA's CurrentTechnique starts
            // as the first technique and has only its own passes.
            foreach (Match pass in Regex.Matches(source, @"\bpass\s+\w+"))
                effect.m_currentTechnique.Passes.Add(new EffectPass());
            return effect;
        }

        public void Begin() { m_effect.Begin(); }
        public void End() { m_effect.End(); }
    }

    public class VertexBuffer
    {
        private Array m_data;

        /// <summary>
        /// The device, vertex type, element count and usage are ignored, and SetData keeps a copy
        /// of any array. An XNA buffer gets its size here, and SetData must fit it.
        /// </summary>
        public VertexBuffer(GraphicsDevice graphicsDevice, Type vertexType, int elementCount, BufferUsage usage) { }

        public void SetData<T>(T[] data) where T : struct { m_data = (T[])data.Clone(); }

        public void GetData<T>(T[] data) where T : struct { Array.Copy(m_data, data, data.Length); }
    }

    public class IndexBuffer
    {
        private Array m_data;

        public IndexBuffer(GraphicsDevice graphicsDevice, Type indexType, int elementCount, BufferUsage usage) { }

        public void SetData<T>(T[] data) where T : struct { m_data = (T[])data.Clone(); }

        public void GetData<T>(T[] data) where T : struct { Array.Copy(m_data, data, data.Length); }
    }

    public struct VertexElement
    {
        public short Stream;
        public short Offset;
        public VertexElementFormat VertexElementFormat;

        public VertexElement(short stream, short offset, VertexElementFormat elementFormat)
        {
            Stream = stream;
            Offset = offset;
            VertexElementFormat = elementFormat;
        }
    }

    public class VertexDeclaration
    {
        private readonly VertexElement[] m_elements;

        public VertexDeclaration(GraphicsDevice graphicsDevice, VertexElement[] elements) { m_elements = elements; }

        /// <summary>
        /// The end of the stream's last element, in bytes.
        /// </summary>
        public int GetVertexStrideSize(int stream)
        {
            int stride = 0;
            foreach (VertexElement element in m_elements)
                if (element.Stream == stream)
                    stride = Math.Max(stride, element.Offset + (element.VertexElementFormat == VertexElementFormat.Color ? 4 : element.VertexElementFormat == VertexElementFormat.Vector2 ? 8 : 12));
            return stride;
        }
    }

    public struct VertexPositionColor
    {
        public Vector3 Position;
        public Color Color;

        public VertexPositionColor(Vector3 position, Color color) { Position = position; Color = color; }

        public static readonly VertexElement[] VertexElements =
        {
            new VertexElement(0, 0, VertexElementFormat.Vector3),
            new VertexElement(0, 12, VertexElementFormat.Color),
        };
    }

    public struct VertexPositionNormalTexture
    {
        public Vector3 Position;
        public Vector3 Normal;
        public Vector2 TextureCoordinate;

        public VertexPositionNormalTexture(Vector3 position, Vector3 normal, Vector2 textureCoordinate)
        {
            Position = position;
            Normal = normal;
            TextureCoordinate = textureCoordinate;
        }

        public static readonly VertexElement[] VertexElements =
        {
            new VertexElement(0, 0, VertexElementFormat.Vector3),
            new VertexElement(0, 12, VertexElementFormat.Vector3),
            new VertexElement(0, 24, VertexElementFormat.Vector2),
        };
    }
}
