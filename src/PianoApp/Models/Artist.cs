/*
 * Holds an artist entry deserialized from JSON: its name, photo, localized subtitles, group, path
 * and tracks. Each setter notifies bound views through ObservableObject.Set. The ignored
 * properties are computed on every read, and LocalizedSubtitle picks a subtitle by the current
 * culture's language, with English as the fallback.
 */
namespace PianoApp.Models
{
    using System;
    using System.IO;
    using System.Linq;

    using Newtonsoft.Json;
    using GalaSoft.MvvmLight;
    using Xamarin.Forms;

    using PianoApp.ViewModels;

    public class Artist : ObservableObject
    {
        string name;
        string photo;
        LocalizedTitle[] subtitle;
        string group;
        string path;
        Track[] tracks;

        [JsonProperty("name")]
        public string Name { get => name; set => Set(ref name, value); }

        [JsonProperty("photo")]
        public string Photo { get => photo; set => Set(ref photo, value); }

        [JsonProperty("subtitle")]
        public LocalizedTitle[] Subtitle { get => subtitle; set => Set(ref subtitle, value); }

        [JsonProperty("group")]
        public string Group { get => group; set => Set(ref group, value); }

        [JsonProperty("path")]
        public string Path { get => path; set => Set(ref path, value); }

        [JsonProperty("tracks")]
        public Track[] Tracks { get => tracks; set => Set(ref tracks, value); }

        [JsonIgnore]
        public ImageSource ImageSource => null;

        [JsonIgnore]
        public bool IsPhotoAvailable => photo != null;

        [JsonIgnore]
        public string LocalizedSubtitle
        {
            get
            {
                var systemLanguage = System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
                // Example: culture de-DE gives "de". With de and en entries the de title is
                // returned, with only en the en title, and with neither the result is null. A null
                // Subtitle makes Any throw.
                return subtitle.Any(s => s.Lang.Equals(systemLanguage)) ?
                    subtitle.FirstOrDefault(s => s.Lang.Equals(systemLanguage))?.Title :
                    subtitle.FirstOrDefault(s => s.Lang.Equals("en"))?.Title;
            }
        }
    }
}
