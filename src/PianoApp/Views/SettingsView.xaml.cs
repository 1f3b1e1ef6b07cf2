/*
 * Code-behind for the settings panel; the constructor loads the compiled XAML layout, and the rest
 * comes from the XAML and its bindings.
 */
using PianoApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PianoApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsView : ContentView
    {
        public SettingsView()
        {
            InitializeComponent();
        }

        private void AddCell(SettingsViewModel vm, View view)
        {

        }

        private void DisplayAdd(SettingsViewModel vm)
        {

        }
    }
}
