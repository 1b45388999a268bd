// Stand-in for Xamarin.Essentials (the device): the network state of this machine (or offline, when the host is
// told so), the accelerometer (readings come from the host's tilt command), vibration (counted), platform calls.
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Numerics;
using Android.App;
using Android.OS;

namespace Xamarin.Essentials
{
    public class FeatureNotSupportedException : Exception
    {
    }

    public enum NetworkAccess
    {
        Unknown = 0,
        None = 1,
        Local = 2,
        ConstrainedInternet = 3,
        Internet = 4
    }

    public static class Connectivity
    {
        // Set by the host (offline) or a test; null: the machine's own state.
        internal static NetworkAccess? Forced;

        public static NetworkAccess NetworkAccess => Forced ?? (NetworkInterface.GetAllNetworkInterfaces().Any(n =>
            n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
            ? NetworkAccess.Internet : NetworkAccess.Local);
    }

    public enum SensorSpeed
    {
        Default = 0,
        UI = 1,
        Game = 2,
        Fastest = 3
    }

    public struct AccelerometerData
    {
        public Vector3 Acceleration { get; }

        internal AccelerometerData(float x, float y, float z)
        {
            Acceleration = new Vector3(x, y, z);
        }
    }

    public class AccelerometerChangedEventArgs : EventArgs
    {
        public AccelerometerData Reading { get; }

        internal AccelerometerChangedEventArgs(AccelerometerData reading)
        {
            Reading = reading;
        }
    }

    public static class Accelerometer
    {
        internal static bool IsMonitoring;

        public static event EventHandler<AccelerometerChangedEventArgs> ReadingChanged;

        public static void Start(SensorSpeed sensorSpeed) => IsMonitoring = true;

        public static void Stop() => IsMonitoring = false;

        // One reading from the host's tilt command, given only while started.
        internal static void Reading(float x, float y, float z)
        {
            if (IsMonitoring)
            {
                ReadingChanged?.Invoke(null, new AccelerometerChangedEventArgs(new AccelerometerData(x, y, z)));
            }
        }
    }

    public static class Vibration
    {
        internal static int Count;

        public static void Vibrate(TimeSpan duration) => Count++;
    }

    public static class Platform
    {
        public static void Init(Activity activity, Bundle bundle) { }

        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults) { }
    }
}
