/*
 * Stand-in for Microsoft App Center (AppCenter, Analytics, Crashes): the crash and analytics
 * services are not rebuilt; what the app hands them is printed to standard error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        public static void Start(string appSecret, params Type[] services)
        {
            Console.Error.WriteLine("[AppCenter] started with " + string.Join(", ", services.Select(i => i.Name)));
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        public static Task SetEnabledAsync(bool enabled)
        {
            Console.Error.WriteLine("[Analytics] enabled: " + enabled);
            return Task.CompletedTask;
        }
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            var details = properties == null ? string.Empty : " " + string.Join(", ", properties.Select(i => i.Key + "=" + i.Value));
            Console.Error.WriteLine("[Crashes] " + exception.GetType().Name + ": " + exception.Message + details);
        }
    }
}
