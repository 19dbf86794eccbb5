/*
 * Adds a single check that a Mirror connection is both connected and ready.
 */
using Mirror;

public static class NetworkConnectionExtension
{
    public static bool IsConnecedAndReady(this NetworkConnection connection)
    {
        return connection.isConnected && connection.isReady;
    }
}
