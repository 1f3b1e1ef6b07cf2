/*
 * Sheet metadata that holds only the Divisions count.
 */
namespace PianoApp.Models.OSMD
{
    public class OSMDMetaInfo
    {
        public int Divisions { get; set; }
    }
}
