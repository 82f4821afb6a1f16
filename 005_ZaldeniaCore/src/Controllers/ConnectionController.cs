/*
 * Turns the connectivity plugin's change events into app events that carry a translated title, and
 * offers an on-demand check that also probes a server. Init must run before events flow; it
 * subscribes to the plugin and sets the translated strings used as titles.
 */
using Plugin.Connectivity;
using System;
using System.Threading.Tasks;
using Zaldenia.Core.Attributes;
using Zaldenia.Core.ViewModels.Contracts;
using Zaldenia.Core.Common;

namespace Zaldenia.Core.Controllers
{
    public class ConnectionController : ITranslatable
    {
        public static readonly ConnectionController Instance = new ConnectionController();

        #region ITranslatable
        [Translate("Common_NoInternet")]
        public string T_NoInternet { get; private set; }

        [Translate("Common_InternetAvailable")]
        public string T_InternetAvailable { get; private set; }
        #endregion

        public event EventHandler<AppConnectivityChangedEventArgs> OnConnectionChanged;

        private ConnectionController() { }

        public void Init()
        {
            // Each call adds another subscription, so calling Init twice raises
            // OnConnectionChanged twice per change.
            CrossConnectivity.Current.ConnectivityChanged += Plugin_ConnectivityChanged;
            Extensions.InternalSetTranslations(this);
        }

        void Plugin_ConnectivityChanged(object sender, Plugin.Connectivity.Abstractions.ConnectivityChangedEventArgs e)
        {
            // Title picks the available or no-internet text according to the new state;
            // Description is always empty here.
            AppConnectivityChangedEventArgs ReturnArgs = new AppConnectivityChangedEventArgs
            {
                Title = e.IsConnected ? T_InternetAvailable : T_NoInternet,
                Description = "",
                IsConnected = e.IsConnected
            };

            Debug.WriteLine($"[Connection changed] => Connected = {ReturnArgs.IsConnected}");
            OnConnectionChanged?.Invoke(this, ReturnArgs);
        }


        public async Task<bool> IsConnected(string api)
        {
            // Without a device connection the probe is skipped and false is returned at once.
            // Otherwise the result is whether the host answers on port 80 within 5000 ms.
            bool isConnected = CrossConnectivity.Current.IsConnected;

            // Try a ping to server if the device is connected.
            if(isConnected)
                isConnected = await CrossConnectivity.Current.IsRemoteReachable(api, 80, 5000);

            return isConnected;
        }
    }

    /// <summary>
    /// Adds display text to the plugin's event data so subscribers can show it directly.
    /// </summary>
    public class AppConnectivityChangedEventArgs : Plugin.Connectivity.Abstractions.ConnectivityChangedEventArgs
    {
        public string Title { get; set; }
        public string Description { get; set; }
    }
}
