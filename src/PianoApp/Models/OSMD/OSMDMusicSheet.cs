namespace PianoApp.Models.OSMD
{
    using System.Collections.Generic;

    /// <summary>
    /// A music sheet as the web view's sheet renderer describes it.
    /// </summary>
    public class OSMDMusicSheet
    {
        public OSMDMetaInfo MetaInfo { get; set; }
        public List<OSMDInstruction> Instructions { get; set; }
        public List<OSMDCursor> Cursors { get; set; }
        public double[] NormalizedTimeStamps { get; set; }
    }
}
