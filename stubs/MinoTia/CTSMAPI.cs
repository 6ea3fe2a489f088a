// Stand-in for the maker's CTS message API data types (MinoTia.EVS.CTSMAPI): only the members this project uses.
using System.Collections.Generic;
using System.Runtime.Serialization;
using MinoTia.HL7.ITS;

namespace MinoTia.EVS.CTSMAPI
{
    /// <summary>
    /// A coded concept with some of its properties.
    /// </summary>
    [DataContract(Namespace = "urn://hl7.org/CTSMAPI")]
    public class CDWithProperties : CD
    {
        [DataMember]
        public ConceptProperty[] Properties { get; set; }
    }

    /// <summary>
    /// A property of a concept.
    /// </summary>
    [DataContract(Namespace = "urn://hl7.org/CTSMAPI")]
    public class ConceptProperty
    {
        [DataMember]
        public ST PropertyName { get; set; }

        [DataMember]
        public ST PropertyValue { get; set; }

        [DataMember]
        public ST Language { get; set; }

        [DataMember]
        public ST MimeType { get; set; }
    }

    /// <summary>
    /// A concept code within a code system.
    /// </summary>
    [DataContract(Namespace = "urn://hl7.org/CTSMAPI")]
    public class ConceptId
    {
        [DataMember]
        public UID CodeSystem_id { get; set; }

        [DataMember]
        public ST Concept_code { get; set; }
    }

    /// <summary>
    /// One node of a value set expansion.
    /// </summary>
    [DataContract(Namespace = "urn://hl7.org/CTSMAPI")]
    public class ValueSetExpansion
    {
        [DataMember]
        public ST NodeType_code { get; set; }

        [DataMember]
        public ConceptId Concept_id { get; set; }

        [DataMember]
        public ST DisplayName { get; set; }
    }

    /// <summary>
    /// Nodes of a value set expansion.
    /// </summary>
    [CollectionDataContract(Namespace = "urn://hl7.org/CTSMAPI", ItemName = "ValueSetExpansion")]
    public class ListOfValueSetExpansion : List<ValueSetExpansion>
    {
    }

    /// <summary>
    /// One node of a value set expansion with the concept's properties.
    /// </summary>
    [DataContract(Namespace = "urn://hl7.org/CTSMAPI")]
    public class ValueSetExpansionWithProperties
    {
        [DataMember]
        public ST NodeType_code { get; set; }

        [DataMember]
        public ConceptId Concept_id { get; set; }

        [DataMember]
        public ST DisplayName { get; set; }

        [DataMember]
        public ConceptProperty[] Properties { get; set; }
    }

    /// <summary>
    /// Nodes of a value set expansion with properties.
    /// </summary>
    [CollectionDataContract(Namespace = "urn://hl7.org/CTSMAPI", ItemName = "ValueSetExpansionWithProperties")]
    public class ListOfValueSetExpansionWithProperties : List<ValueSetExpansionWithProperties>
    {
    }

    /// <summary>
    /// One page of a value set expansion and the context of the next page (null or empty when none).
    /// </summary>
    [DataContract(Namespace = "urn://hl7.org/CTSMAPI")]
    public class ValueSetExpansionPage
    {
        [DataMember]
        public ListOfValueSetExpansion ValueSetExpansion { get; set; }

        [DataMember]
        public byte[] PageContext { get; set; }
    }

    /// <summary>
    /// Identifies a value set.
    /// </summary>
    [DataContract(Namespace = "urn://hl7.org/CTSMAPI")]
    public class ValueSetDescriptor
    {
        [DataMember]
        public UID ValueSet_id { get; set; }

        [DataMember]
        public ST ValueSet_name { get; set; }
    }

    /// <summary>
    /// Full description of a value set.
    /// </summary>
    [DataContract(Namespace = "urn://hl7.org/CTSMAPI")]
    public class FullValueSetDescription
    {
        [DataMember]
        public ValueSetDescription Description { get; set; }
    }

    /// <summary>
    /// Description of a value set: the code system it is based on.
    /// </summary>
    [DataContract(Namespace = "urn://hl7.org/CTSMAPI")]
    public class ValueSetDescription
    {
        [DataMember]
        public CodeSystemDescriptor BasedOnCodeSystem { get; set; }
    }

    /// <summary>
    /// Identifies a code system.
    /// </summary>
    [DataContract(Namespace = "urn://hl7.org/CTSMAPI")]
    public class CodeSystemDescriptor
    {
        [DataMember]
        public UID CodeSystem_id { get; set; }

        [DataMember]
        public ST CodeSystem_name { get; set; }
    }

    /// <summary>
    /// Fault: the language is not supported.
    /// </summary>
    [DataContract(Namespace = "urn://hl7.org/CTSMAPI")]
    public class UnknownLanguage
    {
        [DataMember]
        public ST Language { get; set; }
    }
}
