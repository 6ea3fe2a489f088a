using System;
using System.Collections.Generic;
using System.Linq;
using BMS.Facade.Data;
using BMS.Facade.Data.Util;
using BMS.ServicesWrapper;
using BMS.ServicesWrapper.EIS;
using BMS.ServicesWrapper.EVS;
using BMS.ServicesWrapper.Security;
using BMS.StandIns;
using MinoTia.HL7.ITS;

namespace BMS.Example
{
    /// <summary>
    /// Uses the library as its callers do, against the stand-ins on localhost.
    /// </summary>
    public static class Program
    {
        public static int Main()
        {
            // This call sits outside the try, so StopAll runs only once StartAll has returned, and
            // from then on it runs on every exit path.
            StandInHost.StartAll();
            try
            {
                IEISWrapper eis = EISFactory.Instance;
                VistaSite site = eis.GetVistaSiteByCode("500");
                Console.WriteLine("Site {0}: {1}", site.Code, site.Name);
                foreach (Facility facility in eis.GetFacilities(site.Id))
                    Console.WriteLine("  facility {0} ({1})", facility.Name, facility.Code);
                IList<Ward> wards = eis.GetWardsByVistaSiteId(site.Id);
                foreach (Ward w in wards)
                    Console.WriteLine("  ward {0} (IEN {1})", w.Name, w.Ien);

                // Reads the first ward again by its Id and takes its first division to attach the
                // new ward to; an empty ward list or a ward with no divisions throws here.
                Division division = eis.GetWard(wards[0].Id).DivisionList[0];
                var ward = new Ward { Ien = "900", Name = "Example ward", VistaSite = site, DivisionList = new List<Division> { division } };
                EIS_EVSLockWrapper.InsertWard(ward, site.Code);
                // Reads the ward back by IEN "900" and the site Id; a null result is printed as
                // "not found".
                Ward wardRead = eis.GetWard("900", site.Id);
                Console.WriteLine("Inserted ward: {0}", wardRead == null ? "not found" : wardRead.Name);

                // The bed's ward list holds the ward as read back, so it carries that ward's Id;
                // if the read-back failed, the list holds null.
                var bed = new Bed { Ien = "9001", Name = "Example bed", VistaSite = site, WardList = new List<Ward> { wardRead } };
                EIS_EVSLockWrapper.InsertBed(bed, site.Code);
                Bed bedRead = eis.GetBed("9001", site.Id);
                Console.WriteLine("Inserted bed: {0}", bedRead == null ? "not found" : bedRead.Name + " in " + bedRead.WardList.Count + " ward(s)");

                var ssn = new II("SSN", "123450000");
                // The single IEN identifier has the site code as its root and the patient's IEN at
                // that site as its extension.
                var patient = new Patient { SSN = ssn, LastName = "EXAMPLE", FirstName = "PAT", IENList = new List<II> { new II(site.Code, "9100") } };
                EIS_EVSLockWrapper.InsertPatient(patient, site.Code);
                // Looks the patient up with the same SSN identifier that was inserted.
                Patient patientRead = eis.GetPatientBySsn(ssn, site.Code);
                Console.WriteLine("Inserted patient: {0}", patientRead == null ? "not found" : patientRead.LastName + ", " + patientRead.FirstName);

                IEVSWrapper evs = EVSFactory.Instance;
                var parameters = new CodeFilterParameters { VocabularyDomain = Vocabulary.Specialty.ToString(), Language = "en-US", MaxSelectedCodes = 100 };
                IList<CD> codes = evs.GetCodes(parameters);
                Console.WriteLine("Specialties: {0}", string.Join(", ", codes.Select(c => c.code + " " + c.displayName)));
                // Throws when no specialty codes come back; the new concept reuses this code
                // system, so the check below searches the same system.
                CD concept = codes[0];
                var dermatology = new CD { code = "DERM", codeSystem = concept.codeSystem, codeSystemName = concept.codeSystemName, displayName = "Dermatology" };
                EIS_EVSLockWrapper.InsertSpecialty(dermatology, site.Code);
                bool exists = evs.ConceptCodeExists("DERM", concept.codeSystem);
                Console.WriteLine("Inserted concept DERM: {0}", exists ? "found" : "not found");

                ISecurityWrapper security = SecurityFactory.Instance;
                security.FillCache();
                Console.WriteLine("Current domain: {0}", security.GetCurrentDomain());

                // Returns 0 only when the ward, bed and patient were all read back and DERM was
                // found; otherwise 1.
                return wardRead != null && bedRead != null && patientRead != null && exists ? 0 : 1;
            }
            finally
            {
                // Runs on a normal return and when an exception escapes.
                StandInHost.StopAll();
            }
        }
    }
}
