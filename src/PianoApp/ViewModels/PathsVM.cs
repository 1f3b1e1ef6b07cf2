using System.IO;
using Xamarin.Forms;

namespace PianoApp.ViewModels
{
    /// <summary>
    /// The files of a track live in the app's data folder: the MIDI file under its own name in the
    /// "tracks" folder, the music sheet made from it in the "cache" folder.
    /// </summary>
    public static class PathsVM
    {
        static string RootPath => DependencyService.Get<IPersistentStorageService>().GetRootPath();

        public static string LocalPath(string filename) => filename == null ? null : Path.Combine(RootPath, "tracks", filename);

        public static string CachedFile(string filename) => filename == null ? null : Path.Combine(RootPath, "cache", Path.ChangeExtension(filename, ".musicxml"));
    }
}
