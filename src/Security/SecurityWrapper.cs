/*
 * Picks the policy administration endpoint by a flag fixed at construction and forwards cache
 * reads, fills and flushes to one SecurityCache, which it creates with a reference to itself.
 */
using BMS.Utils;
using MinoTia.Security.Authorization.PolicyAdministrationPoint;

namespace BMS.ServicesWrapper.Security
{
    /// <summary>
    /// Reaches the policy administration point through the pooled client and keeps its cache.
    /// </summary>
    internal class SecurityWrapper : ISecurityWrapper
    {
        private SecurityCache _cache;
        private bool _isWindows;

        public SecurityWrapper(bool isWindows)
        {
            _isWindows = isWindows;
            _cache = new SecurityCache(this);
        }

        public AdministrativeFunctionsClient AdministrativeFunctionsClient
        {
            get
            {
                // Each read asks ProxyManager anew, so two reads can return different client
                // instances.
                if (_isWindows)
                    return ProxyManager.GetProxy<AdministrativeFunctionsClient>("AdministrativeFunctionsWindows");
                return ProxyManager.GetProxy<AdministrativeFunctionsClient>("AdministrativeFunctions");
            }
        }

        public string GetCurrentDomain()
        {
            string domain = _cache.GetCurrentDomain();
            // A null from the cache counts as a miss: the domain is cached once and read again,
            // and if it is still null, null is returned.
            if (domain == null)
            {
                _cache.CacheCurrentDomain();
                domain = _cache.GetCurrentDomain();
            }
            return domain;
        }

        public void FillCache()
        {
            _cache.FillCache();
        }

        public void FlushCache()
        {
            _cache.FlushCache();
        }
    }
}
