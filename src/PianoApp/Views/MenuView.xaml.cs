/*
 * Code-behind for a slide-in side menu: the write-only properties push the title, the checked tab
 * and the open state straight onto named XAML controls. The menu and back buttons slide the main
 * canvas 300 units right or left through a stepped animation paced by AnimationService.Interval.
 */
using PianoApp.Services;
using PianoApp.ViewModels;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PianoApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuView : ContentView
    {
        public MenuView()
        {
            InitializeComponent();
        }

        public string Title
        {
            set => TitleLabel.Text = value;
        }

        /// <summary>
        /// Only indexes 0, 1 and 2 check a button; any other value leaves all three unchecked.
        /// </summary>
        public int SelectedTabIndex
        {
            set
            {
                RecentItemsButton.IsChecked = value == 0;
                InterpretersButton.IsChecked = value == 1;
                FavoritesButton.IsChecked = value == 2;
            }
        }

        public bool IsOpen
        {
            // Closed means shifted 300 units left, the same distance the menu and back buttons
            // animate.
            set => MainCanvas.TranslationX = value ? 0 : -300;
        }

        private void OnRecentItemsClicked(object sender, EventArgs e) 
            => RecentItems.IsVisible = true;

        private void OnInterpretersClicked(object sender, EventArgs e) 
            => Interpreters.IsVisible = true;

        private void OnFavoritesClicked(object sender, EventArgs e) 
            => Favorites.IsVisible = true;

        private void MenuButton_Clicked(object sender, EventArgs e) 
            => SetWidth(300);

        private void BackButton_Clicked(object sender, EventArgs e) 
            => SetWidth(-300);

        /// <summary>
        /// Each tick waits one interval, steps the canvas by width toward end, and snaps to end
        /// once closer than one step. From -300 with width 300, end is 0: the first check finds
        /// 300, not below 300, so it steps to 0; the next breaks.
        /// </summary>
        private async Task SetWidth(double width)
        {
            var end = MainCanvas.TranslationX + width;
            for (; ;)
            {
                await Task.Delay(AnimationService.Interval);
                // The sign of width only fixes end; the step direction is chosen each tick by
                // comparing with end.
                width = Math.Abs(width);
                if (Math.Abs(MainCanvas.TranslationX - end) < width) break;
                MainCanvas.TranslationX += MainCanvas.TranslationX > end ? -width : width;
            }
            MainCanvas.TranslationX = end;
        }
    }
}
