namespace PianoApp.Services
{
    /// <summary>
    /// The 3D piano game as the view models receive it.
    /// </summary>
    public interface IPianoGame
    {
    }
}
