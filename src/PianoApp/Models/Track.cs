/*
 * Describes a playable track read from JSON, with a link to its artist and derived paths to its
 * MIDI and MusicXML files. The JSON-mapped and write-only setters all raise change notifications
 * through ObservableObject.Set, while MidiNotes is excluded from JSON and held only in memory.
 * MidiFile and MusicXmlFile are both built from filename through PathsVM, and
 * IsMusicSheetAvailable checks that both files exist.
 */
namespace PianoApp.Models
{
    using System.Collections.Generic;
    using System.IO;
    using Newtonsoft.Json;
    using Xamarin.Forms;
    using GalaSoft.MvvmLight;

    using Commons.Music.Midi;
    using Commons.IO;

    using PianoApp.ViewModels;
    using PianoApp.Services;

    public partial class Track : ObservableObject
    {
        string id,
            name,
            subtitle,
            group,
            midi,
            sheet,
            year,
            copyright;
        bool recorded;
        bool isFavorite;
        bool imported;
        [JsonProperty("id")]
        public string Id { get => id; set => Set(ref id, value); }
        [JsonProperty("name")]
        public string Name { get => name; set => Set(ref name, value); }
        [JsonProperty("subtitle")]
        public string Subtitle { get => subtitle; set => Set(ref subtitle, value); }
        [JsonProperty("group")]
        public string Group { get => group; set => Set(ref group, value); }
        [JsonProperty("midi")]
        public string Midi { get => midi; set => Set(ref midi, value); }
        [JsonProperty("sheet")]
        public string Sheet { get => sheet; set => Set(ref sheet, value); }
        [JsonProperty("year")]
        public string Year { get => year; set => Set(ref year, value); }
        [JsonProperty("copyright")]
        public string Copyright { get => copyright; set => Set(ref copyright, value); }
        [JsonProperty("recorded")]
        public bool Recorded { get => recorded; set => Set(ref recorded, value); }
        [JsonIgnore]
        public bool IsFavorite { set => Set(ref isFavorite, value); }
        [JsonIgnore]
        public bool Imported { set => Set(ref imported, value); }
        [JsonIgnore]
        public IList<MidiNote> MidiNotes { get => midiNotes; set => Set(ref midiNotes, value); }
        [JsonIgnore]
        public string MidiFile => PathsVM.LocalPath(filename);
        [JsonIgnore]
        public string MusicXmlFile => PathsVM.CachedFile(filename);

        Artist artist;

        /// <summary>
        /// Serialized as a reference, so Json.NET writes an Artist shared by several tracks once
        /// and links the other occurrences to it.
        /// </summary>
        [JsonProperty(IsReference = true)]
        public Artist Artist { get => artist; set => Set(ref artist, value); }

        string filename;
        public string Filename { set => Set(ref filename, value); }

        IList<MidiNote> midiNotes;
        bool selected;

        /// <summary>
        /// Touches the file system on every read and is true only when both files exist; no change
        /// notification is raised when they appear.
        /// </summary>
        [JsonIgnore]
        public bool IsMusicSheetAvailable => File.Exists(MidiFile) && File.Exists(MusicXmlFile);
    }
}
