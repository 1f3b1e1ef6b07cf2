namespace PianoApp.Models
{
    using System;
    using Newtonsoft.Json;

    /// <summary>
    /// What the history list and the import read of a track made from a file.
    /// </summary>
    public partial class Track
    {
        string filePath;
        string image;
        DateTime dateModified;

        /// <summary>
        /// The title is the track's name.
        /// </summary>
        [JsonIgnore]
        public string Title => name;
        [JsonIgnore]
        public string FilePath { get => filePath; set => Set(ref filePath, value); }
        [JsonIgnore]
        public string Image { get => image; set => Set(ref image, value); }
        [JsonIgnore]
        public DateTime DateModified { get => dateModified; set => Set(ref dateModified, value); }
    }
}
