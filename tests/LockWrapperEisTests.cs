using System;
using System.Collections.Generic;
using System.Linq;
using BMS.Facade.Data;
using BMS.ServicesWrapper.EIS;
using MinoTia.HL7.ITS;
using Xunit;

namespace BMS.ServicesWrapper.Tests
{
    [Collection("stand-ins")]
    public class LockWrapperEisTests
    {
        [Fact]
        public void InsertIfAbsent_CreatesOncePerIenAndSite()
        {
            // Flushing before and after keeps cached entities from other tests out of the lookups
            // the inserts make.
            EISFactory.Instance.FlushCache();
            try
            {
                // One IEN for every kind: IENs are numbered per VistA file, so kinds share them.
                string ien = EisHelp.Fresh();
                InsertTwiceThenAtAnotherSite(site => EisHelp.NewBed(ien, site, "WARD-740-1"), EIS_EVSLockWrapper.InsertBed, b => b.Id, "BED");
                InsertTwiceThenAtAnotherSite(site => new Ward { Name = "W " + ien, Ien = ien, VistaSite = new VistaSite { Id = EisHelp.Id(site) }, DivisionList = new List<Division>() },
                    EIS_EVSLockWrapper.InsertWard, w => w.Id, "WARD");
                InsertTwiceThenAtAnotherSite(site => new HospitalLocation { Name = "HL " + ien, Ien = ien, VistaSite = new VistaSite { Id = EisHelp.Id(site) } },
                    EIS_EVSLockWrapper.InsertHospitalLocation, h => h.Id, "HOSPITAL_LOCATION");
                // A person takes its own IEN and a plain site id string; passing null for
                // placeType makes the helper check for the PROV trait instead of PLACE_TYPE.
                string personIen = EisHelp.FreshPersonIen();
                InsertTwiceThenAtAnotherSite(site => new Person { Ien = personIen, VistaSite = EisHelp.Id(site), LastName = "DOE" },
                    EIS_EVSLockWrapper.InsertMedicalPerson, p => p.Id, null);
            }
            finally
            {
                EISFactory.Instance.FlushCache();
            }
        }

        [Fact]
        public void InsertPatient_CreatesOrMergesThisSitesIenIntoThePatientOfTheSsn()
        {
            string ssn = EisHelp.FreshSsn();
            // IEN 71 at site 740, inserted as sent by site 740.
            Patient first = NewPatient(ssn, "740", "71");
            EIS_EVSLockWrapper.InsertPatient(first, "740");
            Assert.NotNull(first.Id);

            Patient fromOtherSite = NewPatient(ssn, "612", "61");
            EIS_EVSLockWrapper.InsertPatient(fromOtherSite, "612");
            // The same SSN from site 612 reuses the stored patient's id instead of making a second
            // patient.
            Assert.Equal(first.Id.extension, fromOtherSite.Id.extension);
            Patient stored = EISFactory.Instance.GetPatientBySsn(new II("SSN", ssn), null);
            Assert.Equal(first.Id.extension, stored.Id.extension);
            // The stored patient now holds the IENs of both sites.
            Assert.Equal(new[] { "612:61", "740:71" }, EisPersonTests.Iens(stored));

            // A patient held with no IEN, sent by a site whose IEN it lacks, gains no identifier.
            string bare = EisHelp.FreshSsn();
            EISFactory.Instance.CreatePatient(new Patient { FirstName = "JANE", LastName = "DOE", SSN = new II("SSN", bare), IENList = new List<II>() });
            Patient lacking = NewPatient(bare, "612", "62");
            // The patient's IEN is for site 612 but the sending site is 740, so there is no IEN of
            // the sender to add.
            EIS_EVSLockWrapper.InsertPatient(lacking, "740");
            stored = EISFactory.Instance.GetPatientBySsn(new II("SSN", bare), null);
            Assert.Equal(stored.Id.extension, lacking.Id.extension);
            // No IEN_LIST trait is written, though the caller's object still gets the stored id.
            Assert.DoesNotContain(EisHelp.Stored(stored.Id.extension).TraitList, t => t.TraitIdentifier == "IEN_LIST");
        }

        [Fact]
        public void InsertPatient_FromASiteAlreadyHeldSendsNoUpdate()
        {
            string ssn = EisHelp.FreshSsn();
            Patient first = NewPatient(ssn, "740", "71");
            EIS_EVSLockWrapper.InsertPatient(first, "740");

            // The registry keeps the values it was sent: after no update they are the same objects.
            List<object> before = EisHelp.Stored(first.Id.extension).TraitList.Select(t => t.TraitValue).ToList();
            Patient again = NewPatient(ssn, "740", "71");
            EIS_EVSLockWrapper.InsertPatient(again, "740");
            List<object> after = EisHelp.Stored(first.Id.extension).TraitList.Select(t => t.TraitValue).ToList();
            Assert.Equal(first.Id.extension, again.Id.extension);
            Assert.Equal(before.Count, after.Count);
            // An update would store new trait values, so matching references show that nothing was
            // sent.
            Assert.True(before.Zip(after, ReferenceEquals).All(same => same));
        }

        private static Patient NewPatient(string ssn, string site, string ien)
        {
            return new Patient { FirstName = "JANE", LastName = "DOE", SSN = new II("SSN", ssn), IENList = new List<II> { new II(site, ien) } };
        }

        /// <summary>
        /// Inserts a new object at SITE-740, another with the same IEN there (which takes the first
        /// one's id), and one at SITE-612 (a new entity).
        /// </summary>
        private static void InsertTwiceThenAtAnotherSite<T>(Func<string, T> make, Action<T, string> insert, Func<T, II> id, string placeType)
        {
            // Each call to make builds a separate object, so every insert fills in its own Id.
            T first = make("SITE-740"), second = make("SITE-740"), elsewhere = make("SITE-612");
            insert(first, "740");
            insert(second, "740");
            insert(elsewhere, "612");
            Assert.NotNull(id(first));
            // The second object at the same site and IEN must take the first one's id, and the
            // object from 612 a different one.
            Assert.Equal(id(first).extension, id(second).extension);
            Assert.NotEqual(id(first).extension, id(elsewhere).extension);
            if (placeType != null)
                Assert.Equal(placeType, EisHelp.Text(EisHelp.Stored(id(first).extension), "PLACE_TYPE"));
            else
                Assert.Contains(EisHelp.Stored(id(first).extension).TraitList, t => t.TraitIdentifier == "PROV");
        }
    }
}
