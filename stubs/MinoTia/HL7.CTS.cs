// Stand-in for the maker's HL7 data types library: the data type the CTS types need beyond HL7.cs.
using System.Runtime.Serialization;

namespace MinoTia.HL7.ITS
{
    /// <summary>
    /// Unique identifier (an OID or other identifier) carried as its value.
    /// </summary>
    [DataContract(Namespace = "urn:hl7-org:v3")]
    public class UID : ANY
    {
        [DataMember]
        public string V { get; set; }
    }
}
