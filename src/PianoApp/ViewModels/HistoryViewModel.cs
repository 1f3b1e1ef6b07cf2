using GalaSoft.MvvmLight;
using PianoApp.Services;
using Xamarin.Forms;
using Newtonsoft.Json;

namespace PianoApp.ViewModels
{
}
