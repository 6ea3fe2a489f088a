/*
 * Type names, an entity cap of 50 and the lists built from them, shared by the registry queries.
 */
using System.Collections.Generic;

namespace BMS.Utils
{
    /// <summary>
    /// Constants of the registry queries.
    /// </summary>
    public static class EISConstants
    {
        public const string EIS_PERSON_TYPE = "HL7-RIM-V3-Person";
        public const string EIS_PLACE_TYPE = "HL7-RIM-V3-Place";
        public const string EIS_ORGANIZATION_TYPE = "HL7-RIM-V3-Organization";
        public const int GET_ENTITY_FILTR_MAX_ENTITIES = 50;
        /// <summary>
        /// Static readonly fixes only the reference, so an Add or Remove on either list changes it
        /// for every caller.
        /// </summary>
        public static readonly List<string> EIS_DOMAIN_ID_LIST = new List<string> { "BMS" };
        public static readonly List<string> EIS_PERSON_TYPE_LIST = new List<string> { EIS_PERSON_TYPE };
    }
}
