/*
 * Xamarin.Forms application that loads its XAML first, so app-level resources exist before a new
 * MainPage is built and set as the root page; the lifecycle hooks do nothing.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PianoApp.Services;
using Commons.Music.Midi;
using VisualPiano.Services;
using PianoApp.ViewModels;
using PianoApp.Views;

namespace PianoApp
{
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();

            MainPage = new MainPage();
        }

        protected override void OnStart()
        {
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
    }
}
