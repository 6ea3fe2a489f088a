/*
 * Holds EisHelp, the helpers that both test classes share, and the EIS place tests for VISNs,
 * VistA sites, facilities, divisions, wards, hospital locations and beds. Tests that touch the
 * wrapper's cache call FlushCache before their work and again in finally, so a result never
 * depends on what an earlier test cached. FillCache is called where a test needs lookups to answer
 * from the cache. Writes are checked against the registry through EisHelp.Stored, read back
 * through the wrapper, and confirmed by waiting for the cache notification for the changed id.
 * Seed values changed during a test are restored with EisHelp.SetTrait.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BMS.Facade.Data;
using BMS.ServicesWrapper.EIS;
using BMS.StandIns;
using MinoTia.HL7.ITS;
using MinoTia.HL7.ITS.Extension.EIS;
using Xunit;

namespace BMS.ServicesWrapper.Tests
{
    /// <summary>
    /// Seed ids, fresh values and registry reads shared by the EIS tests.
    /// </summary>
    internal static class EisHelp
    {
        /// <summary>
        /// Random is not thread-safe, so FreshSsn locks on this instance while drawing from it.
        /// </summary>
        private static readonly Random _random = new Random();
        /// <summary>
        /// Starts below the first value handed out: the first FreshPersonIen call returns "5001".
        /// </summary>
        private static int _personIen = 5000;

        public static EisRegistry Registry
        {
            // Fetched on each access from StandInHost, the registry that the wrapper also reads.
            get { return StandInHost.Get<EisRegistry>(); }
        }

        public static II Id(string extension)
        {
            return new II("BMS", extension);
        }

        public static List<II> Ids(params string[] extensions)
        {
            return extensions.Select(Id).ToList();
        }

        public static string Fresh()
        {
            // "T" plus the first ten hex digits of a new GUID gives an eleven-character value,
            // e.g. "T3f2a9c01bd", used for names and IENs that must not repeat.
            return "T" + Guid.NewGuid().ToString("N").Substring(0, 10);
        }

        /// <summary>Nine digits starting with 9, far from the seed SSNs.</summary>
        public static string FreshSsn()
        {
            // Next's upper bound is exclusive, so the suffix runs from 10000000 to 99999998 and
            // always has eight digits; for example, 12345678 gives "912345678".
            lock (_random)
                return "9" + _random.Next(10000000, 99999999);
        }

        /// <summary>Four digits, so that the Levenshtein search of medical persons matches it exactly.</summary>
        public static string FreshPersonIen()
        {
            // Interlocked keeps parallel callers from getting the same value; the result stays
            // four digits until it passes 9999.
            return System.Threading.Interlocked.Increment(ref _personIen).ToString();
        }

        public static List<string> Extensions<T>(IEnumerable<T> items, Func<T, II> id)
        {
            // Projects each item to its id extension and sorts ordinally, so assertions can
            // compare against literal sorted arrays whatever order the wrapper returns.
            return items.Select(a => id(a).extension).OrderBy(a => a, StringComparer.Ordinal).ToList();
        }

        public static List<string> Extensions(IEnumerable<Place> places)
        {
            return Extensions(places, a => a.Id);
        }

        public static Entity Stored(string id)
        {
            // Reads the entity straight from the registry, bypassing the wrapper and its cache, so
            // assertions see what was really written.
            return Registry.GetInformationForEntity("BMS", null, id);
        }

        public static string Text(Entity entity, string trait)
        {
            // Takes the first trait with that identifier and reads it as ST text; gives null when
            // the trait is absent.
            return entity.TraitList.Where(a => a.TraitIdentifier == trait).Select(a => ((ST)a.TraitValue).text).FirstOrDefault();
        }

        public static List<string> Scopers(Entity entity, string trait)
        {
            // A bed or ward can hold several roles under one trait id, such as an SDLOC per ward
            // or an MNT per division, so all their scoper identifiers are returned, sorted
            // ordinally.
            return entity.TraitList.Where(a => a.TraitIdentifier == trait).Select(a => ((R_Base)a.TraitValue).Scoper.Identifier).OrderBy(a => a, StringComparer.Ordinal).ToList();
        }

        /// <summary>Writes a trait straight into the registry, behind the library's back.</summary>
        public static void SetTrait(string id, string trait, object value)
        {
            // Only the identifier and the one trait are sent, so other traits of the entity are
            // left as they are.
            var entity = new Entity { DomainIdentifier = "BMS", Identifier = id };
            entity.TraitList.Add(new IdentifierValuePair { TraitIdentifier = trait, TraitValue = value });
            Registry.UpdateTraitValues(entity);
        }

        public static EntityInRole InRole(string type, string id)
        {
            return new EntityInRole { EntityTypeIdentifier = type, DomainIdentifier = "BMS", Identifier = id };
        }

        public static bool Notified(string kind, string key, string name)
        {
            // True only if a notification whose kind, key and name all match is seen within ten
            // seconds.
            return StandInHost.Get<BedManagerCacheStandIn>().WaitFor(n => n.Kind == kind && n.Key == key && n.Name == name, TimeSpan.FromSeconds(10));
        }

        public static Bed NewBed(string ien, string site, params string[] wards)
        {
            // The wards and the site are given by id only, the form that CreateBed and UpdateBed
            // are fed in these tests.
            return new Bed
            {
                Name = "BED " + ien,
                Ien = ien,
                VistaSite = new VistaSite { Id = Id(site) },
                WardList = wards.Select(w => new Ward { Id = Id(w) }).ToList()
            };
        }
    }

    [Collection("stand-ins")]
    public class EisPlaceTests
    {
        private readonly IEISWrapper _eis = EISFactory.Instance;

        [Fact]
        public void PlaceLookups_AnswerTheSeededHierarchy()
        {
            // Flushing first makes these lookups go to the registry instead of a cache filled by
            // another test.
            _eis.FlushCache();
            try
            {
                // The Windows-authentication variant comes from EISFactory.InstanceWindows, not
                // from _eis.
                Assert.Equal(new[] { "VISN-1", "VISN-2" }, EisHelp.Extensions(EISFactory.InstanceWindows.GetVisnsUsingWindowsAuthentication()));
                Assert.Equal(new[] { "VISN-1", "VISN-2" }, EisHelp.Extensions(_eis.GetVisns(EisHelp.Id("R1"))));
                Visn visn = _eis.GetVisn(EisHelp.Id("VISN-2"));
                Assert.Equal("2", visn.Number);
                Assert.Equal("R1", visn.Region.Id.extension);
                Assert.Equal("VISN-1", _eis.GetVisnByNumber("1").Id.extension);

                Assert.Equal(new[] { "SITE-500", "SITE-612", "SITE-740" }, EisHelp.Extensions(_eis.GetVistaSitesUsingWindowsAuthentication()));
                Assert.Equal(new[] { "SITE-500", "SITE-612" }, EisHelp.Extensions(_eis.GetVistaSites(EisHelp.Id("VISN-1"))));
                VistaSite site = _eis.GetVistaSite(EisHelp.Id("SITE-740"));
                Assert.Equal("740", site.Code);
                Assert.Equal("VISN-2", site.Visn.Id.extension);
                Assert.Equal("SITE-612", _eis.GetVistaSiteByCode("612").Id.extension);

                Assert.Equal(new[] { "FAC-500", "FAC-500B", "FAC-612", "FAC-740" }, EisHelp.Extensions(_eis.GetFacilities()));
                // Deliberately not sorted: the assertion pins the order that GetFacilities returns
                // for a site, FAC-500B before FAC-500, which an ordinal sort would reverse.
                Assert.Equal(new[] { "FAC-500B", "FAC-500" }, _eis.GetFacilities(EisHelp.Id("SITE-500")).Select(f => f.Id.extension));
                Facility facility = _eis.GetFacility(EisHelp.Id("FAC-612"));
                Assert.Equal("612", facility.Code);
                Assert.Equal("SITE-612", facility.VistaSite.Id.extension);
                // A facility is found from one of its divisions: DIV-500C belongs to FAC-500B.
                Assert.Equal("FAC-500B", _eis.GetFacilityByDivisionId(EisHelp.Id("DIV-500C")).Id.extension);
                Assert.Equal(new[] { "FAC-500" }, EisHelp.Extensions(_eis.GetFacilityIdsForWard(EisHelp.Id("WARD-500-2"))));

                Assert.Equal(new[] { "HL-500-201", "HL-500-202" }, EisHelp.Extensions(_eis.GetHospitalLocations(EisHelp.Id("SITE-500"))));
                Assert.Equal(new[] { "HL-500-201", "HL-500-202" }, EisHelp.Extensions(_eis.GetHospitalLocationsByVistaDB(EisHelp.Id("SITE-500"))));
            }
            finally
            {
                _eis.FlushCache();
            }
        }

        [Fact]
        public void UpdateFacility_WritesTheRegistryRefreshesTheCacheAndNotifies()
        {
            _eis.FlushCache();
            try
            {
                _eis.FillCache();
                // A new object, not the cached one, so that only a cache refresh shows the new name.
                var facility = new Facility { Id = EisHelp.Id("FAC-612"), Name = "Bravo " + EisHelp.Fresh(), Code = "612", VistaSite = new VistaSite { Id = EisHelp.Id("SITE-612") } };
                _eis.UpdateFacility(facility);

                Assert.Equal(facility.Name, EisHelp.Text(EisHelp.Stored("FAC-612"), "NAME"));
                // The MBR role's scoper is the facility's VistA site.
                Assert.Equal(new[] { "SITE-612" }, EisHelp.Scopers(EisHelp.Stored("FAC-612"), "MBR"));
                Assert.Equal(facility.Name, _eis.GetFacility(EisHelp.Id("FAC-612")).Name);
                Assert.True(EisHelp.Notified("UpdateEISCache", "FAC-612", "Facility"));
            }
            finally
            {
                // Restores the seeded name directly in the registry; the flush drops the test name
                // from the cache.
                EisHelp.SetTrait("FAC-612", "NAME", new ST("Bravo Medical Center"));
                _eis.FlushCache();
            }
        }

        [Fact]
        public void Wards_LookUpCreateAndUpdate()
        {
            _eis.FlushCache();
            try
            {
                Assert.Equal(new[] { "WARD-500-1", "WARD-500-2" }, EisHelp.Extensions(_eis.GetWards(EisHelp.Id("DIV-500A"))));
                Assert.Equal(new[] { "WARD-612-1", "WARD-740-1" }, EisHelp.Extensions(_eis.GetWards(EisHelp.Ids("WARD-612-1", "WARD-740-1"))));
                Assert.All(_eis.GetWardsByVistaSiteId(EisHelp.Id("SITE-500")), w => Assert.Equal("SITE-500", w.VistaSite.Id.extension));
                Assert.Contains("WARD-500-2", EisHelp.Extensions(_eis.GetWardsByVistaSiteId(EisHelp.Id("SITE-500"))));
                Ward ward = _eis.GetWard(EisHelp.Id("WARD-500-2"));
                Assert.Equal("2", ward.Ien);
                Assert.Equal(new[] { "DIV-500A", "DIV-500B" }, EisHelp.Extensions(ward.DivisionList));
                // Looks the ward up by IEN within a site rather than by id.
                Assert.Equal("WARD-612-1", _eis.GetWard("1", EisHelp.Id("SITE-612")).Id.extension);

                var created = new Ward
                {
                    Name = "NEW WARD",
                    Ien = EisHelp.Fresh(),
                    VistaSite = new VistaSite { Id = EisHelp.Id("SITE-612") },
                    DivisionList = new List<Division> { new Division { Id = EisHelp.Id("DIV-612A") } }
                };
                // CreateWard fills in created.Id, which the following lookups and the notification
                // check use.
                _eis.CreateWard(created);
                Assert.Equal(created.Id.extension, _eis.GetWard(created.Ien, EisHelp.Id("SITE-612")).Id.extension);
                Assert.Equal(new[] { "DIV-612A" }, EisHelp.Scopers(EisHelp.Stored(created.Id.extension), "SDLOC"));
                Assert.True(EisHelp.Notified("UpdateEISCache", created.Id.extension, "Wards"));

                created.Name = "RENAMED WARD";
                _eis.UpdateWard(created);
                Assert.Equal("RENAMED WARD", EisHelp.Text(EisHelp.Stored(created.Id.extension), "NAME"));
                // The lookup by id must see the new name after UpdateWard, although the cache was
                // never flushed in between.
                Assert.Equal("RENAMED WARD", _eis.GetWard(created.Id).Name);
            }
            finally
            {
                _eis.FlushCache();
            }
        }

        [Fact]
        public void Beds_LookUpCreateAndDelete()
        {
            _eis.FlushCache();
            try
            {
                Bed seeded = _eis.GetBed("102", EisHelp.Id("SITE-500"));
                Assert.Equal("BED-500-102", seeded.Id.extension);
                Assert.Equal(new[] { "WARD-500-2" }, EisHelp.Extensions(seeded.WardList));
                // Comments are kept per division; the seeded bed 102 has "Isolation" under
                // DIV-500A.
                Assert.Equal("Isolation", seeded.CommentList.Single(c => c.Division.Id.extension == "DIV-500A").Comment);
                // An IEN with no bed at the site gives null.
                Assert.Null(_eis.GetBed("103", EisHelp.Id("SITE-500")));
                // BED-612-101 is returned although SITE-500 is passed, so the site argument does
                // not filter lookups by id.
                Assert.Equal(new[] { "BED-500-101", "BED-612-101" }, EisHelp.Extensions(_eis.GetBeds(EisHelp.Ids("BED-500-101", "BED-612-101"), EisHelp.Id("SITE-500"))));

                Bed bed = EisHelp.NewBed(EisHelp.Fresh(), "SITE-740", "WARD-740-1");
                bed.CommentList = new List<BedComment> { new BedComment { Division = new Division { Id = EisHelp.Id("DIV-740A") }, Comment = "By the door" } };
                _eis.CreateBed(bed);
                Entity stored = EisHelp.Stored(bed.Id.extension);
                Assert.Equal(new[] { "WARD-740-1" }, EisHelp.Scopers(stored, "SDLOC"));
                // The comment is stored as the family name of the bed's MNT role.
                Assert.Equal("By the door", ((R_MaintainedEntity)stored.TraitList.Single(t => t.TraitIdentifier == "MNT").TraitValue).NameFamily.text);
                Assert.Equal(bed.Id.extension, _eis.GetBed(bed.Ien, EisHelp.Id("SITE-740")).Id.extension);
                Assert.True(EisHelp.Notified("UpdateEISCache", bed.Id.extension, "Bed"));

                // DeleteBed deactivates: the entity stays in the registry with IS_ACTIVE FALSE,
                // the IEN lookup returns null, and a RemoveEISCache notification is sent.
                _eis.DeleteBed(bed.Id);
                Assert.Equal("FALSE", EisHelp.Text(EisHelp.Stored(bed.Id.extension), "IS_ACTIVE"));
                Assert.Null(_eis.GetBed(bed.Ien, EisHelp.Id("SITE-740")));
                Assert.True(EisHelp.Notified("RemoveEISCache", bed.Id.extension, "Bed"));
            }
            finally
            {
                _eis.FlushCache();
            }
        }

        [Fact]
        public void FillCache_LookupsAnswerFromItUntilFlushed()
        {
            _eis.FlushCache();
            try
            {
                // After the fill, the registry renames below are not seen until the cache is
                // flushed.
                _eis.FillCache();
                EisHelp.SetTrait("VISN-2", "NAME", new ST("VISN 2 renamed"));
                EisHelp.SetTrait("FAC-740", "NAME", new ST("Charlie renamed"));

                Assert.Equal("VISN 2", _eis.GetVisn(EisHelp.Id("VISN-2")).Name);
                // The lookup by number also answers from the cache, not only the lookup by id.
                Assert.Equal("VISN 2", _eis.GetVisnByNumber("2").Name);
                Assert.Equal("Charlie Medical Center", _eis.GetFacility(EisHelp.Id("FAC-740")).Name);
                Assert.Contains("Charlie Medical Center", _eis.GetFacilities(EisHelp.Id("SITE-740")).Select(f => f.Name));

                _eis.FlushCache();
                // After the flush, the lookups go back to the registry and see the renamed values.
                Assert.Equal("VISN 2 renamed", _eis.GetVisn(EisHelp.Id("VISN-2")).Name);
                Assert.Equal("Charlie renamed", _eis.GetFacility(EisHelp.Id("FAC-740")).Name);
            }
            finally
            {
                // Restores both seeded names so that other tests see the original values.
                EisHelp.SetTrait("VISN-2", "NAME", new ST("VISN 2"));
                EisHelp.SetTrait("FAC-740", "NAME", new ST("Charlie Medical Center"));
                _eis.FlushCache();
            }
        }

        [Fact]
        public void Cache_ListsAnswerFromTheFilledCacheAndMissesGoToTheRegistry()
        {
            _eis.FlushCache();
            string wardId = null;
            try
            {
                // The ward below is created after the fill, so the cache cannot know it.
                _eis.FillCache();
                // A ward written straight into the registry after the fill.
                string ien = EisHelp.Fresh();
                var entity = new Entity { DomainIdentifier = "BMS", EntityTypeIdentifier = "HL7-RIM-V3-Place" };
                entity.TraitList.Add(new IdentifierValuePair { TraitIdentifier = "PLACE_TYPE", TraitValue = new ST("WARD") });
                entity.TraitList.Add(new IdentifierValuePair { TraitIdentifier = "UID", TraitValue = new II("IEN", ien) });
                // OWN ties the ward to its VistA site and SDLOC to its division, the same
                // relations the wrapper's site and division ward lookups use.
                entity.TraitList.Add(new IdentifierValuePair { TraitIdentifier = "OWN", TraitValue = new R_OwnedEntity { Scoper = EisHelp.InRole("HL7-RIM-V3-Organization", "SITE-740") } });
                entity.TraitList.Add(new IdentifierValuePair { TraitIdentifier = "SDLOC", TraitValue = new R_Base { Scoper = EisHelp.InRole("HL7-RIM-V3-Organization", "DIV-740A") } });
                wardId = EisHelp.Registry.CreateEntity(entity);

                Assert.Contains("WARD-740-1", EisHelp.Extensions(_eis.GetWards(EisHelp.Id("DIV-740A"))));
                // List lookups by division and by site answer from the filled cache, so they miss
                // the new ward.
                Assert.DoesNotContain(wardId, EisHelp.Extensions(_eis.GetWards(EisHelp.Id("DIV-740A"))));
                Assert.DoesNotContain(wardId, EisHelp.Extensions(_eis.GetWardsByVistaSiteId(EisHelp.Id("SITE-740"))));

                // Lookups by id, or by IEN and site, miss the cache and go to the registry, so
                // they find the new ward.
                Assert.Equal(new[] { "DIV-740A" }, EisHelp.Extensions(_eis.GetWard(EisHelp.Id(wardId)).DivisionList));
                Assert.Equal(wardId, _eis.GetWard(ien, EisHelp.Id("SITE-740")).Id.extension);
                // A lookup by several ids mixes both: WARD-740-1 is cached, the new ward comes
                // from the registry.
                Assert.Equal(new[] { "WARD-740-1", wardId }.OrderBy(a => a, StringComparer.Ordinal), EisHelp.Extensions(_eis.GetWards(EisHelp.Ids("WARD-740-1", wardId))));

                _eis.FlushCache();
                // Once flushed, the division lookup reads the registry and now includes the ward.
                Assert.Contains(wardId, EisHelp.Extensions(_eis.GetWards(EisHelp.Id("DIV-740A"))));
            }
            finally
            {
                // wardId stays null if creation failed, and then there is nothing to deactivate.
                if (wardId != null)
                    EisHelp.SetTrait(wardId, "IS_ACTIVE", new ST("FALSE"));
                _eis.FlushCache();
            }
        }

        [Fact]
        public void GetPlaces_FollowsTheCursorThroughEveryPage()
        {
            // Page size 2: one short page, two full pages, and two full pages and a short one.
            Assert.Equal(new[] { "R1" }, EisHelp.Extensions(_eis.GetPlaces(new Region())));
            // Four facilities make two full pages; a lookup that stopped after the first page
            // would return only FAC-500 and FAC-500B.
            Assert.Equal(new[] { "FAC-500", "FAC-500B", "FAC-612", "FAC-740" }, EisHelp.Extensions(_eis.GetPlaces(new Facility())));
            Assert.Equal(new[] { "DIV-500A", "DIV-500B", "DIV-500C", "DIV-612A", "DIV-740A" }, EisHelp.Extensions(_eis.GetPlaces(new Division())));
        }

        [Fact]
        public void IdLookups_SendMoreThanFiftyIdsInBatches()
        {
            _eis.FlushCache();
            try
            {
                // With batches of 50, the ids fall into batches of indexes 0–49, 50–99 and
                // 100–119; a bed from each batch must come back. BED-500-103 at index 10 does not
                // exist and is dropped, and the SITE-740 argument does not filter out beds of
                // other sites.
                Assert.Equal(new[] { "BED-500-101", "BED-500-102", "BED-612-101" },
                    EisHelp.Extensions(_eis.GetBeds(Padded("BED-500-101", "BED-500-102", "BED-612-101", "BED-500-103"), EisHelp.Id("SITE-740"))));
                Assert.Equal(new[] { "WARD-500-1", "WARD-500-2", "WARD-740-1" },
                    EisHelp.Extensions(_eis.GetWards(Padded("WARD-500-1", "WARD-500-2", "WARD-740-1", "NONE"))));
                // PRV-0 at index 10 is not a patient, so only the three patients come back.
                Assert.Equal(new[] { "PAT-1", "PAT-2", "PAT-3" },
                    EisHelp.Extensions(_eis.GetPatientsByIds(Padded("PAT-1", "PAT-2", "PAT-3", "PRV-0"), null), p => p.Id));
            }
            finally
            {
                _eis.FlushCache();
            }
        }

        [Fact]
        public void UpdateBed_AddsRolesOfNewWardsAndNullifiesThoseOfDroppedOnes()
        {
            _eis.FlushCache();
            try
            {
                var ward = new Ward
                {
                    Name = "CLINIC WARD",
                    Ien = EisHelp.Fresh(),
                    VistaSite = new VistaSite { Id = EisHelp.Id("SITE-500") },
                    DivisionList = new List<Division> { new Division { Id = EisHelp.Id("DIV-500C") } }
                };
                _eis.CreateWard(ward);
                Bed bed = EisHelp.NewBed(EisHelp.Fresh(), "SITE-500", "WARD-500-1");
                // The bed starts in WARD-500-1, which belongs to DIV-500A, so it holds a single
                // MNT role for DIV-500A.
                _eis.CreateBed(bed);
                // This comment is set only after creation, so the updates below must carry it to
                // the stored bed.
                bed.CommentList = new List<BedComment> { new BedComment { Division = new Division { Id = EisHelp.Id("DIV-500C") }, Comment = "Quiet" } };

                bed.WardList.Add(new Ward { Id = ward.Id });
                _eis.UpdateBed(bed);
                Entity stored = EisHelp.Stored(bed.Id.extension);
                // Adding the new ward adds its SDLOC role and an MNT role for its division
                // DIV-500C next to DIV-500A.
                Assert.Equal(new[] { "WARD-500-1", ward.Id.extension }.OrderBy(a => a, StringComparer.Ordinal), EisHelp.Scopers(stored, "SDLOC"));
                Assert.Equal(new[] { "DIV-500A", "DIV-500C" }, EisHelp.Scopers(stored, "MNT"));

                // Dropping WARD-500-1 removes the only route to DIV-500A, so its MNT role goes
                // while the DIV-500C comment stays.
                bed.WardList.RemoveAt(0);
                _eis.UpdateBed(bed);
                stored = EisHelp.Stored(bed.Id.extension);
                Assert.Equal(new[] { ward.Id.extension }, EisHelp.Scopers(stored, "SDLOC"));
                Assert.Equal(new[] { "DIV-500C" }, EisHelp.Scopers(stored, "MNT"));
                Assert.Equal("Quiet", _eis.GetBed(bed.Ien, EisHelp.Id("SITE-500")).CommentList.Single().Comment);

                // A division that a kept ward still reaches keeps its role when another ward of it goes.
                Bed shared = EisHelp.NewBed(EisHelp.Fresh(), "SITE-500", "WARD-500-1", "WARD-500-2");
                _eis.CreateBed(shared);
                shared.WardList.RemoveAt(0);
                _eis.UpdateBed(shared);
                // WARD-500-2 still reaches DIV-500A and DIV-500B, so dropping WARD-500-1 leaves
                // both MNT roles in place.
                Assert.Equal(new[] { "DIV-500A", "DIV-500B" }, EisHelp.Scopers(EisHelp.Stored(shared.Id.extension), "MNT"));
            }
            finally
            {
                _eis.FlushCache();
            }
        }

        [Fact]
        public void DivisionMoves_MoveOrReleaseOrRemoveTheMaintainingRole()
        {
            _eis.FlushCache();
            try
            {
                Bed bed = EisHelp.NewBed(EisHelp.Fresh(), "SITE-500", "WARD-500-1");
                _eis.CreateBed(bed);
                // The bed reaches only DIV-500A through WARD-500-1, so the move leaves DIV-500B as
                // its one MNT role and moves the comment list entry with it.
                _eis.UpdateAssociationBetweenBedAndDivision(bed, new Division { Id = EisHelp.Id("DIV-500A") }, new Division { Id = EisHelp.Id("DIV-500B") });
                Assert.Equal(new[] { "DIV-500B" }, EisHelp.Scopers(EisHelp.Stored(bed.Id.extension), "MNT"));
                Assert.Equal(new[] { "DIV-500B" }, EisHelp.Extensions(_eis.GetBed(bed.Ien, EisHelp.Id("SITE-500")).CommentList, c => c.Division.Id));

                // Deleting the association removes the last MNT role, and the bed's comment list
                // becomes empty.
                _eis.DeleteAssociationBetweenBedAndDivision(bed, new Division { Id = EisHelp.Id("DIV-500B") });
                Assert.Empty(EisHelp.Scopers(EisHelp.Stored(bed.Id.extension), "MNT"));
                Assert.Empty(_eis.GetBed(bed.Ien, EisHelp.Id("SITE-500")).CommentList);

                // A bed in two wards of the old division is released to the new one and keeps the old.
                Bed shared = EisHelp.NewBed(EisHelp.Fresh(), "SITE-500", "WARD-500-1", "WARD-500-2");
                _eis.CreateBed(shared);
                // Before the move, the shared bed holds MNT roles for DIV-500A and DIV-500B from
                // its two wards; afterward it holds DIV-500C as well.
                _eis.UpdateAssociationBetweenBedAndDivision(shared, new Division { Id = EisHelp.Id("DIV-500A") }, new Division { Id = EisHelp.Id("DIV-500C") });
                Assert.Equal(new[] { "DIV-500A", "DIV-500B", "DIV-500C" }, EisHelp.Scopers(EisHelp.Stored(shared.Id.extension), "MNT"));
            }
            finally
            {
                _eis.FlushCache();
            }
        }

        /// <summary>
        /// 120 ids of which the given ones sit at 49, 50 (either side of the first batch end), 119
        /// (in the short last batch) and 10; the rest are unknown.
        /// </summary>
        private static List<II> Padded(string at49, string at50, string at119, string at10)
        {
            // Every slot starts as an unknown "NONE-i" id; the four given ids then overwrite their
            // slots.
            List<II> ids = Enumerable.Range(0, 120).Select(i => EisHelp.Id("NONE-" + i)).ToList();
            ids[49] = EisHelp.Id(at49);
            ids[50] = EisHelp.Id(at50);
            ids[119] = EisHelp.Id(at119);
            ids[10] = EisHelp.Id(at10);
            return ids;
        }
    }
}
