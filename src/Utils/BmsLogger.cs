using System.Diagnostics;

namespace BMS.Utils
{
    /// <summary>
    /// Writes prefixed information and error lines to the trace listeners.
    /// </summary>
    public class BmsLogger
    {
        private readonly string _prefix;

        public BmsLogger(string prefix)
        {
            _prefix = prefix;
        }

        public void LogInformation(string message)
        {
            Trace.TraceInformation(_prefix + message);
        }

        public void LogError(string message)
        {
            Trace.TraceError(_prefix + message);
        }
    }
}
