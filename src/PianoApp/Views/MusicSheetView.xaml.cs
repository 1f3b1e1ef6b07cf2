/*
 * Code-behind for the music sheet view; it loads the XAML layout and cancels every navigation the
 * web view raises, keeping it on its current content.
 */
using PianoApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PianoApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MusicSheetView : ContentView
    {
        public MusicSheetView()
        {
            InitializeComponent();
        }
        private void OnNavigating(object sender, WebNavigatingEventArgs e)
        {
            e.Cancel = true;
        }

        private void CarrotWebView_ScriptHandler(object sender, CursorIndexChangedEventArgs e)
        {
           
        }
    }
}
