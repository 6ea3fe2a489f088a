// Stand-in for the maker's HL7 RIM library: only the members this project uses.
using System.Runtime.Serialization;
using MinoTia.HL7.ITS.Extension.EIS;

namespace MinoTia.HL7.RIM.Extension.COCT_MT050001_QUALIFIED
{
    /// <summary>
    /// Patient role.
    /// </summary>
    [DataContract(Namespace = "urn:hl7-org:v3")]
    public class R_Patient : R_Base
    {
    }

    /// <summary>
    /// Health care provider role.
    /// </summary>
    [DataContract(Namespace = "urn:hl7-org:v3")]
    public class R_HealthCareProvider : R_Base
    {
    }
}
