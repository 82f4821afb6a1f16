/*
 * Stand-in for Microsoft App Center (AppCenter.Start, Analytics, Crashes.TrackError): it records
 * what it is given and prints it; no crash or analytics service is contacted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        public static string AppSecret { get; private set; }

        public static IReadOnlyList<Type> Services { get; private set; } = new Type[0];

        public static void Start(string appSecret, params Type[] services)
        {
            AppSecret = appSecret;
            Services = services;
            Console.Error.WriteLine($"[AppCenter] started with {string.Join(", ", services.Select(s => s.Name))}");
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public class Analytics
    {
        public static bool Enabled { get; private set; }

        public static Task SetEnabledAsync(bool enabled)
        {
            Enabled = enabled;
            return Task.CompletedTask;
        }
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public class Crashes
    {
        private static readonly List<Exception> _errors = new List<Exception>();

        /// <summary>
        /// App Center's Crashes has no Errors member; in this stub it returns a new list of every
        /// exception passed to TrackError, taken under the same lock.
        /// </summary>
        public static IReadOnlyList<Exception> Errors
        {
            get
            {
                lock (_errors)
                {
                    return _errors.ToList();
                }
            }
        }

        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            lock (_errors)
            {
                _errors.Add(exception);
            }
            var details = properties == null ? "" : " " + string.Join(", ", properties.Select(p => $"{p.Key}={p.Value}"));
            Console.Error.WriteLine($"[AppCenter] error: {exception.GetType().Name}: {exception.Message}{details}");
        }
    }
}
