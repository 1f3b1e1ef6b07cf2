/*
 * Holds the editable details of a file being imported (filename, title, artist and genre) as
 * bindable values, along with the list of genre choices and two commands for the dialog buttons.
 * The caller supplies the starting text and two callbacks. The commands only forward to those
 * callbacks, so the caller decides what importing or cancelling does. Each setter writes through
 * SetValue, so bound views are notified when a value changes.
 */
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace PianoApp.ViewModels
{
    public partial class ImportViewModel : BindableObject
    {
        public ImportViewModel(string filename, string title, string artist, string genre, Action import, Action cancel)
        {
            this.Filename = filename;
            this.Title = title;
            this.Artist = artist;
            this.Genre = genre;
            // The genre choices are the member names of Models.Genre, one string per member, so
            // adding or renaming a member changes this list without any edit here.
            this.Genres = new ObservableCollection<string>(Enum.GetNames(typeof(Models.Genre)));
            // The command parameter is ignored, and each execution calls the callback given to the
            // constructor. A null callback throws only when the command runs, not at construction.
            this.ImportCommand = new Command((obj) => import());
            this.CancelCommand = new Command((obj) => cancel());
        }

        public ObservableCollection<string> Genres
        {
            get { return mGenres; }
            set { SetValue(GenresProperty, value); }
        }

        private void OnGenresChanged(string[] oldValue, string[] newValue)
        {
        }


        public string Filename
        {
            set { SetValue(FilenameProperty, value); }
        }

        private void OnFilenameChanged(string oldValue, string newValue)
        {
        }

        public string Title
        {
            set { SetValue(TitleProperty, value); }
        }

        private void OnTitleChanged(string oldValue, string newValue)
        {
        }

        public string Artist
        {
            set { SetValue(ArtistProperty, value); }
        }

        private void OnArtistChanged(string oldValue, string newValue)
        {
        }

        public string Genre
        {
            set { SetValue(GenreProperty, value); }
        }

        private void OnGenreChanged(string oldValue, string newValue)
        {
        }
    }
}
