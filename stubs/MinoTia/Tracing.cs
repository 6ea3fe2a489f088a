// Stand-in for the maker's tracing library: only the members this project uses.
using System;
using System.Diagnostics;
using System.Reflection;

namespace MinoTia.Tracing
{
    /// <summary>
    /// Entry and exit tracing of methods, written with System.Diagnostics.Trace when enabled.
    /// </summary>
    public static class IWTrace
    {
        /// <summary>
        /// True when method entries are traced.
        /// </summary>
        public static bool IsEntryEnabled { get; set; }

        /// <summary>
        /// True when method exits are traced.
        /// </summary>
        public static bool IsExitEnabled { get; set; }

        /// <summary>
        /// Traces the entry of a method.
        /// </summary>
        public static void Entry(MethodBase method, DateTime now)
        {
            if (IsEntryEnabled)
                Trace.WriteLine(string.Format("{0:o} Entry {1}.{2}", now, method.DeclaringType, method.Name));
        }

        /// <summary>
        /// Traces the exit of a method and the time spent in it.
        /// </summary>
        public static void Exit(MethodBase method, DateTime now, DateTime entry)
        {
            if (IsExitEnabled)
                Trace.WriteLine(string.Format("{0:o} Exit {1}.{2} ({3} ms)", now, method.DeclaringType, method.Name, (now - entry).TotalMilliseconds));
        }
    }
}
