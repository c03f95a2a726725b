namespace TestBoids
{
    /// <summary>
    /// The main class.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        private static void Main(string[] args)
        {
            // Run blocks until the window closes; using then disposes the game's resources.
            using (var game = new MyGame())
                game.Run();
        }
    }
}
