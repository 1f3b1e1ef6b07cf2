/*
 * Declares the import form's bindable properties: the genre list, the file name, the title, the
 * artist and the genre. Each one forwards a change to its own On...Changed handler with the old
 * and new values cast to the property's type. The genre list also caches the new collection in
 * mGenres.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace PianoApp.ViewModels
{
    public partial class ImportViewModel
    {
        public static readonly BindableProperty GenresProperty = BindableProperty.Create(nameof(Genres), typeof(ObservableCollection<string>), typeof(ImportViewModel), null,
            propertyChanged: (obj, oldValue, newValue) =>
            {
                var vm = (ImportViewModel)obj;
                // Set before the handler runs, so OnGenresChanged reading mGenres already sees the
                // new collection.
                vm.mGenres = (ObservableCollection<string>)newValue;
                // The handler gets array snapshots, not the collections; a null side stays null,
                // so the first set from the null default passes null as the old genres.
                vm.OnGenresChanged(((ObservableCollection<string>)oldValue)?.ToArray(), vm.mGenres?.ToArray());
            });

        public static readonly BindableProperty FilenameProperty = BindableProperty.Create(nameof(Filename), typeof(string), typeof(ImportViewModel), null,
            propertyChanged: (obj, oldValue, newValue) => ((ImportViewModel)obj).OnFilenameChanged((string)oldValue, (string)newValue));

        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(ImportViewModel), null,
            propertyChanged: (obj, oldValue, newValue) => ((ImportViewModel)obj).OnTitleChanged((string)oldValue, (string)newValue));

        public static readonly BindableProperty ArtistProperty = BindableProperty.Create(nameof(Artist), typeof(string), typeof(ImportViewModel), null,
            propertyChanged: (obj, oldValue, newValue) => ((ImportViewModel)obj).OnArtistChanged((string)oldValue, (string)newValue));

        public static readonly BindableProperty GenreProperty = BindableProperty.Create(nameof(Genre), typeof(string), typeof(ImportViewModel), null,
            propertyChanged: (obj, oldValue, newValue) => ((ImportViewModel)obj).OnGenreChanged((string)oldValue, (string)newValue));

        ObservableCollection<string> mGenres;

        public ICommand ImportCommand { get; }

        public ICommand CancelCommand { get; }
    }
}
