/*
 * Keeps process-wide, in-memory copies of security data fetched through the wrapper's
 * administrative client: domains, the current domain, domains or workgroups, permissions for the
 * domain and organization resource types, policies for each facility, roles by name, and per-key
 * role and permission lists. All of that state sits in static fields, so every instance shares it;
 * an instance only supplies the client used for fetching. FillCache loads the service-backed parts
 * in one pass after FlushCache empties everything, the Cache* methods refresh single parts, and
 * the Add, Manage and Update methods patch entries in place. Each method that changes shared state
 * does so inside one write lock. GetRoles returns a copy, while the other getters return the
 * stored objects themselves or null.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using BMS.Facade.Data;
using BMS.ServicesWrapper.EIS;
using MinoTia.Security.Authorization.PolicyAdministrationPoint;

namespace BMS.ServicesWrapper.Security
{
    internal class SecurityCache
    {
        /// <summary>
        /// One lock guards every write to the static fields below. It is created with the default
        /// no-recursion policy, so a method holding it must not call another method that takes it.
        /// </summary>
        private static readonly ReaderWriterLockSlim cacheLock = new ReaderWriterLockSlim();

        /// <summary>
        /// Starts as an empty list while _domainsOrWorkGroups starts as null. FlushCache empties
        /// this one but sets that one back to null, so before a fill their getters return an empty
        /// list and null respectively.
        /// </summary>
        private static List<string> _domains = new List<string>();
        private static List<string> _domainsOrWorkGroups = null;
        /// <summary>
        /// Keys compare case-insensitively; FillCache fills only the two resource-type constants
        /// below.
        /// </summary>
        private static ConcurrentDictionary<string, List<DefinitionBase>> _permissionsByResourceType = new ConcurrentDictionary<string, List<DefinitionBase>>(StringComparer.InvariantCultureIgnoreCase);
        /// <summary>
        /// One Role_Resource per facility policy, looked up by Extension in
        /// ManagePoliciesForOrganizationsByRole.
        /// </summary>
        private static List<Role_Resource> _policiesByOrganizations = new List<Role_Resource>();
        /// <summary>
        /// Keyed by role name ignoring case, so "Admin" and "admin" share one entry.
        /// </summary>
        private static ConcurrentDictionary<string, Role> _rolesByNames = new ConcurrentDictionary<string, Role>(StringComparer.InvariantCultureIgnoreCase);
        private static ConcurrentDictionary<string, List<Role>> _userRoles = new ConcurrentDictionary<string, List<Role>>(StringComparer.InvariantCultureIgnoreCase);
        /// <summary>
        /// Keyed by user name in the user methods, but UpdateUserRolesAndPermissions also moves
        /// entries here by role name.
        /// </summary>
        private static ConcurrentDictionary<string, List<Permission>> _userPermissionsCache = new ConcurrentDictionary<string, List<Permission>>(StringComparer.InvariantCultureIgnoreCase);

        private const string DOMAIN_RESOURCE_TYPE = "HL7-RIM-V3-DOMAIN";
        private const string ORGANIZATION_RESOURCE_TYPE = "HL7-RIM-V3-ORGANIZATION";
        private const string OPERATIONS_RESOURCE_EXTENSION = "HM3Services";
        private ISecurityWrapper _SecurityWrapper;
        private const string BUILD_IN = "Built-in";
        private static string _currentDomain =null ;
        internal SecurityCache(ISecurityWrapper SecurityWrapper)
        {
            this._SecurityWrapper = SecurityWrapper;
        }
     
        internal void FlushCache()
        {
            cacheLock.EnterWriteLock();
            try
            {
                // Lists and dictionaries are cleared in place rather than replaced, so one that a
                // caller got earlier from a getter is emptied too. The null checks cover a field
                // that was assigned null from the client.
                if (_domains != null && _domains.Count > 0) { _domains.Clear(); }
                if (_permissionsByResourceType != null && _permissionsByResourceType.Count > 0) { _permissionsByResourceType.Clear(); }
                if (_policiesByOrganizations != null && _policiesByOrganizations.Count > 0) { _policiesByOrganizations.Clear(); }
                if (_rolesByNames != null && _rolesByNames.Count > 0) { _rolesByNames.Clear(); }
                if (_userRoles != null && _userRoles.Count > 0) { _userRoles.Clear(); }
                if (_userPermissionsCache != null && _userPermissionsCache.Count > 0) { _userPermissionsCache.Clear(); }
                _domainsOrWorkGroups = null;
                _currentDomain = null;
            }
            finally
            {
                cacheLock.ExitWriteLock();
            }
        }

        internal void FillCache()
        {
            // FlushCache runs before the write lock is taken because it takes the same lock
            // itself; entering it while already holding the lock would throw
            // LockRecursionException.
            this.FlushCache();
            cacheLock.EnterWriteLock();
            try
            {
                _domains = _SecurityWrapper.AdministrativeFunctionsClient.GetAvailableDomains();
                _currentDomain = _SecurityWrapper.AdministrativeFunctionsClient.GetCurrentDomain();
                _domainsOrWorkGroups = _SecurityWrapper.AdministrativeFunctionsClient.GetDomains();

                // TryAdd never overwrites, but the flush just emptied the dictionary, so both keys
                // are new here.
                _permissionsByResourceType.TryAdd(DOMAIN_RESOURCE_TYPE, _SecurityWrapper.AdministrativeFunctionsClient.GetPermissionsByResourceType(DOMAIN_RESOURCE_TYPE));
                _permissionsByResourceType.TryAdd(ORGANIZATION_RESOURCE_TYPE, _SecurityWrapper.AdministrativeFunctionsClient.GetPermissionsByResourceType(ORGANIZATION_RESOURCE_TYPE));

                // The query string holds three semicolon-terminated parts per facility, e.g. two
                // facilities give "r1;e1;HL7-RIM-V3-ORGANIZATION;r2;e2;HL7-RIM-V3-ORGANIZATION;",
                // and no facilities give an empty string.
                List<Facility> facilities = EISFactory.InstanceFromWCF.GetFacilities().ToList<Facility>();
                StringBuilder strBuilder = new StringBuilder();

                foreach (Facility facility in facilities)
                {
                    strBuilder.Append(facility.Id.root);
                    strBuilder.Append(";");
                    strBuilder.Append(facility.Id.extension);
                    strBuilder.Append(";");
                    strBuilder.Append(ORGANIZATION_RESOURCE_TYPE);
                    strBuilder.Append(";");
                }
                // One bulk call fetches the policies for all facilities, replacing the list object
                // rather than filling the cleared one.
                _policiesByOrganizations = _SecurityWrapper.AdministrativeFunctionsClient.GetBulkPolicies(strBuilder.ToString());

                List<Role> roles = _SecurityWrapper.AdministrativeFunctionsClient.GetRoles(ReturnPermissions: false);
                foreach (Role role in roles)
                {
                    // TryAdd keeps the first of two roles whose names differ only in case.
                    _rolesByNames.TryAdd(role.Name, role);
                }



               
            }
            finally
            {
                cacheLock.ExitWriteLock();
            }
        }
        /// <summary>
        /// Returns the stored list itself, so changes a caller makes to it change the cache, and a
        /// later flush empties it under the caller.
        /// </summary>
        internal List<String> GetAvailableDomains()
        {
            return _domains;
        }

        /// <summary>
        /// Returns null for any resource type other than the two that FillCache loads.
        /// </summary>
        internal List<DefinitionBase> GetPermissionsByResourceType(string resourceType)
        {
            List<DefinitionBase> permissions;
            if (_permissionsByResourceType.TryGetValue(resourceType, out permissions))
            {
                return permissions;
            }
            return null;
            
        }
        internal List<Role_Resource> GetPoliciesForOrganizations()
        {
            return _policiesByOrganizations;
        }
        /// <summary>
        /// Name matching ignores case; null when no role has that name.
        /// </summary>
        internal Role GetRoleByName(string name)
        {
            Role role;
            if(_rolesByNames.TryGetValue(name, out role))
            {
                return role;
            }
            return null;
        }

        /// <summary>
        /// Builds a new list as a snapshot of the roles at the time of the call.
        /// </summary>
        internal List<Role> GetRoles()
        {
            return new List<Role>(_rolesByNames.Values);
        }

        /// <summary>
        /// Null when the id has no entry, which includes ids last given a null or empty list
        /// through CacheUserRoles.
        /// </summary>
        internal List<Role> GetUserRoles(string id)
        {
            List<Role> roles;
            if(_userRoles.TryGetValue(id, out roles))
            {
                return roles;
            }
            return null;
        }

        /// <summary>
        /// The returned list is the cached one, so AddUserPermissionsToCache changes it in place
        /// afterwards.
        /// </summary>
        internal List<Permission> GetUserPermissionsCache(string userName)
        {
            List<Permission> permissions;
            if (_userPermissionsCache.TryGetValue(userName, out permissions))
            {
                return permissions;
            }
            return null;
        }

        internal List<string> GetDomainsOrWorkGroups()
        {
            return _domainsOrWorkGroups;
        }

        internal string GetCurrentDomain()
        {
            return _currentDomain;
        }

        internal void CacheAvailableDomains()
        {
            cacheLock.EnterWriteLock();

            try
            {
                _domains = _SecurityWrapper.AdministrativeFunctionsClient.GetAvailableDomains();
            }
            finally
            {
                cacheLock.ExitWriteLock();
            }
        }

        internal void ClearUserPermissionsCache(string userName)
        {
            cacheLock.EnterWriteLock();

            try
            {
                // The removed list is discarded; a missing user name is a no-op.
                if (_userPermissionsCache.ContainsKey(userName))
                {
                    List<Permission> removedObj = null;
                    _userPermissionsCache.TryRemove(userName, out removedObj);                    
                }
            }
            finally
            {
                cacheLock.ExitWriteLock();
            }
        }

        internal void AddUserPermissionsToCache(string userName, Permission permission)
        {
            cacheLock.EnterWriteLock();

            try
            {
                // The user gets an empty list first, so the lookup and Add below always find an
                // entry.
                if (!_userPermissionsCache.ContainsKey(userName))
                {
                    _userPermissionsCache.TryAdd(userName, new List<Permission>());
                }
                // At most one entry per Operation and ResourceExtension pair is kept, both
                // compared ignoring case: with ("Read", "Ward") cached, adding ("READ", "ward")
                // removes the old entry and appends the new one.
                Permission perm = _userPermissionsCache[userName].Where(a => a.Operation.Equals(permission.Operation, StringComparison.InvariantCultureIgnoreCase)
                                                                        && a.ResourceExtension.Equals(permission.ResourceExtension, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();
                if (perm != null)
                {
                    _userPermissionsCache[userName].Remove(perm);
                }

                _userPermissionsCache[userName].Add(permission);
            }
            finally
            {
                cacheLock.ExitWriteLock();
            }
        }

        internal void CachePoliciesForOrganizations()
        {
            cacheLock.EnterWriteLock();

            try
            {
                // Builds the same facility query string as FillCache and replaces the whole policy
                // list with the result.
                List<Facility> facilities = EISFactory.InstanceFromWCF.GetFacilities().ToList<Facility>();
                StringBuilder strBuilder = new StringBuilder();

                foreach (Facility facility in facilities)
                {
                    strBuilder.Append(facility.Id.root);
                    strBuilder.Append(";");
                    strBuilder.Append(facility.Id.extension);
                    strBuilder.Append(";");
                    strBuilder.Append(ORGANIZATION_RESOURCE_TYPE);
                    strBuilder.Append(";");
                }
                _policiesByOrganizations = _SecurityWrapper.AdministrativeFunctionsClient.GetBulkPolicies(strBuilder.ToString());
            }
            finally
            {
                cacheLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Adds or removes a role in the cached policy of each given facility, with read and write
        /// permission ids chosen per facility.
        /// </summary>
        internal void ManagePoliciesForOrganizationsByRole(Role role, List<PermissionFacility> facilities, bool isRemove, DefinitionBase readPermission, DefinitionBase writePermission)
        {
            cacheLock.EnterWriteLock();

            try
            {
                // With no policies cached, the full list is reloaded from the service instead, and
                // the role change requested by the arguments is not applied in this branch.
                if (_policiesByOrganizations == null || _policiesByOrganizations.Count == 0)
                {
                    List<Facility> tmpFacilities = EISFactory.InstanceFromWCF.GetFacilities().ToList<Facility>();
                    StringBuilder sb = new StringBuilder();

                    foreach (Facility fac in tmpFacilities)
                    {
                        sb.Append(fac.Id.root);
                        sb.Append(";");
                        sb.Append(fac.Id.extension);
                        sb.Append(";");
                        sb.Append(ORGANIZATION_RESOURCE_TYPE);
                        sb.Append(";");
                    }
                    _policiesByOrganizations = _SecurityWrapper.AdministrativeFunctionsClient.GetBulkPolicies(sb.ToString());

                    tmpFacilities = null;
                    sb = null;
                }
                else
                {
                    Role_Resource org = null;
                    List<string> permissions = null;

                    foreach (PermissionFacility pf in facilities)
                    {
                        // Matching uses only the facility extension, ignoring case and the root;
                        // facilities with no cached policy are skipped.
                        org = _policiesByOrganizations.Where(a => a.Extension.Equals(pf.Facility.Id.extension, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();

                        // A facility whose policy has no roles yet gets a role list, so its first
                        // role is added here too.
                        if (org != null)
                        {
                            if (org.RoleList == null) org.RoleList = new List<Role>();
                            if (isRemove)
                            {
                                // Removes every entry for the role, matching its Id ignoring case,
                                // so any duplicates go too.
                                org.RoleList.RemoveAll(a => a.Id.Equals(role.Id, StringComparison.InvariantCultureIgnoreCase));
                            }
                            else
                            {
                                // Each added entry gets its own list, e.g. ReadAccess true and
                                // WriteAccess false give [readPermission.Id]. writePermission is
                                // read only when WriteAccess is true, and both false give an empty
                                // list.
                                permissions = new List<string>();
                                if (pf.ReadAccess)
                                {
                                    permissions.Add(readPermission.Id);
                                }

                                if (pf.WriteAccess)
                                {
                                    permissions.Add(writePermission.Id);
                                }

                                // A new Role copies the identity fields, so the cached role object
                                // in _rolesByNames keeps its own Permissions.
                                org.RoleList.Add(new Role() { Id = role.Id, Name = role.Name, Description = role.Description, ExtensionData = role.ExtensionData, Permissions = permissions });
                            }
                        }
                    }
                }
            }
            finally
            {
                cacheLock.ExitWriteLock();
            }
        }

        internal void CacheNewRole(Role role)
        {
            cacheLock.EnterWriteLock();

            try
            {
                if (_rolesByNames != null)
                {
                    // Inserts or replaces by name ignoring case; a renamed role passed here leaves
                    // its entry under the old name in place.
                    if (!_rolesByNames.ContainsKey(role.Name))
                    {
                        _rolesByNames.TryAdd(role.Name, role);
                    }
                    else
                    {
                        _rolesByNames[role.Name] = role;
                    }
                }
            }

            finally
            {
                cacheLock.ExitWriteLock();
            }
        }

        internal void CacheUserRoles(User user, List<Role> roles)
        {
            cacheLock.EnterWriteLock();

            try
            {
                // Any old entry is removed first, and only a non-empty list is stored, so null or
                // empty roles leave the user with no entry.
                if (_userRoles.ContainsKey(user.Id))
                {
                    List<Role> removed = null;
                    _userRoles.TryRemove(user.Id, out removed);
                }

                if (roles != null && roles.Count > 0)
                {
                    _userRoles.TryAdd(user.Id, roles);
                }
            }
            finally
            {
                cacheLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Stores the user's new roles, then re-keys the built-in role from oldUserRole to its new
        /// name in the role map, the permission map and every policy role list.
        /// </summary>
        internal void UpdateUserRolesAndPermissions(User user, List<Role> roles, string oldUserRole)
        {
            cacheLock.EnterWriteLock();
            try
            {
                if (_userRoles.ContainsKey(user.Id))
                {
                    List<Role> removed = null;
                    _userRoles.TryRemove(user.Id, out removed);
                }

                if (roles != null && roles.Count > 0)
                {
                    _userRoles.TryAdd(user.Id, roles);
                }

                // The new name comes from the first role whose Description equals "Built-in"
                // ignoring case.
                Role newUserRole = roles.Where(a => a.Description.Equals(BUILD_IN, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();
                if (_rolesByNames.ContainsKey(oldUserRole))
                {
                    Role tmpRole = null;
                    _rolesByNames.TryRemove(oldUserRole, out tmpRole);
                }
                // The indexer inserts or overwrites, so an existing role under the new name is
                // replaced.
                _rolesByNames[newUserRole.Name] = newUserRole;

                // The permission list moves from the old key to the new one; if the new key
                // already has an entry, TryAdd leaves it and the moved list is dropped.
                if (_userPermissionsCache.ContainsKey(oldUserRole))
                {
                    List<Permission> permissions = _userPermissionsCache[oldUserRole];
                    List<Permission> removed = null;
                    _userPermissionsCache.TryRemove(oldUserRole, out removed);
                    _userPermissionsCache.TryAdd(newUserRole.Name, permissions);
                }

                if (_policiesByOrganizations != null && _policiesByOrganizations.Count > 0)
                {
                    Role userRole = null;
                    // In each policy only the first entry whose Id matches the built-in role is
                    // renamed; its permissions stay as they were.
                    foreach (Role_Resource role in _policiesByOrganizations)
                    {
                        List<Role> roleList = role.RoleList;

                        userRole = roleList.Where(a => a.Id.Equals(newUserRole.Id, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();

                        if (userRole != null)
                        {
                            userRole.Name = newUserRole.Name;
                        }
                    }
                }
            }
            finally
            {
                cacheLock.ExitWriteLock();
            }
        }

        internal void CacheCurrentDomain()
        {
            cacheLock.EnterWriteLock();
            try
            {
                // If the first call throws, the same call runs once more in the catch, and an
                // exception from that second call propagates after the lock is released.
                try
                {
                    _currentDomain = _SecurityWrapper.AdministrativeFunctionsClient.GetCurrentDomain();
                }
                catch ( Exception ex)
                {
                    _currentDomain=_SecurityWrapper.AdministrativeFunctionsClient.GetCurrentDomain();
                }
            }
            finally
            {
                cacheLock.ExitWriteLock();
            }
        }

        internal void CacheDomainsOrWorkGroups()
        {
            cacheLock.EnterWriteLock();
            try
            {
                // Replaces the list, so a list a caller got earlier from GetDomainsOrWorkGroups
                // keeps the old values.
                _domainsOrWorkGroups = _SecurityWrapper.AdministrativeFunctionsClient.GetDomains();
            }
            finally
            {
                cacheLock.ExitWriteLock();
            }
        }
    }
}
