// Stand-in for the EIS registry's remote services, query functions and entity management: an
// in-memory registry of places and persons, seeded from Data/eis.xml.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Text.RegularExpressions;
using System.Xml.Linq;

using BMS.ServicesWrapper.Proxy.EIS;
using MinoTia.HL7.ITS;
using MinoTia.HL7.ITS.Extension.EIS;
using MinoTia.HL7.RIM.Extension.COCT_MT050001_QUALIFIED;
using EisAction = MinoTia.HL7.ITS.Extension.EIS.Action;

namespace BMS.StandIns
{
    /// <summary>
    /// The EIS registry: searches by trait or id (inactive entities left out), reads one entity,
    /// creates entities and updates their traits.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class EisRegistry : IQueryFunctions, IEntityManagement
    {
        private const string OrganizationType = "HL7-RIM-V3-Organization";
        private const string PlaceEntityType = "HL7-RIM-V3-Place";
        private const string PersonType = "HL7-RIM-V3-Person";

        private static readonly Dictionary<string, string> PlaceTypes = new Dictionary<string, string>
        {
            { "region", "REGION" }, { "visn", "VISN" }, { "site", "VISTA_SITE" }, { "facility", "FACILITY" },
            { "division", "DIVISION" }, { "ward", "WARD" }, { "bed", "BED" }, { "location", "HOSPITAL_LOCATION" }
        };

        private readonly object _sync = new object();
        // In order of creation, so that pages follow one another.
        private readonly List<Entity> _entities = new List<Entity>();

        public EisRegistry()
        {
            XDocument seed;
            using (var stream = typeof(EisRegistry).Assembly.GetManifestResourceStream("BMS.StandIns.Data.eis.xml"))
                seed = XDocument.Load(stream);
            string domain = (string)seed.Root.Attribute("domain");
            var types = seed.Root.Elements().ToDictionary(e => (string)e.Attribute("id"), e => EntityType(e.Name.LocalName), StringComparer.OrdinalIgnoreCase);
            Func<string, EntityInRole> inRole = id => new EntityInRole { EntityTypeIdentifier = types[id], DomainIdentifier = domain, Identifier = id };

            foreach (var e in seed.Root.Elements())
            {
                string kind = e.Name.LocalName, id = (string)e.Attribute("id");
                var entity = new Entity { EntityTypeIdentifier = types[id], DomainIdentifier = domain, Identifier = id };
                if (kind == "patient" || kind == "provider")
                {
                    Add(entity, "NAME_FAMILY", new ST((string)e.Attribute("family")));
                    Add(entity, "NAME_GIVEN", new ST((string)e.Attribute("given")));
                    if (kind == "patient")
                    {
                        Add(entity, "UID", new II("SSN", (string)e.Attribute("ssn")));
                        foreach (var ien in e.Elements("ien"))
                            Add(entity, "IEN_LIST", new II((string)ien.Attribute("site"), ien.Value));
                        Add(entity, "PAT", new R_Patient { Player = inRole(id) });
                    }
                    else
                    {
                        Add(entity, "UID", new II("IEN", (string)e.Attribute("ien")));
                        Add(entity, "UID", new II("SITE", (string)e.Attribute("site")));
                        Add(entity, "PROV", new R_HealthCareProvider { Player = inRole(id) });
                    }
                }
                else
                {
                    Add(entity, "PLACE_TYPE", new ST(PlaceTypes[kind]));
                    Add(entity, "NAME", new ST((string)e.Attribute("name")));
                    if (e.Attribute("number") != null)
                        Add(entity, "NUMBER", new ST((string)e.Attribute("number")));
                    if (e.Attribute("code") != null)
                        Add(entity, "CODE", new ST((string)e.Attribute("code")));
                    if (e.Attribute("ien") != null)
                        Add(entity, "UID", new II("IEN", (string)e.Attribute("ien")));
                    if (e.Attribute("mbr") != null)
                        Add(entity, "MBR", new R_Base { Player = inRole(id), Scoper = inRole((string)e.Attribute("mbr")) });
                    foreach (var parent in ((string)e.Attribute("sdloc") ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                        Add(entity, "SDLOC", new R_Base { Player = inRole(id), Scoper = inRole(parent) });
                    if (e.Attribute("own") != null)
                    {
                        Add(entity, "OWN", new R_OwnedEntity { Player = inRole(id), Scoper = inRole((string)e.Attribute("own")) });
                        if (kind == "bed")
                            Add(entity, "UID", new II("SITE", (string)e.Attribute("own")));
                    }
                    foreach (var mnt in e.Elements("mnt"))
                        Add(entity, "MNT", new R_MaintainedEntity
                        {
                            Player = inRole(id),
                            Scoper = inRole((string)mnt.Attribute("division")),
                            NameFamily = string.IsNullOrEmpty(mnt.Value) ? null : new ST(mnt.Value)
                        });
                }
                Add(entity, "IS_ACTIVE", new ST((string)e.Attribute("active") ?? "TRUE"));
                _entities.Add(entity);
            }
        }

        public List<Entity> FindEntitiesById(List<string> entityIdentifiers, string entityTypeIdentifier, string domainIdentifier, List<string> outputTraits)
        {
            lock (_sync)
            {
                return (entityIdentifiers ?? new List<string>())
                    .Select(id => Find(domainIdentifier, entityTypeIdentifier, id))
                    .Where(e => e != null && IsActive(e))
                    .Select(e => Copy(e, outputTraits))
                    .ToList();
            }
        }

        public List<Entity> FindEntitiesByTrait(TraitList inputTraits, List<string> outputTraits, List<string> domainIdentifiers, List<string> entityTypeIdentifiers)
        {
            lock (_sync)
            {
                return Search(inputTraits, domainIdentifiers, entityTypeIdentifiers).Select(e => Copy(e, outputTraits)).ToList();
            }
        }

        /// <summary>
        /// firstResult is the index to start at (null = 0); lastResult is the index of the next page, or
        /// "0,0" when this page is the last.
        /// </summary>
        public List<Entity> FindEntitiesByTraitWithPaging(TraitList inputTraits, List<string> outputTraits, List<string> domainIdentifiers, List<string> entityTypeIdentifiers, string firstResult, int pageSize, out string lastResult)
        {
            lock (_sync)
            {
                var found = Search(inputTraits, domainIdentifiers, entityTypeIdentifiers).ToList();
                int start = string.IsNullOrEmpty(firstResult) ? 0 : int.Parse(firstResult);
                int count = pageSize > 0 ? pageSize : found.Count;
                lastResult = start + count < found.Count ? (start + count).ToString() : "0,0";
                return found.Skip(start).Take(count).Select(e => Copy(e, outputTraits)).ToList();
            }
        }

        /// <summary>
        /// All traits of the entity, active or not; null when there is no such entity.
        /// </summary>
        public Entity GetInformationForEntity(string domainIdentifier, string entityTypeIdentifier, string entityIdentifier)
        {
            lock (_sync)
            {
                var entity = Find(domainIdentifier, entityTypeIdentifier, entityIdentifier);
                return entity == null ? null : Copy(entity, null);
            }
        }

        /// <summary>
        /// Stores the entity with all its traits, under its own Identifier or a new one, and returns it.
        /// </summary>
        public string CreateEntity(Entity entity)
        {
            lock (_sync)
            {
                string id = string.IsNullOrEmpty(entity.Identifier) ? Guid.NewGuid().ToString() : entity.Identifier;
                if (_entities.Any(e => Same(e.Identifier, id)))
                    throw new FaultException("Entity " + id + " already exists.");
                var stored = new Entity { EntityTypeIdentifier = entity.EntityTypeIdentifier, DomainIdentifier = entity.DomainIdentifier, Identifier = id };
                foreach (var trait in entity.TraitList ?? new List<IdentifierValuePair>())
                    Add(stored, trait.TraitIdentifier, trait.TraitValue);
                _entities.Add(stored);
                return id;
            }
        }

        /// <summary>
        /// Per trait: replace drops the values of the same key and adds this one, append adds it
        /// (a role already held with the same scoper is replaced), nullify drops the values of the
        /// same key.
        /// </summary>
        public void UpdateTraitValues(Entity entity)
        {
            lock (_sync)
            {
                var stored = Find(entity.DomainIdentifier, entity.EntityTypeIdentifier, entity.Identifier);
                if (stored == null)
                    throw new FaultException("Entity " + entity.Identifier + " not found.");
                foreach (var trait in entity.TraitList ?? new List<IdentifierValuePair>())
                {
                    string key = Key(trait);
                    if (trait.action != EisAction.append || trait.TraitValue is R_Base)
                        stored.TraitList.RemoveAll(t => Key(t) == key);
                    if (trait.action != EisAction.nullify)
                        Add(stored, trait.TraitIdentifier, trait.TraitValue);
                }
            }
        }

        private static string EntityType(string kind)
        {
            if (kind == "patient" || kind == "provider")
                return PersonType;
            return (kind == "ward" || kind == "bed" || kind == "location") ? PlaceEntityType : OrganizationType;
        }

        private static void Add(Entity entity, string traitIdentifier, object value)
        {
            entity.TraitList.Add(new IdentifierValuePair { TraitIdentifier = traitIdentifier, TraitValue = value });
        }

        private Entity Find(string domainIdentifier, string entityTypeIdentifier, string entityIdentifier)
        {
            return _entities.FirstOrDefault(e => Same(e.Identifier, entityIdentifier)
                && (domainIdentifier == null || Same(e.DomainIdentifier, domainIdentifier))
                && (entityTypeIdentifier == null || Same(e.EntityTypeIdentifier, entityTypeIdentifier)));
        }

        private IEnumerable<Entity> Search(TraitList inputTraits, List<string> domainIdentifiers, List<string> entityTypeIdentifiers)
        {
            return _entities.Where(e => In(entityTypeIdentifiers, e.EntityTypeIdentifier)
                && In(domainIdentifiers, e.DomainIdentifier)
                && IsActive(e)
                && (inputTraits == null || inputTraits.All(pattern => e.TraitList.Any(t => t.TraitIdentifier == pattern.Identifier && Matches(pattern, t.TraitValue)))));
        }

        private static Entity Copy(Entity entity, List<string> outputTraits)
        {
            var copy = new Entity { EntityTypeIdentifier = entity.EntityTypeIdentifier, DomainIdentifier = entity.DomainIdentifier, Identifier = entity.Identifier };
            copy.TraitList.AddRange(entity.TraitList.Where(t => outputTraits == null || outputTraits.Count == 0 || outputTraits.Contains(t.TraitIdentifier)));
            return copy;
        }

        private static bool IsActive(Entity entity)
        {
            return !entity.TraitList.Any(t => t.TraitIdentifier == "IS_ACTIVE" && t.TraitValue is ST && Same(((ST)t.TraitValue).text, "FALSE"));
        }

        /// <summary>
        /// A role by its scoper, an II by its root, any other value by the trait identifier alone.
        /// </summary>
        private static string Key(IdentifierValuePair trait)
        {
            var role = trait.TraitValue as R_Base;
            if (role != null)
                return trait.TraitIdentifier + "|" + (role.Scoper == null ? "" : role.Scoper.Identifier ?? "").ToUpperInvariant();
            var id = trait.TraitValue as II;
            if (id != null)
                return trait.TraitIdentifier + "|" + (id.root ?? "").ToUpperInvariant();
            return trait.TraitIdentifier;
        }

        private static bool Matches(TraitPair pattern, object value)
        {
            var algorithm = pattern.MatchingAlgorithm == null ? MatchingAlgorithmsString.Exact : pattern.MatchingAlgorithm.value;
            var patternRole = pattern.Value as R_Base;
            if (patternRole != null)
            {
                var role = value as R_Base;
                return role != null && Same(patternRole.Scoper == null ? null : patternRole.Scoper.Identifier, role.Scoper == null ? null : role.Scoper.Identifier);
            }
            var patternId = pattern.Value as II;
            if (patternId != null)
            {
                var id = value as II;
                return id != null && Same(patternId.root, id.root) && Matches(algorithm, patternId.extension, id.extension);
            }
            var patternText = pattern.Value as ST;
            if (patternText != null)
            {
                if (value is ST)
                    return Matches(algorithm, patternText.text, ((ST)value).text);
                if (value is II)
                    return Matches(algorithm, patternText.text, ((II)value).root);
            }
            return false;
        }

        private static bool Matches(MatchingAlgorithmsString algorithm, string pattern, string value)
        {
            pattern = pattern ?? "";
            value = value ?? "";
            switch (algorithm)
            {
                case MatchingAlgorithmsString.Levenshtein:
                    return Distance(pattern.ToUpperInvariant(), value.ToUpperInvariant()) <= pattern.Length / 5;
                case MatchingAlgorithmsString.Prefix:
                    return value.StartsWith(pattern, StringComparison.OrdinalIgnoreCase);
                case MatchingAlgorithmsString.Postfix:
                    return value.EndsWith(pattern, StringComparison.OrdinalIgnoreCase);
                case MatchingAlgorithmsString.Wildcard:
                    string glob = "^" + Regex.Escape(pattern).Replace(@"\*", ".*").Replace(@"\?", ".") + "$";
                    return Regex.IsMatch(value, glob, RegexOptions.IgnoreCase | RegexOptions.Singleline);
                default:
                    return Same(pattern, value);
            }
        }

        private static int Distance(string a, string b)
        {
            var row = Enumerable.Range(0, b.Length + 1).ToArray();
            for (int i = 1; i <= a.Length; i++)
            {
                int diagonal = row[0];
                row[0] = i;
                for (int j = 1; j <= b.Length; j++)
                {
                    int above = row[j];
                    row[j] = Math.Min(Math.Min(row[j] + 1, row[j - 1] + 1), diagonal + (a[i - 1] == b[j - 1] ? 0 : 1));
                    diagonal = above;
                }
            }
            return row[b.Length];
        }

        private static bool In(List<string> list, string value)
        {
            return list == null || list.Count == 0 || list.Contains(value, StringComparer.OrdinalIgnoreCase);
        }

        private static bool Same(string a, string b)
        {
            return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }
    }
}
