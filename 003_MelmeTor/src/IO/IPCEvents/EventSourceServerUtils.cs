/*
 * Derives the executable file name and both wait-handle names from the server name. Client and
 * server must use these helpers to reach the same named objects.
 */
namespace MelmeTor.IO.IPCEvents
{
    public static class EventSourceServerUtils
    {
        public static string ToExecutableName(this string serverName)
        {
            return serverName + ".exe";
        }

        public static string ToStartedEventName(this string serverName)
        {
            return serverName + "Started";
        }

        public static string ToClientStartedEventName(this string serverName)
        {
            return serverName + "ClientStarted";
        }
    }
}
