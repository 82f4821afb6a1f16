using System.Runtime.CompilerServices;

namespace Vissengids.Tests
{
    static class TestHome
    {
        // The app keeps its files under HOME: the tests give it a folder of their own.
        [ModuleInitializer]
        internal static void Init()
        {
            var home = Path.Combine(Path.GetTempPath(), "vissengids-tests-" + Environment.ProcessId);
            if (Directory.Exists(home))
            {
                Directory.Delete(home, true);
            }
            Directory.CreateDirectory(home);
            Environment.SetEnvironmentVariable("HOME", home);
        }
    }
}
