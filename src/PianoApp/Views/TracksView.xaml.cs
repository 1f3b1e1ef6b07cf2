/*
 * Code-behind for a track list: it loads the XAML layout, lets callers select a track in the list,
 * and detaches the list's binding context on request.
 */
using PianoApp.Models;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PianoApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TracksView : ContentView
    {
        public TracksView()
        {
            InitializeComponent();
        }

        public event EventHandler ItemSelected;

        /// <summary>
        /// Write-only: the value goes straight to the list control's selected item.
        /// </summary>
        public Track SelectedTrack
        {
            set
            {
                List.SelectedItem = value;
            }
        }

        private void BackButton_Clicked(object sender, EventArgs e)
        {

        }

        private void OnItemAppearing(object sender, ItemVisibilityEventArgs e)
        {

        }

        private void OnItemTapped(object sender, ItemTappedEventArgs e)
        {

        }

        public void ReleaseTracks()
        {
            // Clearing the list's own binding context stops it from binding to the tracks until a
            // new context is set.
            List.BindingContext = null;
        }
    }
}
