namespace PianoApp.Models.OSMD
{
    /// <summary>
    /// The player of the sheet shown in the web view. The web view is not part of these files,
    /// so lighting keys here has nothing to draw on.
    /// </summary>
    public class MusicXmlPlayer
    {
        public int? Cursor { get; set; }

        public void LightKey(int trackIndex, int keyNumber)
        {
        }

        public void UnlightKey(int keyNumber)
        {
        }
    }
}
