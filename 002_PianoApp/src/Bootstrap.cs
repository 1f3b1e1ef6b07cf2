using System.Collections.Generic;
using Autofac;
using Autofac.Extras.CommonServiceLocator;
using CommonServiceLocator;
using PianoApp.Services;
using VisualPiano.Services;
using Xamarin.Essentials;

namespace PianoApp
{
    public sealed class Bootstrap
    {
        /// <summary>
        /// Must run before any ServiceLocator lookup, because it builds the container and installs
        /// it as the global locator.
        /// </summary>
        public static void Initialize()
        {
            var builder = new ContainerBuilder();
            builder.RegisterType<ResourceService>().As<IResourceService>();
            builder.RegisterType<MidiService>().As<IMidiService>();
            builder.RegisterType<AudioService>().As<IAudioService>();
            builder.RegisterType<SfzMidiController>().As<ISfzMidiController>();
            // Only settings is a single shared instance; every other registration yields a new
            // object on each resolve.
            builder.RegisterType<SettingsService>().As<ISettings>().SingleInstance();
            builder.Register<IAudioEngine>(c => new AudioEngine(48000, 500, 0.5f));
            builder.Register<IPurchaseManager>(c =>
            {
                var dlc = new List<DlcInfo>();
                // Any platform other than Android gets the iOS product identifier.
                dlc.Add(new DlcInfo
                {
                    ApplicationBundle = "YOUR_APPLICATION_BUNDLE",
                    DlcName = "Professional",
                    Identifier = DeviceInfo.Platform == DevicePlatform.Android ? "YOUR_ANDROID_PRODUCT_ID" : "YOUR_IOS_PRODUCT_ID"
                });
                return new PurchaseManager(dlc);
            });
            // Each resolve builds a new game with its own audio engine, purchase manager and
            // controllers, sharing only the settings.
            builder.Register<IPianoGame>(c => new PianoGame(c.Resolve<IResourceService>(), c.Resolve<IAudioEngine>(), c.Resolve<ISfzMidiController>(), c.Resolve<IMidiService>(), c.Resolve<ISettings>(), c.Resolve<IPurchaseManager>()));
            builder.Register<IMidiController>(c => new AutoScenedMidiController(20));
            var container = builder.Build();
            var asl = new AutofacServiceLocator(container);
            // The provider returns the same locator on every call.
            ServiceLocator.SetLocatorProvider(() => asl);
        }
    }
}
