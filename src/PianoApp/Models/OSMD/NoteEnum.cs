/*
 * An enum with no named members; its default 0 has no name.
 */
namespace PianoApp.Models.OSMD
{
    public enum NoteEnum
    {
    }
}
