using GalaSoft.MvvmLight;
using PianoApp.Services;

namespace PianoApp.ViewModels
{
}
