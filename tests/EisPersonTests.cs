/*
 * Exercises the EIS wrapper's patient and medical-person operations against seeded registry
 * records such as PAT-1 to PAT-3, PRV-1 and the sites 500, 612 and 740. Tests first read seeded
 * records, then create records with generated names, SSNs or IENs so that reruns do not collide.
 * They check writes by reading back through the wrapper, or straight from the registry through
 * EisHelp. A site argument narrows patient lookups to patients that hold an IEN at that site.
 * Entities written directly into the registry are deactivated in finally blocks, not removed.
 */
using System.Collections.Generic;
using System.Linq;
using BMS.Facade.Data;
using BMS.ServicesWrapper.EIS;
using MinoTia.HL7.ITS;
using MinoTia.HL7.ITS.Extension.EIS;
using MinoTia.HL7.RIM.Extension.COCT_MT050001_QUALIFIED;
using Xunit;

namespace BMS.ServicesWrapper.Tests
{
    [Collection("stand-ins")]
    public class EisPersonTests
    {
        private readonly IEISWrapper _eis = EISFactory.Instance;

        [Fact]
        public void Patients_LookUpCreateUpdateAndDelete()
        {
            Patient smith = _eis.GetPatientById(EisHelp.Id("PAT-1"), null);
            Assert.Equal("SMITH", smith.LastName);
            Assert.Equal("111223333", smith.SSN.extension);
            // Iens turns each IEN into a sorted "root:extension" string, so this passes whatever
            // order the list comes back in; PAT-1 holds one IEN at site 500 and one at 612.
            Assert.Equal(new[] { "500:1001", "612:2001" }, Iens(smith));
            Assert.Equal(new[] { "PAT-1", "PAT-2" }, EisHelp.Extensions(_eis.GetPatientsByIds(EisHelp.Ids("PAT-1", "PAT-2"), null), p => p.Id));
            Assert.Equal("PAT-2", _eis.GetPatientBySsn(new II("SSN", "444556666"), null).Id.extension);
            Assert.Equal(new[] { "PAT-3" }, EisHelp.Extensions(_eis.GetPatientsByLastName("JON", null), p => p.Id));
            Assert.Equal(new[] { "PAT-2" }, EisHelp.Extensions(_eis.GetPatientsByLastNameInitialAndLastFourSSN("S6666", null), p => p.Id));

            // A fresh SSN and last name keep the new patient from matching seed records or the
            // inactive leftovers of earlier runs.
            string ssn = EisHelp.FreshSsn();
            var patient = new Patient { FirstName = "ANN", LastName = EisHelp.Fresh(), SSN = new II("SSN", ssn), IENList = new List<II> { new II("740", "71") } };
            _eis.CreatePatient(patient);
            // CreatePatient writes the new id, with root BMS, back onto the same object; the
            // update and delete below depend on it.
            Assert.Equal("BMS", patient.Id.root);
            // The site "740" matches the patient's only IEN root, so the site filter keeps it.
            Patient found = _eis.GetPatientBySsn(new II("SSN", ssn), "740");
            Assert.Equal(patient.Id.extension, found.Id.extension);
            Assert.Equal(new[] { "740:71" }, Iens(found));

            patient.FirstName = "ANNE";
            _eis.UpdatePatient(patient);
            Assert.Equal("ANNE", _eis.GetPatientById(patient.Id, "740").FirstName);

            _eis.DeletePatient(patient.Id);
            // Delete only deactivates: the registry still returns the entity, with IS_ACTIVE set
            // to FALSE, while the wrapper's SSN lookup no longer finds it.
            Assert.Equal("FALSE", EisHelp.Text(EisHelp.Stored(patient.Id.extension), "IS_ACTIVE"));
            Assert.Null(_eis.GetPatientBySsn(new II("SSN", ssn), null));
        }

        [Fact]
        public void MedicalPersons_FindCreateAndUpdate()
        {
            Person welby = _eis.GetMedicalPerson("3001", EisHelp.Id("SITE-500"));
            Assert.Equal("PRV-1", welby.Id.extension);
            Assert.Equal("WELBY", welby.LastName);
            Assert.Equal("SITE-500", welby.VistaSite.extension);

            // A four-digit IEN from the shared counter, so this person does not collide with PRV-1
            // (IEN 3001) or with other runs in the same process.
            string ien = EisHelp.FreshPersonIen();
            var person = new Person { Ien = ien, VistaSite = EisHelp.Id("SITE-740"), FirstName = "GREG", LastName = "HOUSE" };
            _eis.CreateMedicalPerson(person);
            Assert.Equal(person.Id.extension, _eis.GetMedicalPerson(ien, EisHelp.Id("SITE-740")).Id.extension);
            // The same IEN at another site finds nothing, so a medical person is matched on IEN
            // and site together.
            Assert.Null(_eis.GetMedicalPerson(ien, EisHelp.Id("SITE-500")));

            person.LastName = "HOUSER";
            _eis.UpdateMedicalPerson(person);
            Person updated = _eis.GetMedicalPerson(ien, EisHelp.Id("SITE-740"));
            Assert.Equal("HOUSER", updated.LastName);
            // The update changes only LastName; FirstName must survive it.
            Assert.Equal("GREG", updated.FirstName);
        }

        [Fact]
        public void PatientLookups_WithASite_KeepOnlyPatientsWithAnIenThere()
        {
            // PAT-3 holds an IEN only at site 612, so the 500 filter drops it and the lookup
            // returns null.
            Assert.Null(_eis.GetPatientById(EisHelp.Id("PAT-3"), "500"));
            Assert.Equal("PAT-3", _eis.GetPatientById(EisHelp.Id("PAT-3"), "612").Id.extension);
            Assert.Equal(new[] { "PAT-1", "PAT-3" }, EisHelp.Extensions(_eis.GetPatientsByIds(EisHelp.Ids("PAT-1", "PAT-2", "PAT-3"), "612"), p => p.Id));
            Assert.Null(_eis.GetPatientBySsn(new II("SSN", "444556666"), "612"));
            Assert.Equal("PAT-2", _eis.GetPatientBySsn(new II("SSN", "444556666"), "500").Id.extension);
            Assert.Equal(new[] { "PAT-1" }, EisHelp.Extensions(_eis.GetPatientsByLastName("SM", "612"), p => p.Id));
            Assert.Equal(new[] { "PAT-1", "PAT-2" }, EisHelp.Extensions(_eis.GetPatientsByLastName("SM", "500"), p => p.Id));
            // When nothing matches, this lookup returns null rather than an empty list.
            Assert.Null(_eis.GetPatientsByLastNameInitialAndLastFourSSN("J9999", "500"));
            Assert.Equal(new[] { "PAT-3" }, EisHelp.Extensions(_eis.GetPatientsByLastNameInitialAndLastFourSSN("J9999", "612"), p => p.Id));
        }

        [Fact]
        public void GetPatientBySsn_NeedsAnSsnAndReturnsOnlyPatients()
        {
            string family = EisHelp.Fresh(), ssn = EisHelp.FreshSsn();
            // A patient with an empty SSN, which a query for an empty SSN would find, and a medical
            // person carrying an SSN.
            string emptySsnPatient = EisHelp.Registry.CreateEntity(Person(family, "", new R_Patient()));
            // CreateEntity returns the identifier that the registry assigns; both entities share
            // the fresh family name.
            string provider = EisHelp.Registry.CreateEntity(Person(family, ssn, new R_HealthCareProvider()));
            try
            {
                // A null II and an empty SSN both give null, so an empty SSN never reaches the
                // registry query that would find emptySsnPatient.
                Assert.Null(_eis.GetPatientBySsn(null, null));
                Assert.Null(_eis.GetPatientBySsn(new II("SSN", ""), null));
                // The provider carries this SSN but has no patient role, so it is not returned.
                Assert.Null(_eis.GetPatientBySsn(new II("SSN", ssn), null));
                // Both entities share the family name, yet only the patient comes back.
                Assert.Equal(new[] { emptySsnPatient }, EisHelp.Extensions(_eis.GetPatientsByLastName(family, null), p => p.Id));
            }
            finally
            {
                // Deactivating both entities keeps them out of lookups by later tests and runs.
                EisHelp.SetTrait(emptySsnPatient, "IS_ACTIVE", new ST("FALSE"));
                EisHelp.SetTrait(provider, "IS_ACTIVE", new ST("FALSE"));
            }
        }

        /// <summary>
        /// Uses the default string comparer, unlike EisHelp.Extensions, which sorts ordinally.
        /// </summary>
        internal static List<string> Iens(Patient patient)
        {
            return patient.IENList.Select(i => i.root + ":" + i.extension).OrderBy(a => a).ToList();
        }

        /// <summary>
        /// Builds a registry Person entity with a family name, a UID whose root is SSN, and a role
        /// trait keyed PAT for an R_Patient and PROV for any other role.
        /// </summary>
        private static Entity Person(string family, string ssn, R_Base role)
        {
            var entity = new Entity { DomainIdentifier = "BMS", EntityTypeIdentifier = "HL7-RIM-V3-Person" };
            entity.TraitList.Add(new IdentifierValuePair { TraitIdentifier = "NAME_FAMILY", TraitValue = new ST(family) });
            entity.TraitList.Add(new IdentifierValuePair { TraitIdentifier = "UID", TraitValue = new II("SSN", ssn) });
            entity.TraitList.Add(new IdentifierValuePair { TraitIdentifier = role is R_Patient ? "PAT" : "PROV", TraitValue = role });
            return entity;
        }
    }
}
