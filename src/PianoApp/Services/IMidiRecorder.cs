namespace PianoApp.Services
{
    /// <summary>
    /// The recorder as the view models receive it.
    /// </summary>
    public interface IMidiRecorder
    {
    }

    public enum RecorderState
    {
        None,
        Recording,
        Paused,
        Stopped
    }
}
