/*
 * An instruction's type, its dynamic marking and free text, all settable.
 */
namespace PianoApp.Models.OSMD
{
    public class OSMDInstruction
    {
        public InstructionType Type { get; set; }
        public DynamicEnum NoteDynamic { get; set; }
        public string Text { get; set; }
    }
}
