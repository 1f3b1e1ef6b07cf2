/*
 * An empty SFZ MIDI controller interface and its empty implementation.
 */
namespace VisualPiano.Services
{
    public interface ISfzMidiController
    {
    }

    public class SfzMidiController : ISfzMidiController
    {
    }
}
