// Stand-in for Xamarin.Essentials' Connectivity, DeviceInfo, ExperimentalFeatures and Permissions:
// the phone this host plays is an Android 13 device on the internet.
using System;
using System.Collections.Generic;

namespace Xamarin.Essentials
{
    public enum NetworkAccess { Unknown, None, Local, ConstrainedInternet, Internet }

    public static class Connectivity
    {
        /// <summary>
        /// Always Internet in this stub, unlike Xamarin.Essentials, which reports the device's
        /// current connection.
        /// </summary>
        public static NetworkAccess NetworkAccess => NetworkAccess.Internet;
    }

    public readonly struct DevicePlatform : IEquatable<DevicePlatform>
    {
        readonly string name;

        DevicePlatform(string name) => this.name = name;

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");

        public bool Equals(DevicePlatform other) => name == other.name;
        public override bool Equals(object obj) => obj is DevicePlatform other && Equals(other);
        public override int GetHashCode() => name?.GetHashCode() ?? 0;
        public override string ToString() => name ?? string.Empty;
        public static bool operator ==(DevicePlatform left, DevicePlatform right) => left.Equals(right);
        public static bool operator !=(DevicePlatform left, DevicePlatform right) => !left.Equals(right);
    }

    public static class DeviceInfo
    {
        /// <summary>
        /// Fixed to Android 13 here, whereas Xamarin.Essentials reports the running device's
        /// platform and OS version.
        /// </summary>
        public static DevicePlatform Platform => DevicePlatform.Android;
        public static Version Version { get; } = new Version(13, 0);
        public static string VersionString => "13";
    }

    public static class ExperimentalFeatures
    {
        static readonly HashSet<string> enabled = new HashSet<string>();

        public static void Enable(params string[] featureNames)
        {
            lock (enabled)
                enabled.UnionWith(featureNames);
        }
    }

    /// <summary>Only imported by the app (using static); none of its members is called.</summary>
    public static class Permissions
    {
    }
}
