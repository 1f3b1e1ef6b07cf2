namespace PianoApp.Models
{
    using Newtonsoft.Json;
    using SkiaSharp;
    using SkiaSharp.Views.Forms;
    using Xamarin.Forms;

    /// <summary>
    /// What MidiView reads to draw a track; kept at runtime only.
    /// </summary>
    public partial class Track
    {
        Project project;
        Interval interval;
        bool isEnabled = true;
        Color color;

        [JsonIgnore]
        public Project Project { get => project; set => Set(ref project, value); }
        [JsonIgnore]
        public Interval Interval { get => interval; set => Set(ref interval, value); }
        [JsonIgnore]
        public bool IsEnabled { get => isEnabled; set => Set(ref isEnabled, value); }
        [JsonIgnore]
        public Color Color { get => color; set => Set(ref color, value); }

        /// <summary>
        /// A new paint on every read: the track's color, and the same color half transparent for
        /// a disabled track.
        /// </summary>
        [JsonIgnore]
        public SKPaint TrackColorPaint => new SKPaint { Color = Color.ToSKColor() };
        [JsonIgnore]
        public SKPaint DisabledTrackColorPaint => new SKPaint { Color = Color.ToSKColor().WithAlpha(0x80) };
    }
}
