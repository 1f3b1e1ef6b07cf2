namespace PianoApp.Models
{
    /// <summary>
    /// The genres offered when importing a track (ImportViewModel.Genres).
    /// </summary>
    public enum Genre
    {
        Classical,
        Jazz,
        Pop,
        Rock,
        Soundtrack,
        Other
    }
}
