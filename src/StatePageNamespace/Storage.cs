using System.Collections.ObjectModel;
using System.IO;
using PianoApp.Models;
using PianoApp.ViewModels;

namespace StatePageNamespace
{
    /// <summary>
    /// The app's state shared by the pages: the history list, the values the main page binds to,
    /// and the tracks saved into the app's data folder.
    /// </summary>
    public static class Storage
    {
        /// <summary>
        /// Lock object for code that must not run at the same time as the history's handlers.
        /// </summary>
        public static readonly object Tag = new object();

        /// <summary>
        /// The history list that HistoryView shows.
        /// </summary>
        public static ObservableCollection<Track> ValidTracks { get; } = new ObservableCollection<Track>();

        public static Relay Relay { get; } = new Relay();

        public static Settings Settings { get; } = new Settings();

        /// <summary>
        /// No scaling values are kept in these files, so there is nothing to save.
        /// </summary>
        public static void SaveScalingValues()
        {
        }

        /// <summary>
        /// Copies the file into the "tracks" folder of the app's data folder, where the imports
        /// are listed from.
        /// </summary>
        public static void SaveTrack(string path)
        {
            var target = Path.GetFullPath(PathsVM.LocalPath(Path.GetFileName(path)));
            Directory.CreateDirectory(Path.GetDirectoryName(target));

            if (Path.GetFullPath(path) != target)
                File.Copy(path, target, true);
        }
    }
}
