using GalaSoft.MvvmLight;
using PianoApp.Services;
using SkiaSharp;
using Xamarin.Forms;

namespace PianoApp.ViewModels
{
}
