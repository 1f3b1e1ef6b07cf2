/*
 * Paints one track of a project on a SkiaSharp surface, as a MIDI sequence or as styled chord
 * notes, then overlays a red playhead line at Position. Setting Position, or a change to the bound
 * track's IsEnabled or Color, forces a repaint. The horizontal scale is tied to the surface
 * height, so two ChordTimes span one height.
 */
using PianoApp.Models;
using PianoApp.Services;
using PianoApp.ViewModels;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PianoApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MidiView : ContentView
    {
        private TimeSpan position;

        public MidiView()
        {
            InitializeComponent();
        }

        public TimeSpan Position
        {
            set
            {
                position = value;
                Canvas.RedrawForced();
            }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // A handler is added each time a Track becomes the context; other property names leave
            // the canvas untouched.
            if (BindingContext is Track track)
                track.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == "IsEnabled" || e.PropertyName == "Color")
                        Canvas.RedrawForced();
                };
        }

        private void OnPaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {
            var canvas = e.Surface.Canvas;
            canvas.Clear(SKColors.Transparent);

            // Nothing but the transparent clear is drawn without a track, a project, or a
            // non-empty music sheet.
            if (BindingContext is Track track && track.Project is Project project && project.MusicSheet?.Any() == true)
            {
                // Example: a TotalTime eight ChordTimes long on a surface 100 high gives 8 * 100 /
                // 2 = 400 units of drawing width.
                var width = project.TotalTime.Ticks * e.Info.Height / (project.ChordTime.Ticks * 2);
                // The paint from DisabledTrackColorPaint is disposed after drawing, even when
                // TrackColorPaint is used.
                if (Interval.Equals(track.Interval, Interval.MidiTrack))
                    using (var paint = track.DisabledTrackColorPaint)
                        RenderService.RenderMidiTrack(canvas, project.GetSequenceOfTrack(track), width, e.Info.Height, track.IsEnabled? track.TrackColorPaint: paint);
                else RenderService.RenderChordTrack(canvas, project.GetNotesStyled(track), width, e.Info.Height);
                
                // Position uses the same scale as width, so the line lines up with the rendered
                // notes.
                var x = (float)(position.Ticks * e.Info.Height / (project.ChordTime.Ticks * 2));
                // The playhead appears only while position is before EndPoint; at or past it, no
                // line is drawn.
                if ((position - project.EndPoint).Ticks < 0)
                    using (var line = new SKPaint { Color = SKColors.DarkRed, StrokeWidth = e.Info.Height * 0.01f })
                        canvas.DrawLine(x, 0, x, e.Info.Height, line);
            }
        }
    }
}
