using System;
using System.IO;
using Foundation;
using PianoApp.iOS;
using UIKit;

namespace PianoApp.Tests
{
    /// <summary>
    /// The app as the tests start it: the Forms platform stand-in, and one AppDelegate launched per test run.
    /// </summary>
    public static class TestApp
    {
        static readonly object gate = new object();
        static AppDelegate launched;

        /// <summary>Makes the Xamarin.Forms stand-in platform ready (idempotent).</summary>
        public static void EnsureForms() => Xamarin.Forms.Forms.Init();

        /// <summary>
        /// Launches the real AppDelegate through FinishedLaunching, once per process, with PIANOAPP_DATA
        /// pointing at a fresh temp folder; later calls return the same delegate.
        /// </summary>
        public static AppDelegate Launch()
        {
            lock (gate)
            {
                if (launched == null)
                {
                    var dataDir = Path.Combine(Path.GetTempPath(), "PianoApp.Tests." + Guid.NewGuid().ToString("N"));
                    Directory.CreateDirectory(dataDir);
                    Environment.SetEnvironmentVariable("PIANOAPP_DATA", dataDir);

                    var appDelegate = new AppDelegate();
                    appDelegate.FinishedLaunching(UIApplication.SharedApplication, new NSDictionary());
                    launched = appDelegate;
                }
                return launched;
            }
        }
    }
}
