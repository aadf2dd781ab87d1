// Stand-in for the maker's logging library (WelraLix.CentralizedLogger): Log.Post writes the
// entry to standard error instead of sending it to a logging service.
using System;

namespace WelraLix.CentralizedLogger
{
    public enum DatadogStatus { Info, Warning, Error }

    public static class Log
    {
        public static void Post(Exception exception, string message, DatadogStatus status, string service)
        {
            Console.Error.WriteLine($"[{status}] {service}: {message} {exception}");
        }
    }
}
