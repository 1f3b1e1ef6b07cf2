namespace PianoApp.Services
{
    /// <summary>
    /// MIDI file playback as it is registered and handed to the view models and the game.
    /// </summary>
    public interface IMidiService
    {
    }
}
