/*
 * Stand-in for Plugin.Connectivity (Xam.Plugin.Connectivity): the connection state read from the
 * machine's network interfaces, a change event from the operating system, and reachability by a
 * TCP connection.
 */
using System;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading.Tasks;
using Plugin.Connectivity.Abstractions;

namespace Plugin.Connectivity.Abstractions
{
    public class ConnectivityChangedEventArgs : EventArgs
    {
        public bool IsConnected { get; set; }
    }

    public delegate void ConnectivityChangedEventHandler(object sender, ConnectivityChangedEventArgs e);

    /// <summary>
    /// Only three members are declared here, while the plugin's IConnectivity also has
    /// ConnectionTypes, Bandwidths, IsReachable and ConnectivityTypeChanged.
    /// </summary>
    public interface IConnectivity
    {
        bool IsConnected { get; }
        event ConnectivityChangedEventHandler ConnectivityChanged;
        Task<bool> IsRemoteReachable(string host, int port = 80, int msTimeout = 5000);
    }
}

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static IConnectivity Current { get; } = new NetworkConnectivity();
    }

    class NetworkConnectivity : IConnectivity
    {
        public NetworkConnectivity()
        {
            NetworkChange.NetworkAvailabilityChanged += (sender, e) =>
                ConnectivityChanged?.Invoke(this, new ConnectivityChangedEventArgs { IsConnected = e.IsAvailable });
        }

        public bool IsConnected => NetworkInterface.GetIsNetworkAvailable();

        public event ConnectivityChangedEventHandler ConnectivityChanged;

        public async Task<bool> IsRemoteReachable(string host, int port = 80, int msTimeout = 5000)
        {
            try
            {
                var uri = Uri.TryCreate(host, UriKind.Absolute, out var parsed) ? parsed : null;
                using (var client = new TcpClient())
                {
                    var connect = client.ConnectAsync(uri?.Host ?? host, uri?.Port ?? port);
                    return await Task.WhenAny(connect, Task.Delay(msTimeout)) == connect && client.Connected;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
