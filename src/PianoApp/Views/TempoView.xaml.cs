/*
 * Code-behind for the tempo panel; it only loads its compiled XAML layout.
 */
using PianoApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PianoApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TempoView : ContentView
    {
        public TempoView()
        {
            InitializeComponent();
        }
    }
}
