using System.Collections.Generic;
using Autofac;
using Autofac.Extras.CommonServiceLocator;
using CommonServiceLocator;
using PianoApp.Services;
using PianoApp.iOS.Services;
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
            // Only settings and the purchase manager are single shared instances; every other
            // registration yields a new object on each resolve.
            builder.RegisterInstance(Settings.Current).As<ISettings>();
            builder.Register<IAudioEngine>(c => new AudioEngine(true));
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
                return PurchaseManager.SharedManager;
            });
            // Each resolve builds a new game with its own audio engine and controllers, sharing
            // only the settings and the purchase manager.
            builder.Register<IPianoGame>(c => new PianoGame(c.Resolve<IResourceService>(), c.Resolve<IAudioEngine>(), c.Resolve<ISfzMidiController>(), c.Resolve<IMidiService>(), c.Resolve<ISettings>(), c.Resolve<IPurchaseManager>()));
            builder.Register<IMidiController>(c => new MidiController());
            var container = builder.Build();
            var asl = new AutofacServiceLocator(container);
            // The provider returns the same locator on every call.
            ServiceLocator.SetLocatorProvider(() => asl);
        }
    }
}
