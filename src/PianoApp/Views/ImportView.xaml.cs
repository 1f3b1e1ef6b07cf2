/*
 * A content view that only loads its XAML-defined layout.
 */
using Xamarin.Forms;

namespace PianoApp.Views
{
    public partial class ImportView : ContentView
    {
        public ImportView ()
        {
            InitializeComponent ();
        }
    }
}
