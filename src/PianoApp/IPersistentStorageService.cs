namespace PianoApp
{
    /// <summary>
    /// Platform service registered for the DependencyService: the app's data folder.
    /// </summary>
    public interface IPersistentStorageService
    {
        string GetRootPath();
    }
}
