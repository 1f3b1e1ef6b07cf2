namespace VisualPiano.Helpers
{
    /// <summary>
    /// One region of a SoundFont file (SFZ extension), as SfzKeyMap hands it out by note.
    /// </summary>
    public class SfzRegion
    {
    }
}
