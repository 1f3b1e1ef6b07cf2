/*
 * Single checks of small parts: the translate markup extension, BehaviorBase binding-context
 * tracking, model rules, Json.NET round trips, light update thresholds, oriented-box corners, a
 * tween property setter and a vertex stride. The tests that build views call Forms.Init first.
 * Culture changes are undone in a finally block.
 */
using System;
using System.Globalization;
using System.Linq;
using Microsoft.Xna.Framework;
using Newtonsoft.Json;
using PianoApp.Behaviours;
using PianoApp.Models;
using PianoApp.Shared.Helpers;
using Pleasing;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xunit;

namespace PianoApp.Tests
{
    public class SmallPartsTests
    {
        // TranslateExtension

        [Fact]
        public void TranslateExtension_GivesTheResourceTextOrTheKey()
        {
            TestApp.EnsureForms();
            // The extension is resolved from XAML through the clr-namespace mapping. The three
            // labels cover a key whose text matches, a key with different text and a missing key.
            var layout = new StackLayout().LoadFromXaml(
                "<StackLayout xmlns=\"http://xamarin.com/schemas/2014/forms\" xmlns:local=\"clr-namespace:PianoApp;assembly=PianoApp\">" +
                "<Label Text=\"{local:TranslateExtension Text=OK}\" /><Label Text=\"{local:TranslateExtension Text=RestorePurchases}\" />" +
                "<Label Text=\"{local:TranslateExtension Text=NoSuchKey}\" /></StackLayout>");

            // A missing key gives back the key itself as the text.
            Assert.Equal(new[] { "OK", "Restore purchases", "NoSuchKey" }, layout.Children.Cast<Label>().Select(l => l.Text));
        }

        // BehaviorBase

        [Fact]
        public void BehaviorBase_FollowsTheViewsContextUntilDetached()
        {
            TestApp.EnsureForms();
            var label = new Label { BindingContext = "first" };
            var behavior = new BehaviorBase<Label>();

            label.Behaviors.Add(behavior);
            // Once attached, the behavior takes on the view's context and follows later changes to
            // it.
            Assert.Equal("first", behavior.BindingContext);
            label.BindingContext = "second";
            Assert.Equal("second", behavior.BindingContext);

            label.Behaviors.Remove(behavior);
            label.BindingContext = "third";
            // After removal the behavior keeps the last context it saw, "second".
            Assert.Equal("second", behavior.BindingContext);
        }

        // Models

        [Fact]
        public void Artist_LocalizedSubtitle_FallsBackToEnglish()
        {
            var culture = CultureInfo.CurrentCulture;
            try
            {
                CultureInfo.CurrentCulture = new CultureInfo("en-US");
                // Under en-US the English title is picked even though German comes first. Under
                // fr-FR there is no French entry, so the English title is used.
                var artist = new Artist { Subtitle = new[] { new LocalizedTitle { Lang = "de", Title = "Komponist" }, new LocalizedTitle { Lang = "en", Title = "Composer" } } };
                Assert.Equal("Composer", artist.LocalizedSubtitle);

                CultureInfo.CurrentCulture = new CultureInfo("fr-FR");
                Assert.Equal("Composer", artist.LocalizedSubtitle);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void TrackAndArtist_RoundTripThroughJson_KeepNamesAndTheSharedArtist()
        {
            // Both tracks share one Artist instance, which the round trip has to preserve.
            var artist = new Artist { Name = "Anna" };
            var tracks = new[] { new Track { Name = "One", Artist = artist }, new Track { Name = "Two", Artist = artist } };

            var json = JsonConvert.SerializeObject(tracks);
            var back = JsonConvert.DeserializeObject<Track[]>(json);

            // Property names are written in camel case.
            Assert.Contains("\"name\":\"One\"", json);
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(json, "Anna"));
            Assert.Equal(new[] { "One", "Two" }, back.Select(t => t.Name));
            Assert.Equal("Anna", back[0].Artist.Name);
            // "Anna" appears once in the JSON, yet both tracks come back with the same object. So
            // the shared artist is written once and the second track refers to it.
            Assert.Same(back[0].Artist, back[1].Artist);
        }

        [Fact]
        public void MidiNote_IsHalftone_ForTheBlackKeys()
        {
            // In MIDI numbering 21 is A0, 22 is A♯0, 24 is C1 and 25 is C♯1, so only 22 and 25 are
            // black keys.
            Assert.True(new MidiNote { Note = 22 }.IsHalftone);
            Assert.True(new MidiNote { Note = 25 }.IsHalftone);
            Assert.False(new MidiNote { Note = 21 }.IsHalftone);
            Assert.False(new MidiNote { Note = 24 }.IsHalftone);
        }

        [Fact]
        public void DirectionalLight_RaisesUpdated_OnlyForAStepOfATenthOrMore()
        {
            var small = new DirectionalLight();
            var large = new DirectionalLight();
            int smallCount = 0, largeCount = 0;
            small.Updated += (s, e) => smallCount++;
            large.Updated += (s, e) => largeCount++;

            // Each light starts at 0. A step of 0.05 raises no event, while a step of 0.2 raises
            // exactly one.
            small.X = 0.05f;
            large.X = 0.2f;

            Assert.Equal(0, smallCount);
            Assert.Equal(1, largeCount);
        }

        // BoundingOrientedBox

        [Fact]
        public void BoundingOrientedBox_GetCorners_WritesTheTurnedBox()
        {
            // Nine slots with a start index of 1 place the eight corners in slots 1 to 8. Slot 0
            // stays zero, which shows nothing is written before the index.
            var corners = new Vector3[9];
            new BoundingOrientedBox(new Vector3(1, 2, 3), Vector3.One, Quaternion.Identity).GetCorners(corners, 1);
            Assert.Equal(new Vector3(0, 1, 2), new Vector3(corners.Skip(1).Min(c => c.X), corners.Skip(1).Min(c => c.Y), corners.Skip(1).Min(c => c.Z)));
            // Centre (1,2,3) with extents of one gives corners from (0,1,2) to (2,3,4), so the
            // extents are half-sizes.
            Assert.Equal(new Vector3(2, 3, 4), new Vector3(corners.Skip(1).Max(c => c.X), corners.Skip(1).Max(c => c.Y), corners.Skip(1).Max(c => c.Z)));
            Assert.Equal(Vector3.Zero, corners[0]);

            // Turning 90° about Y moves the X extent of 2 onto Z and the Z extent of 1 onto X.
            // That gives X = 1±1 → 0..2 and Z = 3±2 → 1..5, checked to four decimals to allow for
            // float rounding.
            new BoundingOrientedBox(new Vector3(1, 2, 3), new Vector3(2, 1, 1), Quaternion.CreateFromAxisAngle(Vector3.UnitY, MathHelper.PiOver2)).GetCorners(corners, 0);
            Assert.Equal(0, corners.Take(8).Min(c => c.X), 4);
            Assert.Equal(2, corners.Take(8).Max(c => c.X), 4);
            Assert.Equal(1, corners.Take(8).Min(c => c.Z), 4);
            Assert.Equal(5, corners.Take(8).Max(c => c.Z), 4);
        }

        // Pleasing

        [Fact]
        public void TweenProperty_SetsTheTargetsProperty()
        {
            TestApp.EnsureForms();
            var label = new Label();

            // The tween writes through the PropertyInfo it is given; here that is Label.Opacity.
            new TweenProperty<double>(label, typeof(Label).GetProperty(nameof(Label.Opacity))).SetValue(0.25);

            Assert.Equal(0.25, label.Opacity);
        }

        // VertexPositionNormal

        [Fact]
        public void VertexPositionNormal_Is24BytesAVertex()
        {
            // A position and a normal are each three 4-byte floats: 12 + 12 = 24 bytes.
            Assert.Equal(24, VertexPositionNormal.VertexDeclaration.VertexStride);
        }
    }
}
