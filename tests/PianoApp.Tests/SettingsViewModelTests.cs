/*
 * Tests SettingsViewModel's commands, its messaging, its page hooks and how it follows settings
 * and the MIDI controller. Create records the name of each PropertyChanged event in a list handed
 * back as an out parameter. Call invokes private instance methods by name through reflection. The
 * first test uses a fresh Settings in a new data folder. The second uses the launched app's
 * services. A private SynchronizationContext lets the test wait for the async void buy handler.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using CommonServiceLocator;
using PianoApp.Helpers;
using PianoApp.iOS.Services;
using PianoApp.Models.Bluetooth;
using PianoApp.Services;
using PianoApp.ViewModels;
using StoreKit;
using Xamarin.Forms;
using Xunit;

namespace PianoApp.Tests
{
    public class SettingsViewModelTests
    {
        static SettingsViewModel Create(ISettings settings, IMidiController controller, out List<string> changed)
        {
            var vm = new SettingsViewModel(settings, controller);
            // C# lambdas cannot capture out parameters, so the list is copied into a local that
            // the handler captures.
            var names = changed = new List<string>();
            vm.PropertyChanged += (s, e) => names.Add(e.PropertyName);
            return vm;
        }

        /// <summary>
        /// GetMethod returns null for an unknown name, which makes Invoke throw
        /// NullReferenceException. An overloaded name makes it throw AmbiguousMatchException
        /// instead.
        /// </summary>
        static void Call(object target, Type type, string method, params object[] args) =>
            type.GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);

        [Fact]
        public void Commands_Onboarding_Requests_FileRemoved_PageEvents_BuyPro()
        {
            TestApp.EnsureForms();
            // A new data folder means the Settings below has no saved onboarding date.
            Environment.SetEnvironmentVariable("PIANOAPP_DATA", Path.Combine(Path.GetTempPath(), "pianoapp-vm-" + Guid.NewGuid().ToString("N")));
            var settings = new Settings();
            var vm = Create(settings, new MidiController(), out var changed);
            vm.HideOnboardingCommand.Execute("3600");
            // The command argument "3600" is a count of seconds. The lower bound of 3590 allows
            // for time passing before the check.
            Assert.InRange(settings.ShowOnboardingUntil, DateTime.Now.AddSeconds(3590), DateTime.Now.AddSeconds(3600));
            Assert.False(vm.ShowOnboarding);
            Assert.Equal(new[] { nameof(vm.ShowOnboarding) }, changed);

            var sent = new List<(string, object)>();
            var subscriber = new object();
            // Passing vm as the source filter counts only messages sent by this view model. The
            // file requests carry an object payload.
            foreach (var name in new[] { ApplicationMessages.FileOpenRequest, ApplicationMessages.FilesOpenRequest })
                MessagingCenter.Subscribe<SettingsViewModel, object>(subscriber, name, (s, p) => sent.Add((name, p)), vm);
            foreach (var name in new[] { ApplicationMessages.FirmwareUpdateOpenRequest, ApplicationMessages.FirmwareDownloadRequest })
                MessagingCenter.Subscribe<SettingsViewModel>(subscriber, name, s => sent.Add((name, null)), vm);
            var files = new[] { "a.mid", "b.mid" };
            vm.ImportFileCommand.Execute("a.mid");
            vm.ImportFilesCommand.Execute(files);
            vm.FirmwareUpdateCommand.Execute(null);
            vm.FirmwareDownloadCommand.Execute(null);
            Assert.Equal(new (string, object)[] { (ApplicationMessages.FileOpenRequest, "a.mid"), (ApplicationMessages.FilesOpenRequest, files),
                (ApplicationMessages.FirmwareUpdateOpenRequest, null), (ApplicationMessages.FirmwareDownloadRequest, null) }, sent);
            // MessagingCenter holds subscribers weakly, so the subscriber is kept alive until all
            // four sends have been checked.
            GC.KeepAlive(subscriber);

            settings.LastTrack = "Etude";
            settings.LastAuthor = "Someone";
            // A FileRemoved message from any MediaPlayerViewModel clears the last track and author
            // to empty strings.
            MessagingCenter.Send(new MediaPlayerViewModel(), PlayerMessages.FileRemoved);
            Assert.Equal(("", ""), (settings.LastTrack, settings.LastAuthor));

            // Nothing shows the settings view, so the page handlers are called as a page's events would.
            Call(vm, vm.GetType(), "OnPageAppearing", null, EventArgs.Empty);
            Assert.True(vm.IsAppearing);
            Call(vm, vm.GetType(), "OnPageDisappearing", null, EventArgs.Empty);
            Assert.False(vm.IsAppearing);

            // Buying: the store answers no price for the product, so the handler ends without a payment.
            var queued = SKPaymentQueue.DefaultQueue.Transactions.Length;
            // An async void method reports its start and completion to the SynchronizationContext
            // it captures and posts its exceptions there. Installing HandlerContext lets the test
            // see both.
            var (context, previous) = (new HandlerContext(), SynchronizationContext.Current);
            SynchronizationContext.SetSynchronizationContext(context);
            try { vm.BuyProCommand.Execute(null); }
            finally { SynchronizationContext.SetSynchronizationContext(previous); }
            // Waits up to ten seconds for OperationCompleted, which marks the end of the async
            // void handler.
            Assert.True(context.Completed.Wait(TimeSpan.FromSeconds(10)));
            Assert.Null(context.Error);
            Assert.Equal(queued, SKPaymentQueue.DefaultQueue.Transactions.Length);
        }

        [Fact]
        public void FollowsBankAndDevices_LightIndexAndMidiSettingsRules()
        {
            TestApp.Launch();
            // The concrete controller is needed here to set device names directly.
            var controller = (MidiController)ServiceLocator.Current.GetInstance<IMidiController>();
            var vm = Create(ServiceLocator.Current.GetInstance<ISettings>(), controller, out var changed);
            Settings.Current.SelectedBank = "Grand";
            controller.SelectedInputDevice = "In 1";
            controller.SelectedOutputDevice = "Out 1";
            Assert.Equal(("Grand", "In 1", "Out 1"), (vm.SelectedBank, vm.SelectedInputDevice, vm.SelectedOutputDevice));
            // Each change made in the shared settings or the controller raises exactly one
            // matching property name on the view model, in that order.
            Assert.Equal(new[] { "SelectedBank", "SelectedInputDevice", "SelectedOutputDevice" }, changed);

            controller.LightsControlEnabled = true;
            // Light index 0 leaves lights control enabled, and index 1 turns it off.
            vm.SelectedLightIndex = 0;
            Assert.True(controller.LightsControlEnabled);
            vm.SelectedLightIndex = 1;
            Assert.False(controller.LightsControlEnabled);

            var midi = new MidiSettings();
            vm.MidiSettings = midi;
            vm.MidiSettings = null;
            // Assigning null is ignored, so the earlier MidiSettings instance stays in place.
            Assert.Same(midi, vm.MidiSettings);
        }

        // Sees the async void handler end, and an exception it ends with.
        class HandlerContext : SynchronizationContext
        {
            /// <summary>
            /// Set by OperationCompleted; the test waits on it.
            /// </summary>
            public readonly ManualResetEventSlim Completed = new ManualResetEventSlim();
            public Exception Error;

            public override void Post(SendOrPostCallback callback, object state)
            {
                // The callback runs at once on the posting thread instead of being queued. Any
                // exception is stored in Error.
                try { callback(state); } catch (Exception e) { Error = e; }
            }

            public override void OperationCompleted() => Completed.Set();
        }
    }
}
