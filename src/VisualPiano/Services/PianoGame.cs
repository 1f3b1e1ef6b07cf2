using PianoApp.Services;

namespace VisualPiano.Services
{
    /// <summary>
    /// The 3D piano game is not in these files: this is only the game Bootstrap builds and hands
    /// to the view models, with the services it is made from.
    /// </summary>
    public class PianoGame : IPianoGame
    {
        public PianoGame(IResourceService resourceService, IAudioEngine audioEngine, ISfzMidiController sfzMidiController, IMidiService midiService, ISettings settings, IPurchaseManager purchaseManager)
        {
        }
    }
}
