/*
 * Shows a simulated load by posting TrackProgressMessage updates through MessagingCenter.
 * OnShowProgress runs on a worker thread, but hands every send to the main thread. It first sends
 * an empty message, then ten steps 100 ms apart, then one with ProgressMax and ProgressValue at
 * zero to close the display.
 */
using PianoApp.Models;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using System.Runtime.CompilerServices;

namespace PianoApp.ViewModels
{
    public class AboutViewModel : BaseViewModel
    {
        public AboutViewModel() : base()
        {
        }

        async void OnShowProgress(object s, EventArgs e)
        {
            await Task.Run(delegate
            {
                Device.BeginInvokeOnMainThread(delegate
                {
                    MessagingCenter.Send<TrackProgressMessage>(new TrackProgressMessage(), "");
                });
                for (int i = 1; i <= 10; i++)
                {
                    // Each loop pass gets its own copy of i, so each queued delegate reports the
                    // step it was made for. For example, step 3 sends Progress 0.3 and
                    // ProgressValue 3 of ProgressMax 10.
                    var step = i;
                    Device.BeginInvokeOnMainThread(delegate
                    {
                        MessagingCenter.Send<TrackProgressMessage>(new TrackProgressMessage() { Progress = step / 10.0, ProgressMax = 10, ProgressValue = step, StatusText = "loading ... " }, "");
                    });
                    // The pause runs on the worker thread, so the UI thread stays free to handle
                    // the queued sends.
                    System.Threading.Thread.Sleep(100);
                }
                Device.BeginInvokeOnMainThread(delegate
                {
                    MessagingCenter.Send<TrackProgressMessage>(new TrackProgressMessage() { ProgressMax = 0, ProgressValue = 0 }, "");
                });
            });
        }
        async void OnRunBackground(object s, EventArgs e)
        {
            await Task.Run(delegate
            {
            });
        }

                void Refresh()
                {
                }
    }
}
