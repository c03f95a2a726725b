namespace Evvivan.Components
{
    /// <summary>
    /// Gives the measured number of updates per second.
    /// </summary>
    public interface IFramerateService
    {
        int Framerate { get; }
    }
}
