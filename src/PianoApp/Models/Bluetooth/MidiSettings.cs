/*
 * A class with no members; its instances hold no state.
 */
namespace PianoApp.Models.Bluetooth
{
    public class MidiSettings
    {
    }
}
