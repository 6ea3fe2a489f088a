// Stand-in for the maker's CTS vocabulary API data types (MinoTia.EVS.CTSVAPI): only the members this project uses.
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MinoTia.EVS.CTSVAPI
{
    /// <summary>
    /// A concept code within a code system.
    /// </summary>
    [DataContract(Namespace = "urn://hl7.org/CTSVAPI")]
    public class ConceptId
    {
        [DataMember]
        public string CodeSystem_id { get; set; }

        [DataMember]
        public string Concept_code { get; set; }

        public ConceptId()
        {
        }

        public ConceptId(string codeSystem_id, string concept_code)
        {
            CodeSystem_id = codeSystem_id;
            Concept_code = concept_code;
        }
    }

    /// <summary>
    /// Information about a code system: the languages it supports.
    /// </summary>
    [DataContract(Namespace = "urn://hl7.org/CTSVAPI")]
    public class CodeSystemInfo
    {
        [DataMember]
        public List<string> SupportedLanguages { get; set; }
    }

    /// <summary>
    /// A concept with its designations and properties.
    /// </summary>
    [DataContract(Namespace = "urn://hl7.org/CTSVAPI")]
    public class CompleteCodedConceptDescription
    {
        [DataMember]
        public ConceptId Concept_id { get; set; }

        [DataMember]
        public ListOfConceptDesignation DesignatedBy { get; set; }

        [DataMember]
        public ListOfConceptProperty HasProperties { get; set; }
    }

    /// <summary>
    /// A designation (name) of a concept in a language.
    /// </summary>
    [DataContract(Namespace = "urn://hl7.org/CTSVAPI")]
    public class ConceptDesignation
    {
        [DataMember]
        public string Designation { get; set; }

        [DataMember]
        public string Language_code { get; set; }

        [DataMember]
        public bool PreferredForLanguage { get; set; }
    }

    /// <summary>
    /// Designations of a concept.
    /// </summary>
    [CollectionDataContract(Namespace = "urn://hl7.org/CTSVAPI", ItemName = "ConceptDesignation")]
    public class ListOfConceptDesignation : List<ConceptDesignation>
    {
    }

    /// <summary>
    /// A property of a concept.
    /// </summary>
    [DataContract(Namespace = "urn://hl7.org/CTSVAPI")]
    public class ConceptProperty
    {
        [DataMember]
        public string Property_code { get; set; }

        [DataMember]
        public string PropertyValue { get; set; }

        [DataMember]
        public string Language_code { get; set; }

        [DataMember]
        public string MimeType_code { get; set; }
    }

    /// <summary>
    /// Properties of a concept.
    /// </summary>
    [CollectionDataContract(Namespace = "urn://hl7.org/CTSVAPI", ItemName = "ConceptProperty")]
    public class ListOfConceptProperty : List<ConceptProperty>
    {
    }

    /// <summary>
    /// A code system with its versions.
    /// </summary>
    [DataContract(Namespace = "urn://hl7.org/CTSVAPI")]
    public class CodeSystemIdAndVersions
    {
    }

    /// <summary>
    /// A code related to a concept.
    /// </summary>
    [DataContract(Namespace = "urn://hl7.org/CTSVAPI")]
    public class RelatedCode
    {
    }

    /// <summary>
    /// Version of the CTS specification.
    /// </summary>
    [DataContract(Namespace = "urn://hl7.org/CTSVAPI")]
    public class CTSVersionId
    {
    }

    /// <summary>
    /// Fault: unexpected error.
    /// </summary>
    [DataContract(Namespace = "urn://hl7.org/CTSVAPI")]
    public class UnexpectedError
    {
    }

    /// <summary>
    /// Fault: the call timed out.
    /// </summary>
    [DataContract(Namespace = "urn://hl7.org/CTSVAPI")]
    public class TimeoutError
    {
    }

    /// <summary>
    /// Fault: unknown language code.
    /// </summary>
    [DataContract(Namespace = "urn://hl7.org/CTSVAPI")]
    public class UnknownLanguageCode
    {
    }

    /// <summary>
    /// Fault: unknown match algorithm.
    /// </summary>
    [DataContract(Namespace = "urn://hl7.org/CTSVAPI")]
    public class UnknownMatchAlgorithm
    {
    }

    /// <summary>
    /// Fault: unknown code system.
    /// </summary>
    [DataContract(Namespace = "urn://hl7.org/CTSVAPI")]
    public class UnknownCodeSystem
    {
    }

    /// <summary>
    /// Fault: badly formed match text.
    /// </summary>
    [DataContract(Namespace = "urn://hl7.org/CTSVAPI")]
    public class BadlyFormedMatchText
    {
    }

    /// <summary>
    /// Fault: unknown property code.
    /// </summary>
    [DataContract(Namespace = "urn://hl7.org/CTSVAPI")]
    public class UnknownPropertyCode
    {
    }

    /// <summary>
    /// Fault: unknown MIME type code.
    /// </summary>
    [DataContract(Namespace = "urn://hl7.org/CTSVAPI")]
    public class UnknownMimeTypeCode
    {
    }

    /// <summary>
    /// Fault: unknown concept code.
    /// </summary>
    [DataContract(Namespace = "urn://hl7.org/CTSVAPI")]
    public class UnknownConceptCode
    {
    }

    /// <summary>
    /// Fault: unknown relationship code.
    /// </summary>
    [DataContract(Namespace = "urn://hl7.org/CTSVAPI")]
    public class UnknownRelationshipCode
    {
    }

    /// <summary>
    /// Fault: invalid expansion context.
    /// </summary>
    [DataContract(Namespace = "urn://hl7.org/CTSVAPI")]
    public class InvalidExpansionContext
    {
    }
}
