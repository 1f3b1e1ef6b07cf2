using System.IO;
using System.Threading.Tasks;
using PianoApp.Models;

namespace StatePageNamespace
{
    public static class Music
    {
        /// <summary>
        /// A track's cover is the PNG picture stored beside its file, named after the file and the
        /// size key; null when there is none.
        /// </summary>
        public static Task<string> GetTrackImageAsync(Track track, string sizeKey)
        {
            var image = Path.ChangeExtension(track.FilePath, null) + sizeKey + ".png";
            return Task.Run(() => File.Exists(image) ? image : null);
        }

        /// <summary>
        /// A track for a file: named after the file, with its path and its last change.
        /// </summary>
        public static Track TrackFromFilePath(string path) => new Track
        {
            Name = Path.GetFileNameWithoutExtension(path),
            Filename = Path.GetFileName(path),
            FilePath = path,
            DateModified = File.GetLastWriteTime(path),
        };
    }
}
