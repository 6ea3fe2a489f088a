/*
 * Tests the security wrapper together with a SecurityCache built on the same factory instance. The
 * tests read the wrapper's cached data through that cache: filling loads domains, permissions,
 * policies and roles, and flushing empties them. Tests that fill the cache flush it in a finally
 * block, so no cached data carries into the next test.
 */
using System.Collections.Generic;
using System.Linq;
using BMS.Facade.Data;
using BMS.ServicesWrapper.Security;
using MinoTia.HL7.ITS;
using MinoTia.Security.Authorization.PolicyAdministrationPoint;
using Xunit;

namespace BMS.ServicesWrapper.Tests
{
    [Collection("stand-ins")]
    public class SecurityTests
    {
        private readonly ISecurityWrapper _security = SecurityFactory.Instance;
        private readonly SecurityCache _cache = new SecurityCache(SecurityFactory.Instance);

        [Fact]
        public void FillCacheLoadsDomainsPermissionsPoliciesAndRoles()
        {
            _security.FillCache();
            try
            {
                Assert.Equal("BMS", _security.GetCurrentDomain());
                Assert.Equal(new[] { "BMS", "BMS-TRAINING" }, _cache.GetAvailableDomains());
                Assert.Equal(new[] { "BMSNET", "WORKGROUP" }, _cache.GetDomainsOrWorkGroups());
                List<DefinitionBase> permissions = _cache.GetPermissionsByResourceType("hl7-rim-v3-organization");
                Assert.Equal(new[] { "ORGANIZATION-READ", "ORGANIZATION-WRITE" }, permissions.Select(p => p.Id));
                Assert.All(permissions, p => Assert.IsType<Operation>(p));
                Assert.Equal(new[] { "FAC-500", "FAC-500B", "FAC-612" }, _cache.GetPoliciesForOrganizations().Select(p => p.Extension));
                Assert.Equal("ROLE-NURSE", _cache.GetRoleByName("nurses").Id);
                // The expected count of four covers every role loaded by the fill, not just the
                // nurse and clerk roles this class names.
                Assert.Equal(4, _cache.GetRoles().Count);
            }
            finally
            {
                _security.FlushCache();
            }
            // After a flush, the current domain reads as null and the organization policy list is
            // empty rather than null.
            Assert.Null(_cache.GetCurrentDomain());
            Assert.Empty(_cache.GetPoliciesForOrganizations());
        }

        [Fact]
        public void CurrentDomainIsCachedOnAMiss()
        {
            // Flushing first makes the next domain lookup a miss, so the following assertion shows
            // that the fetched value was stored.
            _security.FlushCache();
            Assert.Equal("BMS", _security.GetCurrentDomain());
            Assert.Equal("BMS", _cache.GetCurrentDomain());
            _security.FlushCache();
        }

        [Fact]
        public void PoliciesOfFacilitiesGainAndLoseARole()
        {
            _security.FillCache();
            try
            {
                DefinitionBase read = new DefinitionBase { Id = "ORGANIZATION-READ" };
                DefinitionBase write = new DefinitionBase { Id = "ORGANIZATION-WRITE" };
                Role clerk = _cache.GetRoleByName("Clerks");
                // The lower-case "fac-500" still reaches the FAC-500 policy, so facility ids match
                // without regard to case. FAC-740 has no policy, and the count stays at three, so
                // an unknown facility gets no new policy. Read-only access grants only READ and
                // write-only grants only WRITE.
                var facilities = new List<PermissionFacility>
                {
                    new PermissionFacility { Facility = new Facility { Id = new II("BMS", "fac-500") }, ReadAccess = true },
                    new PermissionFacility { Facility = new Facility { Id = new II("BMS", "FAC-500B") }, WriteAccess = true },
                    new PermissionFacility { Facility = new Facility { Id = new II("BMS", "FAC-740") }, ReadAccess = true, WriteAccess = true }
                };
                _cache.ManagePoliciesForOrganizationsByRole(clerk, facilities, false, read, write);
                Role added = _cache.GetPoliciesForOrganizations().Single(p => p.Extension == "FAC-500").RoleList.Single(r => r.Id == "ROLE-CLERK");
                Assert.Equal(new[] { "ORGANIZATION-READ" }, added.Permissions);
                Role first = _cache.GetPoliciesForOrganizations().Single(p => p.Extension == "FAC-500B").RoleList.Single();
                Assert.Equal(new[] { "ORGANIZATION-WRITE" }, first.Permissions);
                Assert.Equal(3, _cache.GetPoliciesForOrganizations().Count);

                // The lower-cased role id still removes ROLE-CLERK when the flag is true, so
                // removal also matches ids without regard to case.
                clerk.Id = "role-clerk";
                _cache.ManagePoliciesForOrganizationsByRole(clerk, facilities, true, read, write);
                Assert.DoesNotContain(_cache.GetPoliciesForOrganizations().Single(p => p.Extension == "FAC-500").RoleList, r => r.Id == "ROLE-CLERK");
            }
            finally
            {
                _security.FlushCache();
            }
            // Right after a flush the policy list is empty, but three policies are expected after
            // this call, so a call with all-null arguments must reload the policies instead of
            // failing.
            _cache.ManagePoliciesForOrganizationsByRole(null, null, false, null, null);
            Assert.Equal(3, _cache.GetPoliciesForOrganizations().Count);
            _security.FlushCache();
        }

        [Fact]
        public void UserPermissionReplacesTheOneForTheSameOperationAndResource()
        {
            // The replacement differs only in case of user, operation and resource, yet the count
            // stays at two. That means entries are keyed case-insensitively on user plus operation
            // and resource, and the Read entry is replaced.
            _cache.AddUserPermissionsToCache("jdoe", new Permission { Operation = "Read", ResourceExtension = "FAC-500" });
            _cache.AddUserPermissionsToCache("jdoe", new Permission { Operation = "Write", ResourceExtension = "FAC-500" });
            var replacement = new Permission { Operation = "READ", ResourceExtension = "fac-500" };
            _cache.AddUserPermissionsToCache("JDOE", replacement);
            List<Permission> permissions = _cache.GetUserPermissionsCache("jdoe");
            Assert.Equal(2, permissions.Count);
            Assert.Contains(replacement, permissions);
            // Once cleared, the lookup returns null rather than an empty list.
            _cache.ClearUserPermissionsCache("jdoe");
            Assert.Null(_cache.GetUserPermissionsCache("jdoe"));
        }

        [Fact]
        public void ClientRetriesOnABrokenChannel()
        {
            // Aborting the inner channel simulates a broken connection. The call that follows must
            // still return the domain, so the client has to recover from the faulted channel and
            // retry.
            AdministrativeFunctionsClient client = _security.AdministrativeFunctionsClient;
            client.InnerChannel.Abort();
            Assert.Equal("BMS", client.GetCurrentDomain());
        }
    }
}
