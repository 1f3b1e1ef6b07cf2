// Stand-in for Xamarin.Essentials DeviceInfo: the app runs as its iOS head, so the platform is iOS.
namespace Xamarin.Essentials
{
    public static class DeviceInfo
    {
        public static DevicePlatform Platform => DevicePlatform.iOS;
    }
}
