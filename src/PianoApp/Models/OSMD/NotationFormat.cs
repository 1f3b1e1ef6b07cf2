/*
 * An enum with one member, MusicXML, which is 0 and the default.
 */
namespace PianoApp.Models.OSMD
{
    public enum NotationFormat
    {
        MusicXML
    }
}
