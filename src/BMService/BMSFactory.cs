using BMS.Utils;

namespace BMS.ServicesWrapper.BMService
{
    /// <summary>
    /// Hands out clients of the central cache service.
    /// </summary>
    public static class BMSFactory
    {
        /// <summary>
        /// A client of the central cache service (endpoint "BedManagerCacheWindows"), from the pool.
        /// </summary>
        public static BedManagerCacheClient BedManagerCacheClientWindows
        {
            get { return ProxyManager.GetProxy<BedManagerCacheClient>("BedManagerCacheWindows"); }
        }
    }
}
