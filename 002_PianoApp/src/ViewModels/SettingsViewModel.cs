using GalaSoft.MvvmLight;
using PianoApp.Services;
using Xamarin.Forms;

namespace PianoApp.ViewModels
{
}
