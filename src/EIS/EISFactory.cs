using BMS.Utils;
using BMS.ServicesWrapper.Proxy.EIS;

namespace BMS.ServicesWrapper.EIS
{
    /// <summary>
    /// Hands out the registry wrappers and the registry clients.
    /// </summary>
    public static class EISFactory
    {
        private static readonly IEISWrapper _instance = new EISWrapper(false);
        private static readonly IEISWrapper _instanceWindows = new EISWrapper(true);
        private static readonly IEISWrapper _instanceFromWCF = new EISWrapper(false);

        /// <summary>
        /// The wrapper that uses the plain clients.
        /// </summary>
        public static IEISWrapper Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// The wrapper that uses the Windows-authenticated clients.
        /// </summary>
        public static IEISWrapper InstanceWindows
        {
            get { return _instanceWindows; }
        }

        /// <summary>
        /// The wrapper for callers that run inside a WCF service; it uses the plain clients.
        /// </summary>
        public static IEISWrapper InstanceFromWCF
        {
            get { return _instanceFromWCF; }
        }

        /// <summary>
        /// A query client (endpoint "QueryFunctions"), from the pool.
        /// </summary>
        public static QueryFunctionsClient QueryFunctionsClient
        {
            get { return ProxyManager.GetProxy<QueryFunctionsClient>("QueryFunctions"); }
        }

        /// <summary>
        /// A query client (endpoint "QueryFunctionsWindows"), from the pool.
        /// </summary>
        public static QueryFunctionsClient QueryFunctionsClientWindows
        {
            get { return ProxyManager.GetProxy<QueryFunctionsClient>("QueryFunctionsWindows"); }
        }

        /// <summary>
        /// An entity management client (endpoint "EntityManagement"), from the pool.
        /// </summary>
        public static EntityManagementClient EntityManagementClient
        {
            get { return ProxyManager.GetProxy<EntityManagementClient>("EntityManagement"); }
        }

        /// <summary>
        /// An entity management client (endpoint "EntityManagementWindows"), from the pool.
        /// </summary>
        public static EntityManagementClient EntityManagementClientWindows
        {
            get { return ProxyManager.GetProxy<EntityManagementClient>("EntityManagementWindows"); }
        }
    }
}
