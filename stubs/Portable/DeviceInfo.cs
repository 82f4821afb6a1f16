/*
 * Stand-in for Plugin.DeviceInfo: the app version is the version of the assembly that asks.
 */
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Plugin.DeviceInfo
{
    public interface IDeviceInfo
    {
        string AppVersion { get; }
    }

    public static class CrossDeviceInfo
    {
        public static IDeviceInfo Current { get; } = new AssemblyDeviceInfo();
    }

    class AssemblyDeviceInfo : IDeviceInfo
    {
        public string AppVersion
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Assembly.GetCallingAssembly().GetName().Version?.ToString(3); }
        }
    }
}
