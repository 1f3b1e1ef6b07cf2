/*
 * Starts the real app and checks its main page, how it resumes and sleeps, and how the iOS effects
 * register. TestApp.Launch makes one AppDelegate for the whole process, so every test here shares
 * that app, and each one resets any shared state it changes. Private effect state is read through
 * reflection.
 */
using System.Collections.Generic;
using System.Reflection;
using PianoApp.iOS;
using PianoApp.iOS.Effects;
using PianoApp.Models;
using PianoApp.Views;
using StatePageNamespace;
using UIKit;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.iOS;
using Xunit;
using FormsApplication = Xamarin.Forms.Application;

namespace PianoApp.Tests
{
    public class StartTests
    {
        [Fact]
        public void Launch_ShowsTheXamlMainPage_WithTheCurrentTrackTitle()
        {
            TestApp.Launch();
            var app = Assert.IsType<App>(FormsApplication.Current);
            var page = Assert.IsType<MainPage>(app.MainPage);
            // Controls are found by their x:Name in the page's XAML.
            var nameLabel = page.FindByName<Label>("nameLabel");

            // The page has appeared: OnAppearing hid the floating buttons; a fresh run has no current track.
            Assert.False(page.FindByName<Button>("musicButton").IsVisible);
            Assert.True(string.IsNullOrEmpty(nameLabel.Text));

            // Sets the current track, then makes the page disappear and appear again so the label
            // is filled anew. The finally block clears the track.
            Storage.Settings.Current = new Track { Name = "Prelude" };
            try
            {
                page.SendDisappearing();
                page.SendAppearing();
                Assert.Equal("Prelude", nameLabel.Text);
            }
            finally
            {
                Storage.Settings.Current = null;
            }
        }

        [Fact]
        public void LaterActivationsResume_AndBackgroundPutsTheAppToSleep()
        {
            var appDelegate = TestApp.Launch();
            var app = Assert.IsType<App>(FormsApplication.Current);
            var host = UIApplication.SharedApplication;

            // SendResume makes the app the current one again; the first activation (the launch's) is skipped.
            FormsApplication.Current = null;
            appDelegate.OnActivated(host);
            Assert.Null(FormsApplication.Current);
            appDelegate.OnActivated(host);
            Assert.Same(app, FormsApplication.Current);

            // Going to sleep saves the app's properties through the platform.
            app.Properties["sleeping"] = true;
            appDelegate.DidEnterBackground(host);
            // The properties are read back through the platform's deserializer, which shows
            // backgrounding wrote them.
            var saved = DependencyService.Get<IDeserializer>().DeserializePropertiesAsync().Result;
            Assert.Equal(true, saved["sleeping"]);
        }

        [Fact]
        public void EffectsInit_CreatesOneBlurEffect()
        {
            TestApp.EnsureForms();
            Effects.Init();

            // Reads the private static allEffects list; after Init it holds exactly one entry, a
            // BlurEffect.
            var all = (List<PlatformEffect>)typeof(Effects).GetField("allEffects", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            Assert.IsType<BlurEffect>(Assert.Single(all));
        }
    }
}
