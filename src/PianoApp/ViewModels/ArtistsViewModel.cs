/*
 * Holds a view model's track lists (recent, imported, favorites), the artists, and the current
 * selection. Most setters store the value and then call a change handler, so assignment is how the
 * rest of the model learns of updates. Setting Imports also starts a save. Imports are rebuilt
 * from the .mid files in a "tracks" folder under the persistent storage root. Favorites is a
 * bindable property, and its change callback moves the collection-change subscription to each new
 * collection.
 */
using PianoApp.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Plugin.FilePicker;
using Plugin.FilePicker.Abstractions;
using Xamarin.Forms;

namespace PianoApp.ViewModels
{
    public partial class ArtistsViewModel : BaseViewModel
    {
        /// <summary>
        /// Assigned once, in the static constructor below.
        /// </summary>
        static readonly BindableProperty FavoritesProperty;

        IList<Track> recentItems;
        IList<ImportedTrack> imports;
        IReadOnlyList<Artist> artists;
        Artist selectedArtist;

        public event EventHandler InterpreterChanged;
        public IList<Track> RecentItems { set { recentItems = value; OnRecentItemsChanged(); } }
        public IList<ImportedTrack> Imports { set { imports = value; SaveImportsAsync(); } }
        public IReadOnlyList<Artist> Artists { set { artists = value; OnArtistsChanged(value); } }
        public Artist SelectedArtist { set { selectedArtist = value; OnSelectedArtistChanged(value); } }
        public Track SelectedTrack { set { OnSelectedTrackChanged(value); } }
        public ObservableCollection<Track> Favorites { get => (ObservableCollection<Track>)GetValue(FavoritesProperty); private set { SetValue(FavoritesProperty, value); } }

        /// <summary>
        /// Unsubscribing from the old collection stops edits to a replaced collection from reaching
        /// this view model. oldValue is null on the first assignment, because the property's
        /// default is null.
        /// </summary>
        void OnFavoritesChanged(ObservableCollection<Track> oldValue, ObservableCollection<Track> newValue)
        {
            if (oldValue != null)
                oldValue.CollectionChanged -= OnFavoritesCollectionChanged;
            newValue.CollectionChanged += OnFavoritesCollectionChanged;
            RefreshFavorites();
        }

        /// <summary>
        /// Only ImportedTrack instances are removed, and other tracks are ignored. The list is
        /// saved only after the removal.
        /// </summary>
        public async void DeleteTrack(Track track)
        {
            if (track is ImportedTrack tr)
            {
                imports.Remove(tr);
                await SaveImportsAsync();
            }
        }

        static ArtistsViewModel()
        {
            // The static callback casts the sender back to ArtistsViewModel and hands the old and
            // new values to the instance handler.
            FavoritesProperty = BindableProperty.Create(nameof(Favorites), typeof(ObservableCollection<Track>), typeof(ArtistsViewModel), null,
                propertyChanged: (obj, oldValue, newValue) => ((ArtistsViewModel)obj).OnFavoritesChanged((ObservableCollection<Track>)oldValue, (ObservableCollection<Track>)newValue));
        }

        async void ImportFiles(object param)
        {
            // The import list is reloaded from disk before the picker opens, whether or not a file
            // is then chosen.
            LoadImports();

            var file = await CrossFilePicker.Current.PickFile();

            // A null result means no file was picked, so nothing is passed to the converter.
            if (file == null)
                return;

            await DependencyService.Get<ISimpleAudioFileConverter>().Load(file);
        }

        void LoadImports()
        {
            var d = new DirectoryInfo (DependencyService.Get<IPersistentStorageService>().GetRootPath()).CreateSubdirectory("tracks");
            // CreateSubdirectory returns the folder and creates it first if it is missing. A file
            // "Song.mid" becomes ImportedTrack(full path, "Song", null, null). Assigning through
            // the Imports setter also saves the list.
            Imports = d.GetFiles("*.mid").Select(f => new ImportedTrack(f.FullName, Path.GetFileNameWithoutExtension(f.Name), null, null)).ToList();
        }
    }
}
