/*
 * An enum with one member, other, which is 0 and the default.
 */
namespace PianoApp.Models.OSMD
{
    public enum DynamicEnum
    {
        other,
    }
}
