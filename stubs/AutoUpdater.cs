// Stand-in for the package Autoupdater.NET, the client of an update server, which is not served here.
// It reaches no server: there is never an update to offer.
namespace AutoUpdaterDotNET
{
    public static class AutoUpdater
    {
        public static void Start(string appCast)
        {
        }
    }
}
