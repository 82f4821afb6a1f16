using AndroidHost;
using Vissengids.Tests.Android;
using Vissengids.Tests.Core;
using Xunit;

namespace Vissengids.Tests.App
{
    /// <summary>
    /// The app started on the phone by the host, as a user starts it, with the API stand-in in this
    /// process. Disposing closes it and leaves none of its handlers behind.
    /// </summary>
    sealed class AppSession : IDisposable
    {
        private readonly FrameworkState _state = new FrameworkState();

        public AppSession(string share = null)
        {
            CoreApp.StartApiAsync().Wait();
            // A second request for the same screen within a second is dropped by the framework.
            Thread.Sleep(1000);
            Host.Start(share);
            Screen = Host.Screen();
        }

        /// <summary>
        /// The screen as the host printed it last.
        /// </summary>
        public string Screen { get; private set; }

        /// <summary>
        /// Runs a host command and takes the new screen.
        /// </summary>
        public string Do(string command)
        {
            Host.Execute(command);
            return Screen = Host.Screen();
        }

        /// <summary>
        /// The number of the first tappable line of the screen that holds the text.
        /// </summary>
        public int Number(string text)
        {
            var line = Screen.Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.StartsWith("[") && l.Contains(text));
            Assert.True(line != null, $"Nothing to tap holds \"{text}\" on\n{Screen}");
            return int.Parse(line.Substring(1, line.IndexOf(']') - 1));
        }

        public string Tap(string text) => Do("tap " + Number(text));

        public string Type(string field, string text) => Do($"type {Number(field)} {text}");

        public void Dispose()
        {
            _state.Restore();
        }
    }
}
