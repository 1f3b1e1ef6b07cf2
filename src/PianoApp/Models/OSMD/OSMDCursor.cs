/*
 * One cursor position, held as a normalized timestamp of type double.
 */
namespace PianoApp.Models.OSMD
{
    public class OSMDCursor
    {
        public double NormalizedTimeStamp { get; set; }
    }
}
