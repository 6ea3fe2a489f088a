/*
 * Wraps the EVS vocabulary services behind IEVSWrapper. Read calls first ask an EVSCache and only
 * go to the remote service clients when the cache gives back nothing, while the methods ending in
 * DB call the services directly and page through results where the service returns them in pages.
 * Insert, update and delete change EVS first, then adjust the local cache, and for domains other
 * than the orderable item vocabulary push the change to the bed manager cache service on a
 * thread-pool thread. Two per-instance semaphores, sized from configuration in the constructor,
 * cap concurrent long-running EVS calls and concurrent queuing of cache notifications. Code system
 * names for expansion results are looked up in the cache, so they rely on InitSupportedCodeSystems
 * having loaded the supported code systems.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using BMS.Utils;
using MinoTia.HL7.ITS;
using System.Configuration;
using EVSProxy = BMS.ServicesWrapper.Proxy.EVS;


using BMS.ServicesWrapper.Proxy.EVS.MAPI;
using MinoTia.EVS.CTSMAPI;
using BMS.ServicesWrapper.BMService;
using BMS.Facade.Data.Util;
using MinoTia.EVS.CTSVAPI;
using BMS.ServicesWrapper.Proxy.EVS.VAPI;
using BMS.ServicesWrapper.Proxy.EVS.Edit;

using System.ServiceModel;


namespace BMS.ServicesWrapper.EVS
{
    /// <summary>
    /// Each instance builds its own pair of semaphores, so the concurrency caps apply per wrapper
    /// object rather than across the whole process.
    /// </summary>
    internal class EVSWrapper : IEVSWrapper
    {
        #region Members
        private static readonly ReaderWriterLockSlim evsLock = new ReaderWriterLockSlim();

        /// <summary>
        /// Each client property reads the matching EVSFactory member again on every access, so no
        /// client is held between calls; _isWindows, fixed at construction, picks the Windows
        /// variant or the plain one.
        /// </summary>
        private EVSProxy.MAPI.BrowserOperationsClient CtsMessageBrowseClient
        {
            get
            {
                if (_isWindows)
                    return EVSFactory.CTSMessageBrowseWindows;
                return EVSFactory.CTSMessageBrowse;
            }
        }

        private EVSProxy.VAPI.RuntimeOperationsClient CtsVocabularyRuntimeClient
        {
            get
            {
                if (_isWindows)
                    return EVSFactory.CTSVocabularyRuntimeWindows;
                return EVSFactory.CTSVocabularyRuntime;
            }
        }
        private EVSProxy.MAPI.RuntimeOperationsClient CtsMessageRuntimeClient
        {
            get
            {
                if (_isWindows)
                    return EVSFactory.CTSMessageRuntimeWindows;
                return EVSFactory.CTSMessageRuntime;
            }
        }

        private CTSEditVocabularyClient CtsEditVocabularyClient
        {
            get
            {
                if (_isWindows)
                    return EVSFactory.CTSEditVocabularyWindows;
                return EVSFactory.CTSEditVocabulary;
            }
        }

        private MessageEditClient MessageEditClient
        {
            get
            {
                if (_isWindows)
                    return EVSFactory.MessageEditWindows;
                return EVSFactory.MessageEdit;
            }
        }
        private EVSProxy.VAPI.BrowserOperationsClient CtsVocabularyBrowseClient
        {
            get
            {
                if (_isWindows)
                    return EVSFactory.CTSVocabularyBrowseWindows;
                return EVSFactory.CTSVocabularyBrowse;
            }
        }

        /// <summary>
        /// Holds the cached code lists and the supported code systems; created in the constructor
        /// with a reference back to this wrapper.
        /// </summary>
        private EVSCache _cache;
        private bool _isWindows;
        /// <summary>
        /// Limits concurrent calls through GetCodesDB, GetCodesWithPropertiesDB and
        /// SearchConceptsWithPagingDB; each acquires one slot and gives it back in a finally block.
        /// </summary>
        private Semaphore evsSemaphore;
        /// <summary>
        /// Taken around the queuing of cache-update work in InsertConcept and UpdateConcept;
        /// DeleteConcept queues its work without it.
        /// </summary>
        private Semaphore evsCacheSemaphore;
        #endregion

        public EVSWrapper(bool isWindows)
        {
            _isWindows = isWindows;
            // The cache receives this wrapper while being constructed, before the semaphores below
            // exist.
            _cache = new EVSCache(this);
       
            //[CQ 11202 - EVS Webservice Long Running Methods Should Be Called Synchronously]
            #region Add Semaphore for long methods
            int longRunningMethodsMaxConcurrentCalls = 30;
            try
            {
                // int.Parse throws when the setting is missing (null) or is not a whole number,
                // and the catch then restores the default of 30.
                longRunningMethodsMaxConcurrentCalls = int.Parse(ConfigurationManager.AppSettings["BMS_EVS_LongRunningMethodsMaxConcurrentCalls"]);
            }
            catch {
                longRunningMethodsMaxConcurrentCalls = 30;
            }
            // Initial and maximum counts are equal, so all slots start free; Semaphore needs a
            // maximum of at least 1, and because this line is outside the try, a configured value
            // of 0 or less makes the constructor throw.
            evsSemaphore = new Semaphore(longRunningMethodsMaxConcurrentCalls, longRunningMethodsMaxConcurrentCalls);


            int cacheMaxConcurrentCalls = 100;
            try
            {
                // Same pattern for BMS_Cache_MaxConcurrentCalls, falling back to 100 on a missing
                // or malformed value.
                cacheMaxConcurrentCalls = int.Parse(ConfigurationManager.AppSettings["BMS_Cache_MaxConcurrentCalls"]);
            }
            catch
            {
                cacheMaxConcurrentCalls = 100;
            }
            evsCacheSemaphore = new Semaphore(cacheMaxConcurrentCalls, cacheMaxConcurrentCalls);

            #endregion
        }

        #region IEVSWrapper Members

        /// <summary>
        /// API to search Concepts with paging. Search will be done for the given VocabularyDomain and MatchText if exists.
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public List<CD> SearchConceptsWithPaging(CodeFilterParameters parameters)
        {
            List<CD> searchResults = null;
            // The orderable item vocabulary, matched case-insensitively against the enum name, is
            // served only through the cache: a null or empty cached result makes the cache fill
            // itself for that match text, and the service paging path is never used for it.
            if (parameters.VocabularyDomain.Equals(Vocabulary.OrderableItem.ToString(), StringComparison.InvariantCultureIgnoreCase))
            {
                searchResults = _cache.GetOrderableItemCache(parameters.MatchText);
                if (searchResults != null && searchResults.Count > 0)
                    return searchResults;
                else
                    return _cache.FillOrderableItemCache(parameters.MatchText);
            }
            else
            {
                // For other domains an empty list counts as a miss, so a domain with no matching
                // codes goes to SearchConceptsWithPagingDB on every call, and that method returns
                // null when MatchText is empty.
                searchResults = _cache.GetCodesCache(parameters);
                if (searchResults != null && searchResults.Count > 0)
                    return searchResults;
                else
                    return SearchConceptsWithPagingDB(parameters);
            }
        }

        
        /// <summary>
        /// API to get Concepts with paging. Get will be done for the given VocabularyDomain. No search on MatchText will be done.
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public IList<MinoTia.HL7.ITS.CD> GetCodes(CodeFilterParameters parameters)
        {
            // Get codes method has no match text, so do not match and search the cache
            // Hence first check for cache, only if there is nothing in cache then go to EVS
            List<CD> getResults = _cache.GetCodesCache(parameters);
            // Same cache-first rule as the search: a non-empty cached list wins; otherwise the
            // whole domain is paged in from the service.
            if (getResults != null && getResults.Count > 0)
                return getResults;
            else
                return GetCodesDB(parameters);
        }

        /// <summary>
        /// API to get Concepts with paging for the given VocabularyDomain and Properties. 
        /// No search on MatchText will be done.
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public IList<MinoTia.EVS.CTSMAPI.CDWithProperties> GetCodesWithProperties(CodeFilterParametersWithProperty parameters)
        {
            // Get codes method has no match text, so do not match and search the cache
            // Hence first check for cache, only if there is nothing in cache then go to EVS
            List<CDWithProperties> getResults = _cache.GetCodesWithPropertiesCache(parameters);
            // A cache hit needs at least one cached entry; otherwise GetCodesWithPropertiesDB
            // queries the service under the long-running semaphore.
            if (getResults != null && getResults.Count > 0)
                return getResults;
            else
                return GetCodesWithPropertiesDB(parameters);
        }

        /// <summary>
        /// API to get Concepts with Paging directly from the database.
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public List<CD> GetCodesDB(CodeFilterParameters parameters)
        {
            try
            {
                #region -- add semaphore before call
                // Blocks until a long-running slot is free; the finally below gives the slot back
                // whether the paging succeeds or throws.
                evsSemaphore.WaitOne();
                #endregion

                byte[] nextPageContext;
                // The page size comes from BMS_EVS_GET_CONCEPT_PAGE_SIZE with no fallback, so a
                // missing or non-numeric setting throws from int.Parse and the finally still runs.
                int pageCount = int.Parse(ConfigurationManager.AppSettings["BMS_EVS_GET_CONCEPT_PAGE_SIZE"]);
                // The first page also brings the context for the next request; when
                // MaxSelectedCodes is zero or less it comes back empty with a null context, and
                // the loop never runs.
                List<CD> results = GetAllCodesPaged(parameters, pageCount, out nextPageContext);
                // Keeps requesting while a non-empty context comes back. For example, with a page
                // size of 100 and a context returned after only the first two pages, three calls
                // are made and all their kept entries are appended.
                while (nextPageContext != null && nextPageContext.Length > 0)
                {
                    // The ref overload overwrites nextPageContext with the context of the page
                    // just fetched, which is what moves this loop forward.
                    List<CD> tempList = GetAllCodesPaged(pageCount, ref nextPageContext);
                    if (tempList != null && tempList.Count > 0)
                        results.AddRange(tempList);
                }
                return results;
            }
            finally
            {
                #region -- release the semaphore finally
                evsSemaphore.Release();
                #endregion
            }
        }

        /// <summary>
        /// API to get Concepts with Paging directly from the database for the given VocabularyDomain and Properties.
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public List<CDWithProperties> GetCodesWithPropertiesDB(CodeFilterParametersWithProperty parameters)
        {
            try
            {
                #region -- add semaphore before call
                evsSemaphore.WaitOne();
                #endregion

                // Enum.Parse is case-sensitive here and throws ArgumentException when
                // VocabularyDomain is not a VocabularyCodes name, before any service call is made.
                VocabularyCodes domain =
                    (VocabularyCodes)Enum.Parse(typeof(VocabularyCodes), parameters.VocabularyDomain);
                var results = new List<CDWithProperties>();
                List<ST> properties = new List<ST>();

                if ((parameters.Properties == null) || (parameters.Properties.Count < 0))
                    properties = new List<ST>();
                else
                {
                    // Each requested property name is wrapped as an ST; with no Properties the
                    // list stays empty, so the expansion call below always receives an array,
                    // empty when nothing was asked for.
                    foreach (string prop in parameters.Properties)
                    {
                        properties.Add(new ST(prop));
                    }
                }

                // With no match text the whole value set is expanded with properties. A
                // MaxSelectedCodes of exactly 1 is sent as Int32.MaxValue, so asking for one code
                // returns every code, while any other value is passed through as the count.
                if (parameters.MatchText == null || parameters.MatchText == "")
                {
                    // Search method has no match text, so do not search in EVS
                    ListOfValueSetExpansionWithProperties allExpansions =
                              CtsMessageRuntimeClient.expandValueSetWithProperties(new ST(domain.ToDescription()), new ST(parameters.Language), new BL(true), 0, parameters.MaxSelectedCodes == 1 ? Int32.MaxValue : parameters.MaxSelectedCodes, properties == null ? null : properties.ToArray());

                    foreach (ValueSetExpansionWithProperties vse in allExpansions)
                    {
                        CDWithProperties cd = new CDWithProperties();
                        // Expansion nodes whose node type text is "A" are skipped, the same filter
                        // ConvertVSEtoCDs applies; the code system name is taken from the cache's
                        // supported code systems.
                        if (((BIN)vse.NodeType_code).text != "A")
                        {
                            cd.code = ((BIN)vse.Concept_id.Concept_code).text;
                            cd.codeSystem = vse.Concept_id.CodeSystem_id.V;
                            cd.codeSystemName = ((BIN)_cache.GetSupportedCodeSystem(cd.codeSystem).CodeSystem_name).text;
                            cd.displayName = ((BIN)vse.DisplayName).text;
                            cd.Properties = vse.Properties;
                            results.Add(cd);
                        }
                    }
                }
                else
                {
                    CDWithProperties[] result = null;
                    // With match text, the search is by designation within the value set named by
                    // the domain's description and uses the base form of the requested language;
                    // the raw Properties list, or null, is passed instead of the ST list built
                    // above.
                    result = CtsMessageBrowseClient.lookupConceptCodesByDesignationInValueSetWithProperties(
                        domain.ToDescription(), parameters.MatchText, parameters.MatchAlgorithm.ToString(),
                        Utilities.GetBaseLanguage(parameters.Language), true, 0, parameters.MaxSelectedCodes, parameters.Properties == null ? null : parameters.Properties.ToArray());
                    // The service already returns CDWithProperties, so entries are copied as they
                    // are, with no node type filter.
                    foreach (CDWithProperties cr in result)
                    {
                        results.Add(cr);
                    }
                }
                return results;
            }
            finally
            {
                #region -- release the semaphore finally
                evsSemaphore.Release();
                #endregion
            }
        }

        /// <summary>
        /// API to Search Concepts with Paging directly from the database.
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public List<CD> SearchConceptsWithPagingDB(CodeFilterParameters parameters)
        {
            try
            {
                #region -- add semaphore before call
                // Same slot handling as GetCodesDB: acquire here, release in the finally.
                evsSemaphore.WaitOne();
                #endregion

                //Get the value set for the domain.
                ValueSetDescriptor vsd = CtsMessageBrowseClient.lookupValueSetForDomain(new ST(parameters.VocabularyDomain), null);

                // Stays null when MatchText is null or empty, so in that case the method returns
                // null rather than an empty list, after the value set lookup above has still been
                // made.
                List<CD> results = null;
                if (!String.IsNullOrEmpty(parameters.MatchText))
                {
                    CodeSystemInfo csi = null;

                    FullValueSetDescription vsInfo = null;
                    // The value set info names the code system the set is based on, and that code
                    // system's info lists the languages it supports.
                    vsInfo = this.CtsMessageBrowseClient.lookupValueSetInfo(vsd.ValueSet_id, vsd.ValueSet_name);
                    csi = this.CtsVocabularyRuntimeClient.lookupCodeSystemInfo(vsInfo.Description.BasedOnCodeSystem.CodeSystem_id.V, null);

                    if (csi != null && csi.SupportedLanguages != null && csi.SupportedLanguages.Count > 0)
                    {
                        // Lowercases the supported languages in place on the returned
                        // CodeSystemInfo so the Contains check below compares lowercase strings;
                        // for example, EN and FR become en and fr.
                        for (int i = 0; i < csi.SupportedLanguages.Count; i++)
                        {
                            csi.SupportedLanguages[i] = csi.SupportedLanguages[i].ToLower();
                        }
                    }

                    if (csi != null && csi.SupportedLanguages != null && csi.SupportedLanguages.Count > 0)
                    {
                        string searchLanguage = null;
                        // Searches in the caller's base language when the code system lists it;
                        // otherwise the first supported language is used, already lowercased by
                        // the loop above.
                        if (csi.SupportedLanguages.Contains(Utilities.GetBaseLanguage(parameters.Language).ToLower()))
                            searchLanguage = Utilities.GetBaseLanguage(parameters.Language);
                        else
                            searchLanguage = csi.SupportedLanguages[0];

                        int next_page_context_offset = 0;
                        int offset = 0;
                        // limit is both the page size and the signal for more pages: only a full
                        // page triggers another request.
                        int limit = int.Parse(ConfigurationManager.AppSettings["BMS_EVS_GET_CONCEPT_PAGE_SIZE"]);
                        // The service sets next_page_context_offset to the offset for the
                        // following request; the first request starts at offset 0.
                        results = CtsMessageBrowseClient.lookupConceptCodesByCodeInValueSetWithPaging(vsd.ValueSet_id.V, parameters.MatchText, parameters.MatchAlgorithm.ToString(), searchLanguage, true, 0, limit, offset, out next_page_context_offset).ToList();
                        int lastBatchResultsLength = results.Count;
                        // lastBatchResultsLength is recomputed as the growth of results, which is
                        // the size of the last page. With limit 50 and pages of 50, 50 and 20, the
                        // counts are 50, 100 and 120 and the batch sizes 50, 50 and 20, so the
                        // loop stops after the third request; when the total is an exact multiple
                        // of limit, one more request returns 0 items and ends it.
                        while(lastBatchResultsLength == limit)
                        {
                            offset = next_page_context_offset;
                            lastBatchResultsLength = results.Count;
                            results.AddRange(CtsMessageBrowseClient.lookupConceptCodesByCodeInValueSetWithPaging(vsd.ValueSet_id.V, parameters.MatchText, parameters.MatchAlgorithm.ToString(), searchLanguage, true, 0, limit, offset, out next_page_context_offset).ToList());
                            lastBatchResultsLength = results.Count - lastBatchResultsLength;
                        }
                    }
                    else
                    {
                        // No code system info, or no supported languages at all, is reported as an
                        // UnknownLanguage fault that names the caller's language.
                        throw new FaultException<MinoTia.EVS.CTSMAPI.UnknownLanguage>(new MinoTia.EVS.CTSMAPI.UnknownLanguage
                        {
                            Language = new ST(parameters.Language)
                        });
                    }
                }
                return results;
            }
            finally
            {
                #region -- release the semaphore finally
                evsSemaphore.Release();
                #endregion
            }
        }

        /// <summary>
        /// API to Search Concepts for the given VocabularyDomain and MatchText directly from the database.
        /// </summary>
        /// <param name="parameters"></param>
        /// <param name="limit"></param>
        /// <returns></returns>
        public List<CD> SearchConceptsDB(CodeFilterParameters parameters, CTSConstant limit = null)
        {
            // A caller passing no limits gets a default CTSConstant, whose MaxExpansionSize and
            // MaxSearchSize bound the lookups below.
            if (limit == null) limit = new CTSConstant();

            //Get the value set for the domain.
            ValueSetDescriptor vsd = CtsMessageBrowseClient.lookupValueSetForDomain(new ST(parameters.VocabularyDomain), null);
            // Without MatchText no lookup is made and result stays null, which the return turns
            // into an empty list; the value set lookup above still runs.
            CD[] result = null;

            if (!String.IsNullOrEmpty(parameters.MatchText))
            {
                CodeSystemInfo csi = null;

                FullValueSetDescription vsInfo = null;
                vsInfo = this.CtsMessageBrowseClient.lookupValueSetInfo(vsd.ValueSet_id, vsd.ValueSet_name);
                csi = this.CtsVocabularyRuntimeClient.lookupCodeSystemInfo(vsInfo.Description.BasedOnCodeSystem.CodeSystem_id.V, null);

                // Lowercased in place as in SearchConceptsWithPagingDB, so the Contains check
                // compares lowercase strings.
                if (csi != null && csi.SupportedLanguages != null && csi.SupportedLanguages.Count > 0)
                {
                    for (int i = 0; i < csi.SupportedLanguages.Count; i++)
                    {
                        csi.SupportedLanguages[i] = csi.SupportedLanguages[i].ToLower();
                    }
                }

                if (csi != null && csi.SupportedLanguages != null && csi.SupportedLanguages.Count > 0)
                {

                    // When the base language is supported it is passed as GetBaseLanguage returns
                    // it; only the code search in this branch uses MaxExpansionSize, and every
                    // other lookup here is bounded by MaxSearchSize.
                    if (csi.SupportedLanguages.Contains(Utilities.GetBaseLanguage(parameters.Language).ToLower()))
                    {
                        // MatchProperty picks the operation: Concept matches the text against
                        // concept codes, and any other value matches it against designations.
                        if (parameters.MatchProperty == EVSProperties.Concept)
                        {
                            result = CtsMessageBrowseClient.lookupConceptCodesByCodeInValueSet(vsd.ValueSet_id.V, parameters.MatchText, parameters.MatchAlgorithm.ToString(), Utilities.GetBaseLanguage(parameters.Language), true, 0, limit.MaxExpansionSize);
                        }
                        else
                        {
                            result = CtsMessageBrowseClient.lookupConceptCodesByDesignationInValueSet(vsd.ValueSet_id.V, parameters.MatchText, parameters.MatchAlgorithm.ToString(), Utilities.GetBaseLanguage(parameters.Language), true, 0, limit.MaxSearchSize);
                        }
                    }
                    else
                    {
                        // Falls back to the code system's first supported language when the
                        // caller's base language is not listed.
                        if (parameters.MatchProperty == EVSProperties.Concept)
                        {
                            result = CtsMessageBrowseClient.lookupConceptCodesByCodeInValueSet(vsd.ValueSet_id.V, parameters.MatchText, parameters.MatchAlgorithm.ToString(), csi.SupportedLanguages[0], true, 0, limit.MaxSearchSize);
                        }
                        else
                        {
                            result = CtsMessageBrowseClient.lookupConceptCodesByDesignationInValueSet(vsd.ValueSet_id.V, parameters.MatchText, parameters.MatchAlgorithm.ToString(), csi.SupportedLanguages[0], true, 0, limit.MaxSearchSize);
                        }
                    }
                }
                else
                {
                    throw new FaultException<MinoTia.EVS.CTSMAPI.UnknownLanguage>(new MinoTia.EVS.CTSMAPI.UnknownLanguage
                    {
                        Language = new ST(parameters.Language)
                    });
                }
            }
            // The null-coalescing turns the no-search path into an empty list instead of null.
            return new List<CD>(result ?? new CD[0]);
        }

        /// <summary>
        /// API to Search Concepts for the given VocabularyDomain, MatchText and Properties directly from the database.
        /// </summary>
        /// <param name="parameters"></param>
        /// <param name="limit"></param>
        /// <returns></returns>
        public List<CDWithProperties> SearchConceptsWithPropertiesDB(CodeFilterParametersWithProperty parameters, CTSConstant limit = null)
        {
            if (limit == null) limit = new CTSConstant();

            CDWithProperties[] result = null;
            //Get the value set for the domain.
            ValueSetDescriptor vsd = CtsMessageBrowseClient.lookupValueSetForDomain(new ST(parameters.VocabularyDomain), null);

            if (!String.IsNullOrEmpty(parameters.MatchText))
            {
                CodeSystemInfo csi = null;

                FullValueSetDescription vsInfo = null;
                vsInfo = this.CtsMessageBrowseClient.lookupValueSetInfo(vsd.ValueSet_id, vsd.ValueSet_name);
                csi = this.CtsVocabularyRuntimeClient.lookupCodeSystemInfo(vsInfo.Description.BasedOnCodeSystem.CodeSystem_id.V, null);

                if (csi != null && csi.SupportedLanguages != null && csi.SupportedLanguages.Count > 0)
                {
                    // This check ignores case through StringComparer.InvariantCultureIgnoreCase
                    // instead of lowercasing, so the code system's list is left unchanged and the
                    // fallback language keeps its original case.
                    if (csi.SupportedLanguages.Contains(Utilities.GetBaseLanguage(parameters.Language), StringComparer.InvariantCultureIgnoreCase))
                    {
                        if (parameters.MatchProperty == EVSProperties.Concept)
                        {
                            // As in SearchConceptsDB, only the code search in the caller's
                            // language uses MaxExpansionSize; property names are passed through as
                            // an array, or null when none were given.
                            result = CtsMessageBrowseClient.lookupConceptCodesByCodeInValueSetWithProperties(vsd.ValueSet_id.V, parameters.MatchText, parameters.MatchAlgorithm.ToString(), Utilities.GetBaseLanguage(parameters.Language), true, 0, limit.MaxExpansionSize, parameters.Properties == null ? null : parameters.Properties.ToArray());
                        }
                        else
                        {
                            result = CtsMessageBrowseClient.lookupConceptCodesByDesignationInValueSetWithProperties(vsd.ValueSet_id.V, parameters.MatchText, parameters.MatchAlgorithm.ToString(), Utilities.GetBaseLanguage(parameters.Language), true, 0, limit.MaxSearchSize, parameters.Properties == null ? null : parameters.Properties.ToArray());
                        }
                    }
                    else
                    {
                        if (parameters.MatchProperty == EVSProperties.Concept)
                        {
                            result = CtsMessageBrowseClient.lookupConceptCodesByCodeInValueSetWithProperties(vsd.ValueSet_id.V, parameters.MatchText, parameters.MatchAlgorithm.ToString(), csi.SupportedLanguages[0], true, 0, limit.MaxSearchSize, parameters.Properties == null ? null : parameters.Properties.ToArray());
                        }
                        else
                        {
                            result = CtsMessageBrowseClient.lookupConceptCodesByDesignationInValueSetWithProperties(vsd.ValueSet_id.V, parameters.MatchText, parameters.MatchAlgorithm.ToString(), csi.SupportedLanguages[0], true, 0, limit.MaxSearchSize, parameters.Properties == null ? null : parameters.Properties.ToArray());
                        }
                    }
                }
                else
                {
                    // Same UnknownLanguage fault as the other searches when the code system has no
                    // usable language list.
                    throw new FaultException<MinoTia.EVS.CTSMAPI.UnknownLanguage>(new MinoTia.EVS.CTSMAPI.UnknownLanguage
                    {
                        Language = new ST(parameters.Language)
                    });
                }
            }
            // When MatchText is empty, no search is made and the list is empty.
            return new List<CDWithProperties>(result ?? new CDWithProperties[0]);
        }

        /// <summary>
        /// Loads the supported code systems into the cache.
        /// </summary>
        public void InitSupportedCodeSystems()
        {
            // Fetches the supported code systems from the browse service and hands the list to the
            // cache, which ConvertVSEtoCDs and GetCodesWithPropertiesDB later use to resolve code
            // system names.
            IList<CodeSystemDescriptor> supportedCodeSystems = GetSupportedCodeSystems();
            _cache.InitSupportedCodeSystems(supportedCodeSystems);
        }

        /// <summary>
        /// Insert concept into EVS and update the cache
        /// </summary>
        /// <param name="concept"></param>
        public void InsertConcept(CD concept)
        {
            // The EVS insert runs first; if it throws, neither the local cache nor the remote
            // cache service is touched.
            InsertConceptMethod(concept);
            // codeSystemName must not be null, because the Equals call below dereferences it.
            _cache.CacheCD(concept.codeSystemName, concept.code);
            // Orderable items stop after the local cache update; other domains also notify the bed
            // manager cache service.
            if (concept.codeSystemName.Equals(Vocabulary.OrderableItem.ToString(), StringComparison.InvariantCultureIgnoreCase))
                return;
            try
            {
                // The semaphore is held only while the work item is queued and is released in the
                // finally straight after, so it limits concurrent queuing, not the remote call
                // itself.
                evsCacheSemaphore.WaitOne();
                // The remote update runs on a thread-pool thread, so InsertConcept returns before
                // it finishes, and its failures never reach the caller; they are only traced.
                ThreadPool.QueueUserWorkItem(o =>
                   {
                       try
                       {
                           BMSFactory.BedManagerCacheClientWindows.UpdateEVSCache(concept.code, concept.codeSystemName);
                       }
                       catch (CommunicationObjectAbortedException)
                       {
                           try
                           {
                               // An aborted or disposed channel gets one retry, using whatever
                               // client BMSFactory hands out at that moment; a second failure is
                               // traced with the domain and code.
                               BMSFactory.BedManagerCacheClientWindows.UpdateEVSCache(concept.code, concept.codeSystemName);
                           }
                           catch (Exception exInner)
                           {
                               Tracer.TraceMessage("EVS InsertConcept: domain - " + concept.codeSystemName + " code - " + concept.code);
                               Tracer.TraceException(exInner);
                           }
                       }
                       catch (ObjectDisposedException)
                       {
                           try
                           {
                               BMSFactory.BedManagerCacheClientWindows.UpdateEVSCache(concept.code, concept.codeSystemName);
                           }
                           catch (Exception exInner)
                           {
                               Tracer.TraceMessage("EVS InsertConcept: domain - " + concept.codeSystemName + " code - " + concept.code);
                               Tracer.TraceException(exInner);
                           }
                       }
                       catch (Exception ex)
                       {
                           // Any other exception is traced without a retry.
                           Tracer.TraceMessage("EVS InsertConcept: domain - " + concept.codeSystemName + " code - " + concept.code);
                           Tracer.TraceException(ex);
                       }
                   });
            }
            finally
            {
                evsCacheSemaphore.Release();
            }
        }

        /// <summary>
        /// Update concept in EVS and update the cache.
        /// Done by deleting and re-inserting.
        /// </summary>
        /// <param name="concept"></param>
        public void UpdateConcept(CD concept)
        {
            // The update is a delete followed by an insert in EVS; if the insert throws, the
            // delete has already taken effect and the cache steps below are skipped.
            DeleteConceptMethod(concept);
            InsertConceptMethod(concept);
            // Refreshes the local cache entry for the same codeSystemName and code; orderable
            // items stop here, and other domains notify the remote cache as InsertConcept does.
            _cache.CacheCD(concept.codeSystemName, concept.code);
            if (concept.codeSystemName.Equals(Vocabulary.OrderableItem.ToString(), StringComparison.InvariantCultureIgnoreCase))
                return;
            try
            {
                evsCacheSemaphore.WaitOne();
                // Same handling as InsertConcept: one retry on an aborted or disposed channel,
                // tracing on every other failure, with UpdateConcept in the traced message.
                ThreadPool.QueueUserWorkItem(o =>
                {
                    try
                    {
                        BMSFactory.BedManagerCacheClientWindows.UpdateEVSCache(concept.code, concept.codeSystemName);
                    }
                    catch (CommunicationObjectAbortedException)
                    {
                        try
                        {
                            BMSFactory.BedManagerCacheClientWindows.UpdateEVSCache(concept.code, concept.codeSystemName);
                        }
                        catch (Exception exInner)
                        {
                            Tracer.TraceMessage("EVS UpdateConcept: domain - " + concept.codeSystemName + " code - " + concept.code);
                            Tracer.TraceException(exInner);
                        }
                    }
                    catch (ObjectDisposedException)
                    {
                        try
                        {
                            BMSFactory.BedManagerCacheClientWindows.UpdateEVSCache(concept.code, concept.codeSystemName);
                        }
                        catch (Exception exInner)
                        {
                            Tracer.TraceMessage("EVS UpdateConcept: domain - " + concept.codeSystemName + " code - " + concept.code);
                            Tracer.TraceException(exInner);
                        }
                    }
                    catch (Exception ex)
                    {
                        Tracer.TraceMessage("EVS UpdateConcept: domain - " + concept.codeSystemName + " code - " + concept.code);
                        Tracer.TraceException(ex);
                    }
                });
            }
            finally
            {
                evsCacheSemaphore.Release();
            }
        }


        /// <summary>
        /// Delete concept from EVS and remove from cache.
        /// </summary>
        /// <param name="concept"></param>
        public void DeleteConcept(CD concept)
        {
            // Removes the concept from EVS first, then from the local cache; orderable items end
            // there.
            DeleteConceptMethod(concept);
            _cache.RemoveCacheCD(concept.codeSystemName, concept.code);
            if (concept.codeSystemName.Equals(Vocabulary.OrderableItem.ToString(), StringComparison.InvariantCultureIgnoreCase))
                return;

            // Queued without evsCacheSemaphore; the remote removal uses RemoveEVSCache with the
            // same single retry on an aborted or disposed channel and tracing on every other
            // failure.
            ThreadPool.QueueUserWorkItem(o =>
            {
                try
                {
                    BMSFactory.BedManagerCacheClientWindows.RemoveEVSCache(concept.code, concept.codeSystemName);
                }
                catch (CommunicationObjectAbortedException)
                {
                    try
                    {
                       BMSFactory.BedManagerCacheClientWindows.RemoveEVSCache(concept.code, concept.codeSystemName);
                    }
                    catch (Exception exInner)
                    {
                        Tracer.TraceMessage("EVS DeleteConcept: domain - " + concept.codeSystemName + " code - " + concept.code);
                        Tracer.TraceException(exInner);
                    }
                }
                catch (ObjectDisposedException )
                {
                    try
                    {
                       BMSFactory.BedManagerCacheClientWindows.RemoveEVSCache(concept.code, concept.codeSystemName);
                    }
                    catch (Exception exInner)
                    {
                        Tracer.TraceMessage("EVS DeleteConcept: domain - " + concept.codeSystemName + " code - " + concept.code);
                        Tracer.TraceException(exInner);
                    }
                }
                catch (Exception ex)
                {
                    Tracer.TraceMessage("EVS DeleteConcept: domain - " + concept.codeSystemName + " code - " + concept.code);
                    Tracer.TraceException(ex);
                }
           });
        }

        /// <summary>
        /// Checks if the code exists for the codesystem.
        /// </summary>
        /// <param name="code"></param>
        /// <param name="codeSystem"></param>
        /// <returns></returns>
        public bool ConceptCodeExists(string code, string codeSystem)
        {
            // A single validity check against the vocabulary runtime service; note that the
            // ConceptId is built with the code system first and the code second.
            return CtsVocabularyRuntimeClient.isConceptIdValid(new MinoTia.EVS.CTSVAPI.ConceptId(codeSystem, code), false);
        }
        /// <summary>
        /// Clears the cache bucket for all code system and orderable item
        /// </summary>
        public void FlushCache()
        {
            _cache.FlushCache();
        }

        /// <summary>
        /// Fills the cache
        /// </summary>
        public void FillCache()
        {
            _cache.FillCache();
        }

        /// <summary>
        /// Caches the cd.
        /// Used if evs operations are performed directly by the clients.
        /// Try to avoid client side evs calls.
        /// All evs interactions should go via the server, where this cache is maintained.
        /// </summary>
        /// <param name="vocabularyDomain">The vocabulary domain.</param>
        /// <param name="code">The code.</param>
        public void CacheCD(string vocabularyDomain, string code)
        {
            // Only the local cache is changed; unlike InsertConcept, no EVS call and no remote
            // cache notification are made.
            _cache.CacheCD(vocabularyDomain, code);
        }

        /// <summary>
        /// Removes the cache cd.
        /// Used if evs operations are performed directly by the clients.
        /// Try to avoid client side evs calls.
        /// All evs interactions should go via the server, where this cache is maintained.
        /// </summary>
        /// <param name="vocabularyDomain">The vocabulary domain.</param>
        /// <param name="code">The code.</param>
        public void RemoveCacheCD(string vocabularyDomain, string code)
        {
            // Only the local cache entry is removed; EVS and the remote cache service are left as
            // they are.
            _cache.RemoveCacheCD(vocabularyDomain, code);
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Gets all the supported code systems.
        /// </summary>
        /// <returns></returns>
        private IList<CodeSystemDescriptor> GetSupportedCodeSystems()
        {
            // Passes nulls and zeros for the remaining arguments of getSupportedCodeSystems and
            // copies the returned array into a list.
            return new List<CodeSystemDescriptor>(CtsMessageBrowseClient.getSupportedCodeSystems(null, null, 0, 0));
        }

        /// <summary>
        /// Inserts a concept directly into the orderable item or code system
        /// </summary>
        /// <param name="concept">The concept.</param>
        private void InsertConceptMethod(CD concept)
        {
            // Builds a one-element insert request: a concept id from code and codeSystem, plus a
            // single designation from displayName.
            CompleteCodedConceptDescription completeCodedConceptDescription = new CompleteCodedConceptDescription();
            completeCodedConceptDescription.Concept_id = new MinoTia.EVS.CTSVAPI.ConceptId();
            completeCodedConceptDescription.Concept_id.Concept_code = concept.code;
            completeCodedConceptDescription.Concept_id.CodeSystem_id = concept.codeSystem;
            completeCodedConceptDescription.DesignatedBy = new ListOfConceptDesignation();

            // Add the designator.
            ConceptDesignation conceptDesignation = new ConceptDesignation();
            conceptDesignation.Designation = concept.displayName;
            conceptDesignation.PreferredForLanguage = true;
            // The designation is always recorded as the preferred English one, whatever language
            // the caller works in.
            conceptDesignation.Language_code = "en";
            completeCodedConceptDescription.DesignatedBy.Add(conceptDesignation);

            // Only CDWithProperties instances carry properties. Each MAPI property is copied field
            // by field into a VAPI property; null source fields stay null, and the others are read
            // through their BIN text.
            if (concept is CDWithProperties)
            {
                CDWithProperties temp = (CDWithProperties)concept;

                // Add the properties
                completeCodedConceptDescription.HasProperties = new ListOfConceptProperty();
                foreach (MinoTia.EVS.CTSMAPI.ConceptProperty property in temp.Properties)
                {
                    MinoTia.EVS.CTSVAPI.ConceptProperty conceptProperty = new MinoTia.EVS.CTSVAPI.ConceptProperty();
                    // The property is added to the list before its fields are set, which works
                    // because the list holds a reference to the same object.
                    completeCodedConceptDescription.HasProperties.Add(conceptProperty);
                    conceptProperty.Language_code = property.Language == null ? null : ((BIN)property.Language).text;
                    conceptProperty.MimeType_code = property.MimeType == null ? null : ((BIN)property.MimeType).text;
                    conceptProperty.Property_code = property.PropertyName == null ? null : ((BIN)property.PropertyName).text;
                    conceptProperty.PropertyValue = property.PropertyValue == null ? null : ((BIN)property.PropertyValue).text;
                }
            }
            // The flag array has one entry, matching the single description being inserted.
            CtsEditVocabularyClient.InsertConceptWithExpand(new CompleteCodedConceptDescription[] { completeCodedConceptDescription }, new[] { true });
        }

        /// <summary>
        /// Deletes a concept directly from the orderable item or code system
        /// </summary>
        /// <param name="concept">The concept.</param>
        private void DeleteConceptMethod(CD concept)
        {
            // Deletion uses only code and codeSystem; displayName and any properties of the
            // concept are not sent.
            MinoTia.EVS.CTSVAPI.ConceptId conceptId = new MinoTia.EVS.CTSVAPI.ConceptId();
            conceptId.Concept_code = concept.code;
            conceptId.CodeSystem_id = concept.codeSystem;
            CtsEditVocabularyClient.DeleteConceptWithExpand(new MinoTia.EVS.CTSVAPI.ConceptId[] { conceptId });
        }

        /// <summary>
        /// Gets the first page of codes, with the page size given by the pageCount parameter.
        /// The next page context can be passed on to get the following pages.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <param name="pageCount">The page count.</param>
        /// <param name="nextPageContext">Next page context.</param>
        /// <returns></returns>
        private List<CD> GetAllCodesPaged(CodeFilterParameters parameters, int pageCount, out byte[] nextPageContext)
        {
            // A non-positive MaxSelectedCodes returns an empty list and a null context, which
            // stops the caller's paging loop; a positive value only enables paging and does not
            // cap how many codes are fetched.
            if (parameters.MaxSelectedCodes <= 0)
            {
                nextPageContext = null;
                return new List<CD>(0);
            }
            try
            {
                // The first page is requested by domain name and language, starting at 0 with
                // pageCount entries; the page carries both the expansion and the context for the
                // next request.
                ValueSetExpansionPage vsPage =
                    this.CtsMessageRuntimeClient.lookupValueSetExansion_WP(new ST(parameters.VocabularyDomain), null,
                                                                     new ST(parameters.Language), 0, pageCount);
                ListOfValueSetExpansion vsExpansion = vsPage.ValueSetExpansion;
                nextPageContext = vsPage.PageContext;
                return ConvertVSEtoCDs(vsExpansion);
            }
            catch (Exception exc) { throw exc; }
        }

        /// <summary>
        /// Gets the next page of codes for the given page context, with the page size given by the pageCount parameter.
        /// </summary>
        /// <param name="pageCount">The page count.</param>
        /// <param name="nextPageContext">Next page context.</param>
        /// <returns></returns>
        private List<CD> GetAllCodesPaged(int pageCount, ref byte[] nextPageContext)
        {
            // A null context yields null rather than an empty list; GetCodesDB checks for null
            // before appending.
            if (nextPageContext == null)
            {
                return null;
            }
            // A non-positive page size returns an empty list without calling the service and
            // leaves nextPageContext unchanged.
            if (pageCount <= 0)
            {
                return new List<CD>(0);
            }
            
            try
            {
                // Continues the expansion from the previous context; the new context replaces the
                // old one through the ref parameter.
                ValueSetExpansionPage vsPage = this.CtsMessageRuntimeClient.expandValueSetExpansionContext_WP(nextPageContext, pageCount);
                ListOfValueSetExpansion vsExpansion = vsPage.ValueSetExpansion;
                nextPageContext = vsPage.PageContext;
                return ConvertVSEtoCDs(vsExpansion);
            }
            catch (Exception exc) { throw exc; }
        }

        /// <summary>
        /// Converts the ListOofValueSetExpansion to CD.
        /// Filters all the root nodes whcih have no concept to be considered in CD form.
        /// </summary>
        /// <param name="vsExpansion">The vs expansion.</param>
        /// <returns></returns>
        private List<CD> ConvertVSEtoCDs(ListOfValueSetExpansion vsExpansion)
        {
            List<CD> results = new List<CD>();
            CD cd = null;
            // Each expansion entry gets a new object, but only entries whose node type text is not
            // "A" are added, so the result can be shorter than the page that was fetched.
            foreach (ValueSetExpansion vse in vsExpansion)
            {
                cd = new CD();
                if (((BIN)vse.NodeType_code).text != "A")
                {
                    cd.code = ((BIN)vse.Concept_id.Concept_code).text;
                    cd.codeSystem = vse.Concept_id.CodeSystem_id.V;
                    // Relies on the cache knowing every code system that appears in the expansion,
                    // as loaded by InitSupportedCodeSystems.
                    cd.codeSystemName = ((BIN)_cache.GetSupportedCodeSystem(cd.codeSystem).CodeSystem_name).text;
                    cd.displayName = ((BIN)vse.DisplayName).text;
                    results.Add(cd);
                }
            }
            return results;
        }
        #endregion
    }
}
