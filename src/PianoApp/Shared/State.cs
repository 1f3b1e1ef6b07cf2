/*
 * An enumeration with three states: Play, Pause and Stop.
 */
namespace PianoApp.Shared
{
    public enum State
    {
        Play, Pause, Stop
    }
}
