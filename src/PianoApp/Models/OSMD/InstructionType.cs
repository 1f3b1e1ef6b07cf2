/*
 * An enum with one member, DynamicDynamics, which is 0 and the default.
 */
namespace PianoApp.Models.OSMD
{
    public enum InstructionType
    {
        DynamicDynamics,
    }
}
