using Xamarin.Forms;

namespace PianoApp.ViewModels
{
    public abstract class BaseViewModel : BindableObject
    {
        /// <summary>
        /// Setting IsBusy only writes a debug note; the value is not stored.
        /// </summary>
        public bool IsBusy { set { System.Diagnostics.Debug.WriteLine("NOTE: Eliminate User Interaction Disable + Focus hacks. On Android most of this device scan seems to be pointless"); } }

        protected BaseViewModel()
        {
        }
    }
}
