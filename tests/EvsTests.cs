using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using BMS.Facade.Data.Util;
using BMS.ServicesWrapper.EVS;
using BMS.StandIns;
using MinoTia.EVS.CTSMAPI;
using MinoTia.HL7.ITS;
using Xunit;
using V = MinoTia.EVS.CTSVAPI;

namespace BMS.ServicesWrapper.Tests
{
    /// <summary>
    /// Queries, fresh codes, direct edits of the vocabulary stand-in and the central cache notices.
    /// </summary>
    internal static class EvsKit
    {
        /// <summary>
        /// Code system ids used by Put, Drop and CD.codeSystem; the first test checks that
        /// Specialty codes carry SpecialtyId.
        /// </summary>
        internal const string OrderableItemId = "2.999.10.1";
        internal const string SpecialtyId = "2.999.10.2";
        internal const string TreatingSpecialtyId = "2.999.10.3";
        internal const string DivisionId = "2.999.10.5";

        internal static IEVSWrapper Evs
        {
            // All tests reach the same factory instance, so whatever one test leaves in its cache
            // is seen by the next.
            get { return EVSFactory.Instance; }
        }

        internal static string Fresh(string prefix)
        {
            // The "N" format gives 32 hex digits with no hyphens; the first eight, upper-cased,
            // follow the prefix, so Fresh("SP-") yields SP- and eight hex digits.
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 8).ToUpperInvariant();
        }

        /// <summary>
        /// The defaults ask for a case-insensitive starts-with match on the concept code in
        /// English, capped at 100 codes. Properties is an empty list when no name is given, never
        /// null; one test sets it to null itself to check that case.
        /// </summary>
        internal static CodeFilterParametersWithProperty Query(string domain, string matchText = null, EVSProperties property = EVSProperties.Concept,
            MatchAlgorithm algorithm = MatchAlgorithm.StartsWithIgnoreCase, string language = "en", string propertyName = null)
        {
            return new CodeFilterParametersWithProperty
            {
                VocabularyDomain = domain,
                MatchText = matchText,
                MatchProperty = property,
                MatchAlgorithm = algorithm,
                Language = language,
                MaxSelectedCodes = 100,
                Properties = propertyName == null ? new List<string>() : new List<string> { propertyName }
            };
        }

        internal static List<string> Codes(IEnumerable<CD> codes)
        {
            // Order is kept, so Assert.Equal against an array also checks the order the wrapper
            // returns.
            return codes.Select(c => c.code).ToList();
        }

        internal static string DisplayOf(IEnumerable<CD> codes, string code)
        {
            // Single throws unless exactly one result has the code, so a missing or duplicated
            // concept fails the test here.
            return codes.Single(c => c.code == code).displayName;
        }

        /// <summary>
        /// Puts a concept straight into the vocabulary, past the library and its cache.
        /// </summary>
        internal static void Put(string codeSystemId, string code, string displayName)
        {
            // The concept carries one English designation marked as preferred, which the tests
            // later read back as displayName.
            var concept = new V.CompleteCodedConceptDescription
            {
                Concept_id = new V.ConceptId(codeSystemId, code),
                DesignatedBy = new V.ListOfConceptDesignation
                {
                    new V.ConceptDesignation { Designation = displayName, Language_code = "en", PreferredForLanguage = true }
                }
            };
            // The second array holds one flag for each concept in the first.
            StandInHost.Get<VocabularyStandIn>().InsertConceptWithExpand(new[] { concept }, new[] { true });
        }

        internal static void Drop(string codeSystemId, string code)
        {
            StandInHost.Get<VocabularyStandIn>().DeleteConceptWithExpand(new[] { new V.ConceptId(codeSystemId, code) });
        }

        /// <summary>
        /// Whether the central cache got at least count such notices within ten seconds.
        /// </summary>
        internal static bool Noticed(string kind, string code, string domain, int count = 1)
        {
            // Polls every 50 ms until enough matching notices exist, returning false once ten
            // seconds have passed.
            BedManagerCacheStandIn cache = StandInHost.Get<BedManagerCacheStandIn>();
            DateTime deadline = DateTime.UtcNow.AddSeconds(10);
            // Notices are matched on kind, on the code as Key and on the domain as Name, and all
            // matching notices ever received are counted.
            while (cache.Notices.Count(n => n.Kind == kind && n.Key == code && n.Name == domain) < count)
            {
                if (DateTime.UtcNow > deadline)
                    return false;
                Thread.Sleep(50);
            }
            return true;
        }
    }

    [Collection("stand-ins")]
    public class EvsTests
    {
        /// <summary>
        /// The seeded Specialty codes in the order the service returns them.
        /// </summary>
        private static readonly string[] Specialties = { "CARD", "NEUR", "ONC", "PSY", "SURG" };
        private static readonly string[] OrderableItems = { "OI-1001", "OI-1002", "OI-1003", "OI-2001", "OI-3001" };
        private static IEVSWrapper Evs
        {
            get { return EvsKit.Evs; }
        }

        [Fact]
        public void Job8_CodesOfADomain_WithAndWithoutProperties()
        {
            // Flushing makes the codes come from the service rather than from a cache an earlier
            // test filled.
            Evs.FlushCache();
            IList<CD> codes = Evs.GetCodes(EvsKit.Query("Specialty"));
            Assert.Equal(Specialties, EvsKit.Codes(codes));
            Assert.Equal("Cardiology", codes[0].displayName);
            Assert.Equal("Specialty", codes[0].codeSystemName);
            Assert.Equal(EvsKit.SpecialtyId, codes[0].codeSystem);

            IList<CDWithProperties> treating = Evs.GetCodesWithProperties(EvsKit.Query("TreatingSpecialty", propertyName: "Specialty"));
            Assert.Equal(new[] { "TS-10", "TS-20", "TS-30", "TS-40" }, EvsKit.Codes(treating));
            // treating[2] is TS-30, and its one requested property, Specialty, has the value PSY.
            ConceptProperty specialty = Assert.Single(treating[2].Properties);
            Assert.Equal("PSY", specialty.PropertyValue.text);

            // A starts-with match of "neuro" against designations finds only NEUR, and asking for
            // the Service property returns Medicine.
            List<CDWithProperties> found = Evs.GetCodesWithPropertiesDB(EvsKit.Query("Specialty", "neuro", EVSProperties.Designation, propertyName: "Service"));
            Assert.Equal("NEUR", Assert.Single(found).code);
            Assert.Equal("Medicine", Assert.Single(found[0].Properties).PropertyValue.text);
            var noProperties = EvsKit.Query("Specialty", "neuro", EVSProperties.Designation);
            // With Properties null, the DB call still returns the match.
            noProperties.Properties = null;
            Assert.Equal("NEUR", Assert.Single(Evs.GetCodesWithPropertiesDB(noProperties)).code);
        }

        [Fact]
        public void Job9_Searches()
        {
            Evs.FlushCache();
            try
            {
                // The lower-case "oi-2" still finds OI-2001 because the default algorithm ignores
                // case.
                Assert.Equal(new[] { "OI-2001" }, EvsKit.Codes(Evs.SearchConceptsWithPaging(EvsKit.Query("OrderableItem", "oi-2"))));
                Assert.Equal(new[] { "PSY" }, EvsKit.Codes(Evs.SearchConceptsWithPagingDB(EvsKit.Query("Specialty", "ps"))));
                CD surgery = Assert.Single(Evs.SearchConceptsDB(EvsKit.Query("Specialty", "surgery", EVSProperties.Designation, MatchAlgorithm.ContainsPhraseIgnoreCase)));
                Assert.Equal("SURG", surgery.code);
                // IdenticalIgnoreCase needs the whole code, so "ts-30" matches TS-30 alone.
                CDWithProperties acute = Assert.Single(Evs.SearchConceptsWithPropertiesDB(
                    EvsKit.Query("TreatingSpecialty", "ts-30", algorithm: MatchAlgorithm.IdenticalIgnoreCase, propertyName: "Specialty")));
                Assert.Equal("Acute Psychiatry", acute.displayName);
                Assert.Equal("PSY", Assert.Single(acute.Properties).PropertyValue.text);
            }
            finally
            {
                Evs.FlushCache();
            }
        }

        [Fact]
        public void Job10_ConceptWrites_UpdateTheCacheAndTellTheCentralCache()
        {
            var cd = new CD { code = EvsKit.Fresh("SP-"), codeSystem = EvsKit.SpecialtyId, codeSystemName = "Specialty", displayName = "Test Specialty" };
            var specialties = EvsKit.Query("Specialty");
            // Filling the cache first makes the test check that writes reach the filled cache as
            // well as the service.
            Evs.FillCache();
            try
            {
                Evs.InsertConcept(cd);
                Assert.True(Evs.ConceptCodeExists(cd.code, EvsKit.SpecialtyId));
                Assert.Equal("Test Specialty", EvsKit.DisplayOf(Evs.GetCodes(specialties), cd.code));
                Assert.True(EvsKit.Noticed("UpdateEVSCache", cd.code, "Specialty"));

                cd.displayName = "Renamed Specialty";
                Evs.UpdateConcept(cd);
                Assert.Equal("Renamed Specialty", EvsKit.DisplayOf(Evs.GetCodes(specialties), cd.code));
                // The count is 2 because the insert's notice is still counted along with the
                // update's.
                Assert.True(EvsKit.Noticed("UpdateEVSCache", cd.code, "Specialty", 2));

                Evs.DeleteConcept(cd);
                Assert.False(Evs.ConceptCodeExists(cd.code, EvsKit.SpecialtyId));
                // After the delete, the domain lists exactly the seeded codes again.
                Assert.Equal(Specialties, EvsKit.Codes(Evs.GetCodes(specialties)));
                Assert.True(EvsKit.Noticed("RemoveEVSCache", cd.code, "Specialty"));
            }
            finally
            {
                // Drop covers the case where an assertion failed before DeleteConcept ran.
                EvsKit.Drop(EvsKit.SpecialtyId, cd.code);
                Evs.FlushCache();
            }
        }

        [Fact]
        public void Job11_Cache_FillCacheAndRemoveOneCode_ThenFlush()
        {
            string code = EvsKit.Fresh("MCD-");
            var divisions = EvsKit.Query("MedicalCenterDivision");
            Evs.InitSupportedCodeSystems();
            Evs.FillCache();
            try
            {
                // Put goes past the wrapper, so the filled cache still answers with only the three
                // seeded divisions.
                EvsKit.Put(EvsKit.DivisionId, code, "Test Division");
                Assert.Equal(new[] { "MCD-1", "MCD-2", "MCD-3" }, EvsKit.Codes(Evs.GetCodes(divisions)));
                // CacheCD adds the one code to the held list without a full refill.
                Evs.CacheCD("MedicalCenterDivision", code);
                Assert.Equal("Test Division", EvsKit.DisplayOf(Evs.GetCodes(divisions), code));
                Evs.RemoveCacheCD("MedicalCenterDivision", code);
                Assert.DoesNotContain(code, EvsKit.Codes(Evs.GetCodes(divisions)));
                // After the flush, the code comes back from the service even though RemoveCacheCD
                // took it out of the cache.
                Evs.FlushCache();
                Assert.Contains(code, EvsKit.Codes(Evs.GetCodes(divisions)));
            }
            finally
            {
                EvsKit.Drop(EvsKit.DivisionId, code);
                Evs.FlushCache();
            }
        }

        [Fact]
        public void FilledCache_AnswersHeldCodes_SendsMissesToTheService_UntilFlushed()
        {
            // The CARD- and OI-3 prefixes make the fresh codes match the "card" and "OI-3"
            // searches, so getting back only the seeded codes shows the answers came from the
            // filled cache.
            string specialty = EvsKit.Fresh("CARD-");
            string item = EvsKit.Fresh("OI-3");
            Evs.FillCache();
            try
            {
                EvsKit.Put(EvsKit.SpecialtyId, specialty, "Test Cardiology");
                EvsKit.Put(EvsKit.OrderableItemId, item, "Test Consult");
                Assert.Equal(Specialties, EvsKit.Codes(Evs.GetCodesWithProperties(EvsKit.Query("Specialty"))));
                Assert.Equal("PSY", Assert.Single(Evs.GetCodesWithProperties(EvsKit.Query("TreatingSpecialty", propertyName: "Specialty"))[2].Properties).PropertyValue.text);
                Assert.Equal(new[] { "CARD" }, EvsKit.Codes(Evs.SearchConceptsWithPaging(EvsKit.Query("Specialty", "card"))));
                Assert.Equal(new[] { "OI-3001" }, EvsKit.Codes(Evs.SearchConceptsWithPaging(EvsKit.Query("OrderableItem", "OI-3"))));
                // Nothing held matches: the search goes to the service.
                Assert.Equal(new[] { specialty }, EvsKit.Codes(Evs.SearchConceptsWithPaging(EvsKit.Query("Specialty", specialty))));
            }
            finally
            {
                EvsKit.Drop(EvsKit.SpecialtyId, specialty);
                EvsKit.Drop(EvsKit.OrderableItemId, item);
                Evs.FlushCache();
            }
        }

        [Fact]
        public void OrderableItemSearch_AnswersFromItsOwnCache_UntilFlushedOrTheItemIsDeleted()
        {
            string item = EvsKit.Fresh("OI-1");
            var search = EvsKit.Query("OrderableItem", "OI-1");
            Evs.FlushCache();
            try
            {
                // This first search comes from the service and leaves its answer in the orderable
                // item search cache.
                Assert.Equal(new[] { "OI-1001", "OI-1002", "OI-1003" }, EvsKit.Codes(Evs.SearchConceptsWithPaging(search)));
                EvsKit.Put(EvsKit.OrderableItemId, item, "Test Panel");
                // The search text differs only in case, yet the answer still has three items and
                // not the newly put one.
                Assert.Equal(3, Evs.SearchConceptsWithPaging(EvsKit.Query("OrderableItem", "oi-1")).Count);

                Evs.FlushCache();
                Assert.Contains(item, EvsKit.Codes(Evs.SearchConceptsWithPaging(search)));
                // Deleting through the wrapper takes the item out of the search cache without a
                // flush.
                Evs.DeleteConcept(new CD { code = item, codeSystem = EvsKit.OrderableItemId, codeSystemName = "OrderableItem" });
                Assert.DoesNotContain(item, EvsKit.Codes(Evs.SearchConceptsWithPaging(search)));
            }
            finally
            {
                EvsKit.Drop(EvsKit.OrderableItemId, item);
                Evs.FlushCache();
            }
        }

        [Fact]
        public void GetCodesDB_FollowsThePageContextToTheLastPage()
        {
            // All five seeded items in order, which needs every page to be fetched.
            Assert.Equal(OrderableItems, EvsKit.Codes(Evs.GetCodesDB(EvsKit.Query("OrderableItem"))));
        }

        [Fact]
        public void SearchConceptsWithPagingDB_PagesWhileAPageComesBackFull()
        {
            Assert.Equal(OrderableItems, EvsKit.Codes(Evs.SearchConceptsWithPagingDB(EvsKit.Query("OrderableItem", "oi-"))));
            // Four matches fill both pages: the loop ends on the empty third one.
            Assert.Equal(new[] { "TS-10", "TS-20", "TS-30", "TS-40" }, EvsKit.Codes(Evs.SearchConceptsWithPagingDB(EvsKit.Query("TreatingSpecialty", "ts-"))));
        }

        [Fact]
        public void Searches_FallBackToTheFirstLanguageOfTheCodeSystem()
        {
            // The queries ask for en-US; the test expects the match and the displayName "Alta
            // regular" from the code system's first language, both for a designation match and for
            // a code match.
            var alta = EvsKit.Query("FacilityMovementType", "alta", EVSProperties.Designation, language: "en-US");
            CD discharge = Assert.Single(Evs.SearchConceptsDB(alta));
            Assert.Equal("FMT-3", discharge.code);
            Assert.Equal("Alta regular", discharge.displayName);
            Assert.Equal("FMT-3", Assert.Single(Evs.SearchConceptsWithPropertiesDB(alta)).code);
            CD byCode = Assert.Single(Evs.SearchConceptsWithPagingDB(EvsKit.Query("FacilityMovementType", "fmt-3", language: "en-US")));
            Assert.Equal("Alta regular", byCode.displayName);
        }

        [Fact]
        public void Searches_OfACodeSystemWithNoLanguage_FaultWithUnknownLanguage()
        {
            // LegacyTerm has no language, so each DB search is expected to fault, with the detail
            // echoing the requested language.
            var legacy = EvsKit.Query("LegacyTerm", "LT", language: "en-US");
            var fault = Assert.Throws<FaultException<UnknownLanguage>>(() => Evs.SearchConceptsDB(legacy));
            Assert.Equal("en-US", fault.Detail.Language.text);
            Assert.Throws<FaultException<UnknownLanguage>>(() => Evs.SearchConceptsWithPropertiesDB(legacy));
            Assert.Throws<FaultException<UnknownLanguage>>(() => Evs.SearchConceptsWithPagingDB(legacy));
        }
    }
}
