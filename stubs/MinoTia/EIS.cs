// Stand-in for the maker's EIS extension of the HL7 data types library: only the members this project uses.
using System.Collections.Generic;
using System.Runtime.Serialization;
using MinoTia.HL7.ITS;
using MinoTia.HL7.RIM.Extension.COCT_MT050001_QUALIFIED;

namespace MinoTia.HL7.ITS.Extension.EIS
{
    /// <summary>
    /// An entity of the registry and its traits.
    /// </summary>
    [DataContract(Namespace = "urn://eis/types")]
    public class Entity
    {
        [DataMember]
        public string EntityTypeIdentifier { get; set; }

        [DataMember]
        public string DomainIdentifier { get; set; }

        [DataMember]
        public string Identifier { get; set; }

        [DataMember]
        public List<IdentifierValuePair> TraitList { get; set; }

        public Entity()
        {
            TraitList = new List<IdentifierValuePair>();
        }
    }

    /// <summary>
    /// What an update does with a trait value.
    /// </summary>
    [DataContract(Namespace = "urn://eis/types")]
    public enum Action
    {
        [EnumMember]
        replace,
        [EnumMember]
        append,
        [EnumMember]
        nullify
    }

    /// <summary>
    /// One trait value of an entity.
    /// </summary>
    [DataContract(Namespace = "urn://eis/types")]
    [KnownType(typeof(II))]
    [KnownType(typeof(ST))]
    [KnownType(typeof(BIN))]
    [KnownType(typeof(BL))]
    [KnownType(typeof(CD))]
    [KnownType(typeof(R_Base))]
    [KnownType(typeof(R_MaintainedEntity))]
    [KnownType(typeof(R_OwnedEntity))]
    [KnownType(typeof(R_Patient))]
    [KnownType(typeof(R_HealthCareProvider))]
    public class IdentifierValuePair
    {
        [DataMember]
        public string TraitIdentifier { get; set; }

        [DataMember]
        public object TraitValue { get; set; }

        [DataMember]
        public Action action { get; set; }
    }

    /// <summary>
    /// The traits a search matches.
    /// </summary>
    [CollectionDataContract(Namespace = "urn://eis/types", ItemName = "TraitPair")]
    public class TraitList : List<TraitPair>
    {
    }

    /// <summary>
    /// A trait a search matches: its identifier, the value and how to match it.
    /// </summary>
    [DataContract(Namespace = "urn://eis/types")]
    [KnownType(typeof(II))]
    [KnownType(typeof(ST))]
    [KnownType(typeof(BIN))]
    [KnownType(typeof(BL))]
    [KnownType(typeof(CD))]
    [KnownType(typeof(R_Base))]
    [KnownType(typeof(R_MaintainedEntity))]
    [KnownType(typeof(R_OwnedEntity))]
    [KnownType(typeof(R_Patient))]
    [KnownType(typeof(R_HealthCareProvider))]
    public class TraitPair
    {
        [DataMember]
        public string Identifier { get; set; }

        [DataMember]
        public object Value { get; set; }

        [DataMember]
        public MatchingAlgorithmString MatchingAlgorithm { get; set; }
    }

    /// <summary>
    /// The matching algorithm of a trait pair.
    /// </summary>
    [DataContract(Namespace = "urn://eis/types")]
    public class MatchingAlgorithmString
    {
        [DataMember]
        public MatchingAlgorithmsString value { get; set; }
    }

    /// <summary>
    /// The matching algorithms of a search.
    /// </summary>
    [DataContract(Namespace = "urn://eis/types")]
    public enum MatchingAlgorithmsString
    {
        [EnumMember]
        Exact,
        [EnumMember]
        Levenshtein,
        [EnumMember]
        Prefix,
        [EnumMember]
        Postfix,
        [EnumMember]
        Wildcard
    }

    /// <summary>
    /// An entity taking part in a role.
    /// </summary>
    [DataContract(Namespace = "urn://eis/types")]
    public class EntityInRole
    {
        [DataMember]
        public string EntityTypeIdentifier { get; set; }

        [DataMember]
        public string DomainIdentifier { get; set; }

        [DataMember]
        public string Identifier { get; set; }
    }

    /// <summary>
    /// A role: the entity playing it and the entity scoping it.
    /// </summary>
    [DataContract(Namespace = "urn://eis/types")]
    [KnownType(typeof(R_MaintainedEntity))]
    [KnownType(typeof(R_OwnedEntity))]
    [KnownType(typeof(R_Patient))]
    [KnownType(typeof(R_HealthCareProvider))]
    public class R_Base
    {
        [DataMember]
        public EntityInRole Player { get; set; }

        [DataMember]
        public EntityInRole Scoper { get; set; }
    }

    /// <summary>
    /// Maintained-entity role, with a name.
    /// </summary>
    [DataContract(Namespace = "urn://eis/types")]
    public class R_MaintainedEntity : R_Base
    {
        [DataMember]
        public ST NameFamily { get; set; }
    }

    /// <summary>
    /// Owned-entity role.
    /// </summary>
    [DataContract(Namespace = "urn://eis/types")]
    public class R_OwnedEntity : R_Base
    {
    }
}
