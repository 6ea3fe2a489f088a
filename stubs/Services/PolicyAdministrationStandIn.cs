// Stand-in for the policy administration point's remote service (administrative functions): answers
// the domain, permission, role and policy lookups that the security cache makes, from Data/pap.xml.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Xml.Linq;

using MinoTia.Security.Authorization.PolicyAdministrationPoint;

namespace BMS.StandIns
{
    /// <summary>
    /// The operations of IAdministrativeFunctions that the library calls, wire-compatible with it.
    /// </summary>
    [ServiceContract(ConfigurationName = "PolicyAdministrationPoint.IAdministrativeFunctions", Name = "IAdministrativeFunctions", Namespace = "http://tempuri.org/")]
    public interface IPolicyAdministration
    {
        [OperationContract(Action = "http://tempuri.org/IAdministrativeFunctions/GetAvailableDomains", ReplyAction = "http://tempuri.org/IAdministrativeFunctions/GetAvailableDomainsResponse")]
        List<string> GetAvailableDomains();

        [OperationContract(Action = "http://tempuri.org/IAdministrativeFunctions/GetCurrentDomain", ReplyAction = "http://tempuri.org/IAdministrativeFunctions/GetCurrentDomainResponse")]
        string GetCurrentDomain();

        [OperationContract(Action = "http://tempuri.org/IAdministrativeFunctions/GetDomains", ReplyAction = "http://tempuri.org/IAdministrativeFunctions/GetDomainsResponse")]
        List<string> GetDomains();

        [OperationContract(Action = "http://tempuri.org/IAdministrativeFunctions/GetPermissionsByResourceType", ReplyAction = "http://tempuri.org/IAdministrativeFunctions/GetPermissionsByResourceTypeResponse")]
        List<DefinitionBase> GetPermissionsByResourceType(string resourceType);

        [OperationContract(Action = "http://tempuri.org/IAdministrativeFunctions/GetRoles", ReplyAction = "http://tempuri.org/IAdministrativeFunctions/GetRolesResponse")]
        List<Role> GetRoles(bool assignedOnly);

        [OperationContract(Action = "http://tempuri.org/IAdministrativeFunctions/GetBulkPolicies", ReplyAction = "http://tempuri.org/IAdministrativeFunctions/GetBulkPoliciesResponse")]
        List<Role_Resource> GetBulkPolicies(string resourceIds);
    }

    /// <summary>
    /// The policy administration point: domains, permissions (operations) by resource type, roles
    /// and the policies (roles with their permissions) of resources, as seeded; nothing changes them.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class PolicyAdministrationStandIn : IPolicyAdministration
    {
        private readonly string _currentDomain;
        private readonly List<string> _availableDomains;
        private readonly List<string> _domainsOrWorkGroups;
        private readonly ILookup<string, DefinitionBase> _permissions;
        private readonly List<Role> _roles;
        // Key "root;extension;resource type" -> role id -> permission ids.
        private readonly Dictionary<string, Dictionary<string, List<string>>> _policies;

        public PolicyAdministrationStandIn()
        {
            XElement seed;
            using (var stream = typeof(PolicyAdministrationStandIn).Assembly.GetManifestResourceStream("BMS.StandIns.Data.pap.xml"))
                seed = XElement.Load(stream);
            _currentDomain = (string)seed.Attribute("currentDomain");
            _availableDomains = seed.Elements("availableDomain").Select(e => e.Value).ToList();
            _domainsOrWorkGroups = seed.Elements("domainOrWorkGroup").Select(e => e.Value).ToList();
            _permissions = seed.Elements("permission").ToLookup(e => (string)e.Attribute("resourceType"), e => (DefinitionBase)new Operation { Id = (string)e.Attribute("id") }, StringComparer.OrdinalIgnoreCase);
            _roles = seed.Elements("role").Select(e => new Role { Id = (string)e.Attribute("id"), Name = (string)e.Attribute("name"), Description = (string)e.Attribute("description") }).ToList();
            _policies = seed.Elements("policy").ToDictionary(
                e => Key((string)e.Attribute("root"), (string)e.Attribute("extension"), (string)e.Attribute("resourceType")),
                e => e.Elements("role").ToDictionary(r => (string)r.Attribute("id"), r => r.Elements("permission").Select(p => p.Value).ToList()),
                StringComparer.OrdinalIgnoreCase);
        }

        public List<string> GetAvailableDomains()
        {
            return _availableDomains;
        }

        public string GetCurrentDomain()
        {
            return _currentDomain;
        }

        public List<string> GetDomains()
        {
            return _domainsOrWorkGroups;
        }

        public List<DefinitionBase> GetPermissionsByResourceType(string resourceType)
        {
            return _permissions[resourceType].ToList();
        }

        /// <summary>
        /// Every role; with assignedOnly, only the roles that some policy holds.
        /// </summary>
        public List<Role> GetRoles(bool assignedOnly)
        {
            return _roles.Where(r => !assignedOnly || _policies.Values.Any(p => p.ContainsKey(r.Id))).Select(r => NewRole(r, null)).ToList();
        }

        /// <summary>
        /// resourceIds holds "root;extension;resource type;" triples; one Role_Resource comes back
        /// per requested resource that has a policy, in the order asked.
        /// </summary>
        public List<Role_Resource> GetBulkPolicies(string resourceIds)
        {
            string[] fields = resourceIds.Split(';');
            var policies = new List<Role_Resource>();
            for (int i = 0; i + 2 < fields.Length; i += 3)
            {
                Dictionary<string, List<string>> policy;
                if (_policies.TryGetValue(Key(fields[i], fields[i + 1], fields[i + 2]), out policy))
                    policies.Add(new Role_Resource
                    {
                        Extension = fields[i + 1],
                        RoleList = policy.Select(p => NewRole(_roles.First(r => r.Id == p.Key), p.Value)).ToList()
                    });
            }
            return policies;
        }

        private static string Key(string root, string extension, string resourceType)
        {
            return root + ";" + extension + ";" + resourceType;
        }

        private static Role NewRole(Role role, List<string> permissions)
        {
            return new Role { Id = role.Id, Name = role.Name, Description = role.Description, Permissions = permissions };
        }
    }
}
