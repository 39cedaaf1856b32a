// Stand-in for Plugin.DeviceInfo: the platform, as Xamarin.Essentials reports it.
using Plugin.DeviceInfo.Abstractions;

namespace Plugin.DeviceInfo.Abstractions
{
    public enum Platform { Unknown, iOS, Android }

    public interface IDeviceInfo
    {
        Platform Platform { get; }
    }
}

namespace Plugin.DeviceInfo
{
    public static class CrossDeviceInfo
    {
        public static IDeviceInfo Current { get; } = new DeviceInfoImplementation();

        class DeviceInfoImplementation : IDeviceInfo
        {
            /// <summary>
            /// Every platform but Android gives Unknown; the plugin also reports iOS.
            /// </summary>
            public Platform Platform =>
                Xamarin.Essentials.DeviceInfo.Platform == Xamarin.Essentials.DevicePlatform.Android ? Platform.Android : Platform.Unknown;
        }
    }
}
