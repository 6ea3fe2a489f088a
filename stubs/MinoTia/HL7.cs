// Stand-in for the maker's HL7 data types library: only the members this project uses.
using System.Runtime.Serialization;

namespace MinoTia.HL7.ITS
{
    /// <summary>
    /// Base of the HL7 data types.
    /// </summary>
    [DataContract(Namespace = "urn:hl7-org:v3")]
    [KnownType(typeof(II))]
    [KnownType(typeof(BIN))]
    [KnownType(typeof(ST))]
    [KnownType(typeof(BL))]
    [KnownType(typeof(CD))]
    public abstract class ANY
    {
    }

    /// <summary>
    /// Instance identifier: a root and an extension within it.
    /// </summary>
    [DataContract(Namespace = "urn:hl7-org:v3")]
    public class II : ANY
    {
        [DataMember]
        public string root { get; set; }

        [DataMember]
        public string extension { get; set; }

        public II()
        {
        }

        public II(string root, string extension)
        {
            this.root = root;
            this.extension = extension;
        }
    }

    /// <summary>
    /// Binary data carried as text.
    /// </summary>
    [DataContract(Namespace = "urn:hl7-org:v3")]
    [KnownType(typeof(ST))]
    public class BIN : ANY
    {
        [DataMember]
        public string text { get; set; }
    }

    /// <summary>
    /// Character string.
    /// </summary>
    [DataContract(Namespace = "urn:hl7-org:v3")]
    public class ST : BIN
    {
        public ST()
        {
        }

        public ST(string text)
        {
            this.text = text;
        }
    }

    /// <summary>
    /// Boolean.
    /// </summary>
    [DataContract(Namespace = "urn:hl7-org:v3")]
    public class BL : ANY
    {
        [DataMember]
        public bool value { get; set; }

        public BL()
        {
        }

        public BL(bool value)
        {
            this.value = value;
        }
    }

    /// <summary>
    /// Concept descriptor: a code in a code system.
    /// </summary>
    [DataContract(Namespace = "urn:hl7-org:v3")]
    public class CD : ANY
    {
        [DataMember]
        public string code { get; set; }

        [DataMember]
        public string codeSystem { get; set; }

        [DataMember]
        public string codeSystemName { get; set; }

        [DataMember]
        public string displayName { get; set; }
    }
}
