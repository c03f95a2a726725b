// A stand-in for the XNA Framework 3.1 (input): standard input is the keyboard and mouse, one
// event a line: a Keys name holds that key down for one frame, "mouse X Y" moves the pointer to
// pixel X,Y, "click X Y" moves it there and holds the left button down for one frame.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace Microsoft.Xna.Framework.Input
{
    public enum Keys { Escape }

    public enum ButtonState { Released, Pressed }

    public struct KeyboardState
    {
        private readonly HashSet<Keys> m_down;

        internal KeyboardState(HashSet<Keys> down) { m_down = down; }

        public bool IsKeyDown(Keys key) { return m_down != null && m_down.Contains(key); }
    }

    public struct MouseState
    {
        private readonly int m_x;
        private readonly int m_y;
        private readonly ButtonState m_leftButton;

        internal MouseState(int x, int y, ButtonState leftButton) { m_x = x; m_y = y; m_leftButton = leftButton; }

        public int X { get { return m_x; } }
        public int Y { get { return m_y; } }
        public ButtonState LeftButton { get { return m_leftButton; } }
    }

    public static class Keyboard
    {
        public static KeyboardState GetState() { return new KeyboardState(new HashSet<Keys>(StandardInput.KeysDown)); }
    }

    public static class Mouse
    {
        public static MouseState GetState()
        {
            return new MouseState(StandardInput.X, StandardInput.Y, StandardInput.Clicked ? ButtonState.Pressed : ButtonState.Released);
        }
    }

    /// <summary>
    /// A reader beside the game loop queues the lines, so the loop never waits for input.
    /// </summary>
    internal static class StandardInput
    {
        private static readonly ConcurrentQueue<string> s_lines = new ConcurrentQueue<string>();
        private static TextReader s_source;

        internal static readonly HashSet<Keys> KeysDown = new HashSet<Keys>();
        internal static int X;
        internal static int Y;
        internal static bool Clicked;

        internal static void Listen(TextReader source)
        {
            if (source == s_source)
                return;
            s_source = source;
            s_lines.Clear();
            Thread reader = new Thread(() =>
            {
                string line;
                while ((line = source.ReadLine()) != null)
                    s_lines.Enqueue(line);
            });
            reader.IsBackground = true;
            reader.Start();
        }

        /// <summary>
        /// Takes the queued lines up to the first press, so that each press has a frame of its own;
        /// after a click, the button is up for one frame.
        /// </summary>
        internal static void NextFrame()
        {
            KeysDown.Clear();
            bool released = Clicked;
            Clicked = false;
            if (released)
                return;
            string line;
            while (KeysDown.Count == 0 && !Clicked && s_lines.TryDequeue(out line))
            {
                string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                Keys key;
                int x, y;
                if (words.Length == 3 && (words[0] == "mouse" || words[0] == "click")
                    && int.TryParse(words[1], out x) && int.TryParse(words[2], out y))
                {
                    X = x;
                    Y = y;
                    Clicked = words[0] == "click";
                }
                else if (words.Length == 1 && Enum.TryParse(words[0], out key))
                    KeysDown.Add(key);
            }
        }
    }
}
