/*
 * Renders the app's SkiaSharp controls and Xamarin.Forms views and checks them through their
 * pixels or their state: the visualizer's rings, the MIDI view's notes and playhead, the menu's
 * slide and tab selection, and the view cells' redraws. Each test first calls TestApp.EnsureForms.
 * Painted hooks PaintSurface only while an action runs and keeps a snapshot, so a test sees just
 * what that action caused to be redrawn.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using PianoApp.Controls;
using PianoApp.Models;
using PianoApp.ViewCells;
using PianoApp.Views;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;
using Xunit;

namespace PianoApp.Tests
{
    public class DrawingTests
    {
        // The pixels of the canvas's last paint while the action runs.
        static SKBitmap Painted(SKCanvasView canvas, Action action)
        {
            SKBitmap painted = null;
            // Each paint replaces the snapshot, so the last one wins; if the action triggers no
            // paint, null is returned.
            EventHandler<SKPaintSurfaceEventArgs> copy = (s, e) => painted = SKBitmap.FromImage(e.Surface.Snapshot());
            canvas.PaintSurface += copy;
            action();
            // Unhooked so that later paints of the same canvas no longer snapshot into this
            // closure.
            canvas.PaintSurface -= copy;
            return painted;
        }

        [Fact]
        public void MusicVisualizerDrawsItsRingsOfCircles()
        {
            TestApp.EnsureForms();
            var visualizer = new MusicVisualizer { Elements = 88, Circles = 4, OuterRadius = 0.0005f, StrokeThickness = 1, Color = Color.Red };
            var image = Painted(visualizer.FindByName<SKCanvasView>("canvas"), () => visualizer.Layout(new Rectangle(0, 0, 400, 400)));

            // Rings at 40, 80, 120 and 160 px around the middle, circles of radius 5 - 1 = 4 px.
            bool IsRed(int ring, int step) => image.GetPixel(
                (int)(200 + 40 * ring * Math.Cos(step * Math.PI / 360)), (int)(200 + 40 * ring * Math.Sin(step * Math.PI / 360))) == SKColors.Red;
            // Walks 720 points, half a degree apart (step * π / 360), around each ring. It counts
            // the points that are red when the point before is not, one for the leading edge of
            // each circle, so 88 edges over the four rings means 88 circles.
            var circles = Enumerable.Range(1, 4).Sum(ring => Enumerable.Range(0, 720).Count(step => IsRed(ring, step) && !IsRed(ring, step - 1)));
            Assert.Equal(88, circles);
            // The middle and a point 60 px out, between the 40 and 80 px rings, stay transparent.
            Assert.Equal(0, image.GetPixel(200, 200).Alpha);
            Assert.Equal(0, image.GetPixel(260, 200).Alpha);

            // Randomize gives every element of the reset Source its own value.
            visualizer.Reset();
            // Randomize is not public, so it is called through reflection.
            typeof(MusicVisualizer).GetMethod("Randomize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(visualizer, null);
            // All 88 values must lie strictly between 0 and 1 and be distinct.
            Assert.Equal(88, visualizer.Source.Where(v => v > 0 && v < 1).Distinct().Count());
        }

        [Fact]
        public void MidiViewDrawsTheTrackAndThePlayhead()
        {
            TestApp.EnsureForms();
            // Four notes 1000 ms apart, each 500 ms long; at 200 px per second each is 100 px
            // wide.
            var track = new Track
            {
                Color = Color.Blue,
                MidiNotes = new byte[] { 60, 64, 67, 72 }.Select((note, i) => new MidiNote { Time = i * 1000, Length = 500, Note = note }).ToList()
            };
            track.Project = new Project
            {
                MusicSheet = new[] { track },
                TotalTime = TimeSpan.FromSeconds(3.5),
                ChordTime = TimeSpan.FromSeconds(0.5),
                EndPoint = TimeSpan.FromSeconds(3.5)
            };
            var view = new MidiView { BindingContext = track };
            var canvas = view.FindByName<SKCanvasView>("Canvas");
            view.Layout(new Rectangle(0, 0, 800, 200));

            // A chord time is half the height (100 px): the notes start at 0, 200, 400 and 600 px.
            var image = Painted(canvas, () => view.Position = TimeSpan.FromSeconds(1.75));
            // NoteMark samples a note 50 px past its start and one pixel under its top edge. The
            // 88 key rows start at note 21 and put the highest key at the top, 200 / 88 px each.
            // For note 60 the row is at (87 - 39) * 200 / 88 + 1 = 110.
            SKColor NoteMark(SKBitmap bitmap, int i) => bitmap.GetPixel(i * 200 + 50, (87 - (track.MidiNotes[i].Note - 21)) * 200 / 88 + 1);
            Assert.All(Enumerable.Range(0, 4), i => Assert.Equal(SKColors.Blue, NoteMark(image, i)));
            // At x 150, past the end of note 60 at 100 px, its row is empty.
            Assert.Equal(0, image.GetPixel(150, (87 - 39) * 200 / 88 + 1).Alpha);
            // At 1.75 s and 200 px per second, the playhead is at x 350. At x 340, near the top,
            // nothing is drawn.
            Assert.Equal(SKColors.DarkRed, image.GetPixel(350, 10));
            Assert.Equal(0, image.GetPixel(340, 10).Alpha);

            // A disabled track is drawn half transparent; a chord track through the chord renderer.
            image = Painted(canvas, () => track.IsEnabled = false);
            // Alpha 0x80 is the half transparency.
            Assert.Equal(SKColors.Blue.WithAlpha(0x80), NoteMark(image, 0));
            // Interval is set outside Painted; the colour change that follows triggers the repaint
            // that is checked.
            track.Interval = Interval.ChordTrack;
            image = Painted(canvas, () => track.Color = Color.Lime);
            Assert.Equal(SKColors.Lime.WithAlpha(0x80), NoteMark(image, 3));

            // At the end point the playhead is gone.
            image = Painted(canvas, () => view.Position = TimeSpan.FromSeconds(3.5));
            // At 3.5 s the playhead would be at x 700; nothing is drawn there.
            Assert.Equal(0, image.GetPixel(700, 10).Alpha);
        }

        [Fact]
        public async Task MenuViewSlidesOpenAndClosed()
        {
            TestApp.EnsureForms();
            var menu = new MenuView { IsOpen = false };
            var canvas = menu.FindByName<View>("MainCanvas");
            // A closed menu keeps its canvas 300 px to the left.
            Assert.Equal(-300, canvas.TranslationX);

            async Task Click(string button, double end)
            {
                menu.FindByName<Button>(button).SendClicked();
                // The slide is animated, so the loop polls up to 100 times, 10 ms apart (about one
                // second), before asserting the end position.
                for (var i = 0; i < 100 && canvas.TranslationX != end; i++)
                    await Task.Delay(10);
                Assert.Equal(end, canvas.TranslationX);
            }
            await Click("MenuButton", 0);
            await Click("BackButton", -300);
        }

        [Fact]
        public void MenuViewChecksTheSelectedTab()
        {
            TestApp.EnsureForms();
            var menu = new MenuView { SelectedTabIndex = 2 };
            var tabs = new[] { "RecentItemsButton", "InterpretersButton", "FavoritesButton" };
            // Index 2 is the third tab, Favorites: only its button is checked, and its panel is
            // visible.
            Assert.Equal(new[] { false, false, true }, tabs.Select(tab => menu.FindByName<RadioButton>(tab).IsChecked));
            Assert.True(menu.FindByName<View>("Favorites").IsVisible);
        }

        [Fact]
        public void ViewCellsRedrawOnPropertyChange()
        {
            TestApp.EnsureForms();
            int Paints(ViewCell cell, Action change)
            {
                var canvas = cell.FindByName<SKCanvasView>("canvasView");
                // The canvas is given a size before the handler is attached and the change is
                // made.
                canvas.Layout(new Rectangle(0, 0, 300, 50));
                var paints = 0;
                // Attached after layout, so only the paints that follow the change are counted.
                canvas.PaintSurface += (s, e) => paints++;
                change();
                return paints;
            }
            var track = new TrackViewCell();
            var favorite = new FavoriteViewCell();
            // Each property change must cause exactly one repaint.
            Assert.Equal(1, Paints(track, () => track.IsSelected = true));
            Assert.Equal(1, Paints(favorite, () => favorite.SelectedItemBackgroundColor = Color.Blue));

            // A context given to a cell reaches its canvas.
            track.BindingContext = favorite.BindingContext = new Track();
            Assert.Same(track.BindingContext, track.View.BindingContext);
            Assert.Same(favorite.BindingContext, favorite.View.BindingContext);
        }
    }
}
