// Stands in for the Plugin.Connectivity library (Xam.Plugin.Connectivity, not served): whether the
// machine has a network connection.
using System.Net.NetworkInformation;

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static ConnectivityImplementation Current { get; } = new ConnectivityImplementation();
    }

    public class ConnectivityImplementation
    {
        public bool IsConnected => NetworkInterface.GetIsNetworkAvailable();
    }
}
