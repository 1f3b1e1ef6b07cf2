/*
 * An imported track whose filename, title, artist and genre are fixed at construction. Its
 * same-named members hide Track's, so setting Id through an ImportedTrack reference leaves
 * Track.Id unchanged.
 */
namespace PianoApp.Models
{
    public class ImportedTrack : Track
    {
        readonly string filename, title, artist, genre;

        string id;

        public ImportedTrack(string filename, string title, string artist, string genre)
        {
            this.filename = filename;
            this.title = title;
            this.artist = artist;
            this.genre = genre;
        }

        public string Filename => filename;

        public string Title => title;

        public string Artist => artist;

        public string Genre => genre;

        public string Id { set => id = value; }
    }
}
