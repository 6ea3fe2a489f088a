using MinoTia.Security.Authorization.PolicyAdministrationPoint;

namespace BMS.ServicesWrapper.Security
{
    /// <summary>
    /// The policy administration point and its cache.
    /// </summary>
    public interface ISecurityWrapper
    {
        /// <summary>
        /// The policy administration client; each read hands out a client from the pool.
        /// </summary>
        AdministrativeFunctionsClient AdministrativeFunctionsClient { get; }

        /// <summary>
        /// The current security domain, from the cache; a miss caches it first.
        /// </summary>
        string GetCurrentDomain();

        /// <summary>
        /// Fills the security cache: domains, current domain, permissions, policies of all facilities, roles.
        /// </summary>
        void FillCache();

        /// <summary>
        /// Clears the security cache.
        /// </summary>
        void FlushCache();
    }
}
