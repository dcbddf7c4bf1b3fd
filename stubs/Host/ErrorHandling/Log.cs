// Stand-in for the host application's log, written to System.Diagnostics.Trace; see README.
using System;
using System.Diagnostics;

namespace LanlaZa.ErrorHandling
{
    public static class Log
    {
        public static void Error(string message)
        {
            Trace.TraceError(message);
        }

        public static void Error(Exception exception)
        {
            Trace.TraceError(exception.ToString());
        }

        public static void WriteInfo(string message)
        {
            Trace.TraceInformation(message);
        }
    }
}
