using PianoApp.Models;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace PianoApp.ViewModels
{
    public partial class ArtistsViewModel
    {
        void OnRecentItemsChanged()
        {
        }

        void OnArtistsChanged(IReadOnlyList<Artist> value)
        {
        }

        void OnSelectedArtistChanged(Artist value)
        {
        }

        void OnSelectedTrackChanged(Track value)
        {
        }

        void OnFavoritesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => RefreshFavorites();

        /// <summary>
        /// Tells the bindings that the favourites have changed.
        /// </summary>
        void RefreshFavorites() => OnPropertyChanged(nameof(Favorites));

        /// <summary>
        /// Writes the imports list as JSON to imports.json in the app's data folder.
        /// </summary>
        Task SaveImportsAsync()
        {
            var path = Path.Combine(DependencyService.Get<IPersistentStorageService>().GetRootPath(), "imports.json");
            File.WriteAllText(path, JsonConvert.SerializeObject(imports));
            return Task.CompletedTask;
        }
    }
}
