using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using BMS.Facade.Data.Util;
using BMS.Utils;
using MinoTia.EVS.CTSMAPI;
using MinoTia.HL7.ITS;

namespace BMS.ServicesWrapper.EVS
{
    /// <summary>
    /// This class manages caching of the vocabulary to decrease communication with the WCF proxies:
    /// the supported code systems, the codes of each domain and the orderable items by match text.
    /// </summary>
    internal class EVSCache
    {
        /// <summary>
        /// The language the cache loads the codes in.
        /// </summary>
        private const string CacheLanguage = "en";

        /// <summary>
        /// Set once by the constructor. The state below is static, so all instances share one cache
        /// and differ only in the wrapper they fetch through.
        /// </summary>
        private IEVSWrapper _EVSWrapper = null;

        /// <summary>
        /// Guards all the state below. It is never held while the wrapper is called, since the
        /// wrapper reads the supported code systems back from this cache.
        /// </summary>
        private static readonly ReaderWriterLockSlim cacheLock = new ReaderWriterLockSlim();

        /// <summary>
        /// Supported code systems by code system id.
        /// </summary>
        private static Dictionary<string, CodeSystemDescriptor> _codeSystems = new Dictionary<string, CodeSystemDescriptor>(StringComparer.InvariantCultureIgnoreCase);

        /// <summary>
        /// Codes with all their properties by vocabulary domain. A domain is absent until FillCache loads it.
        /// </summary>
        private static Dictionary<string, List<CDWithProperties>> _codes = new Dictionary<string, List<CDWithProperties>>(StringComparer.InvariantCultureIgnoreCase);

        /// <summary>
        /// Orderable items by the match text they were searched with.
        /// </summary>
        private static Dictionary<string, List<CD>> _orderableItems = new Dictionary<string, List<CD>>(StringComparer.InvariantCultureIgnoreCase);

        internal EVSCache(IEVSWrapper EVSWrapper)
        {
            _EVSWrapper = EVSWrapper;
        }

        /// <summary>
        /// The orderable items searched with the match text, else those of the loaded domain that
        /// match it; null when neither is held.
        /// </summary>
        internal List<CD> GetOrderableItemCache(string matchText)
        {
            cacheLock.EnterReadLock();
            try
            {
                List<CD> items;
                if (matchText != null && _orderableItems.TryGetValue(matchText, out items))
                    return new List<CD>(items);
            }
            finally
            {
                cacheLock.ExitReadLock();
            }
            return GetCodesCache(OrderableItemParameters(matchText));
        }

        /// <summary>
        /// Searches the orderable items with the match text in the service and caches them.
        /// </summary>
        internal List<CD> FillOrderableItemCache(string matchText)
        {
            List<CD> items = _EVSWrapper.SearchConceptsWithPagingDB(OrderableItemParameters(matchText));
            // No match text gives null from the service search, and nothing is cached.
            if (items == null)
                return null;

            cacheLock.EnterWriteLock();
            try
            {
                _orderableItems[matchText] = items;
            }
            finally
            {
                cacheLock.ExitWriteLock();
            }
            return new List<CD>(items);
        }

        /// <summary>
        /// The codes of the domain that match the match text; null when the domain is not held.
        /// </summary>
        internal List<CD> GetCodesCache(CodeFilterParameters parameters)
        {
            cacheLock.EnterReadLock();
            try
            {
                List<CDWithProperties> codes;
                if (parameters.VocabularyDomain == null || !_codes.TryGetValue(parameters.VocabularyDomain, out codes))
                    return null;
                return codes.Where(cd => Matches(cd, parameters))
                    .Select(cd => new CD { code = cd.code, codeSystem = cd.codeSystem, codeSystemName = cd.codeSystemName, displayName = cd.displayName })
                    .ToList();
            }
            finally
            {
                cacheLock.ExitReadLock();
            }
        }

        /// <summary>
        /// The codes of the domain that match the match text, with the requested properties (none
        /// requested: all); null when the domain is not held.
        /// </summary>
        internal List<CDWithProperties> GetCodesWithPropertiesCache(CodeFilterParametersWithProperty parameters)
        {
            cacheLock.EnterReadLock();
            try
            {
                List<CDWithProperties> codes;
                if (parameters.VocabularyDomain == null || !_codes.TryGetValue(parameters.VocabularyDomain, out codes))
                    return null;
                bool allProperties = parameters.Properties == null || parameters.Properties.Count == 0;
                return codes.Where(cd => Matches(cd, parameters))
                    .Select(cd => new CDWithProperties
                    {
                        code = cd.code,
                        codeSystem = cd.codeSystem,
                        codeSystemName = cd.codeSystemName,
                        displayName = cd.displayName,
                        Properties = allProperties || cd.Properties == null ? cd.Properties : cd.Properties.Where(p => p.PropertyName != null && parameters.Properties.Contains(p.PropertyName.text)).ToArray()
                    })
                    .ToList();
            }
            finally
            {
                cacheLock.ExitReadLock();
            }
        }

        /// <summary>
        /// Replaces the supported code systems.
        /// </summary>
        internal void InitSupportedCodeSystems(IList<CodeSystemDescriptor> supportedCodeSystems)
        {
            cacheLock.EnterWriteLock();
            try
            {
                _codeSystems.Clear();
                foreach (CodeSystemDescriptor codeSystem in supportedCodeSystems)
                    _codeSystems[codeSystem.CodeSystem_id.V] = codeSystem;
            }
            finally
            {
                cacheLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// The supported code system of the id. A miss loads the supported code systems through the
        /// wrapper first; null when the service does not know the id either.
        /// </summary>
        internal CodeSystemDescriptor GetSupportedCodeSystem(string codeSystemId)
        {
            CodeSystemDescriptor codeSystem = FindCodeSystem(codeSystemId);
            if (codeSystem == null)
            {
                _EVSWrapper.InitSupportedCodeSystems();
                codeSystem = FindCodeSystem(codeSystemId);
            }
            return codeSystem;
        }

        /// <summary>
        /// Fetches one code of the domain anew into the cache, when the domain is held.
        /// </summary>
        internal void CacheCD(string vocabularyDomain, string code)
        {
            List<CDWithProperties> fetched = null;
            if (HoldsDomain(vocabularyDomain))
            {
                fetched = _EVSWrapper.SearchConceptsWithPropertiesDB(new CodeFilterParametersWithProperty
                {
                    VocabularyDomain = vocabularyDomain,
                    MatchText = code,
                    MatchAlgorithm = MatchAlgorithm.IdenticalIgnoreCase,
                    MatchProperty = EVSProperties.Concept,
                    Language = CacheLanguage
                });
            }

            cacheLock.EnterWriteLock();
            try
            {
                RemoveCode(vocabularyDomain, code);
                List<CDWithProperties> codes;
                if (fetched != null && _codes.TryGetValue(vocabularyDomain, out codes))
                    codes.AddRange(fetched);
            }
            finally
            {
                cacheLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Removes one code of the domain from the cache.
        /// </summary>
        internal void RemoveCacheCD(string vocabularyDomain, string code)
        {
            cacheLock.EnterWriteLock();
            try
            {
                RemoveCode(vocabularyDomain, code);
            }
            finally
            {
                cacheLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Loads the supported code systems and the codes of every domain. As in the EIS cache,
        /// an error is only logged, leaving whatever was loaded so far in place.
        /// </summary>
        internal void FillCache()
        {
            FlushCache();

            BmsLogger _logger = new BmsLogger("FillCache EVS: ");
            try
            {
                _logger.LogInformation("Started fillCache");
                _EVSWrapper.InitSupportedCodeSystems();
                foreach (VocabularyCodes domain in Enum.GetValues(typeof(VocabularyCodes)))
                {
                    // The codes are fetched before the write lock is taken, since the wrapper reads
                    // the supported code systems under the read lock.
                    List<CDWithProperties> codes = _EVSWrapper.GetCodesWithPropertiesDB(new CodeFilterParametersWithProperty
                    {
                        VocabularyDomain = domain.ToString(),
                        Language = CacheLanguage,
                        MaxSelectedCodes = Int32.MaxValue
                    });
                    cacheLock.EnterWriteLock();
                    try
                    {
                        _codes[domain.ToString()] = codes;
                    }
                    finally
                    {
                        cacheLock.ExitWriteLock();
                    }
                    _logger.LogInformation("Loaded " + domain + " in cache");
                }
                _logger.LogInformation("Finished fillCache");
            }
            catch (Exception ex)
            {
                _logger.LogError(ex.ToString());
            }
        }

        /// <summary>
        /// Empties the code systems, the domains and the orderable items.
        /// </summary>
        internal void FlushCache()
        {
            cacheLock.EnterWriteLock();
            try
            {
                _codeSystems.Clear();
                _codes.Clear();
                _orderableItems.Clear();
            }
            finally
            {
                cacheLock.ExitWriteLock();
            }
        }

        private static CodeFilterParameters OrderableItemParameters(string matchText)
        {
            return new CodeFilterParameters
            {
                VocabularyDomain = Vocabulary.OrderableItem.ToString(),
                MatchText = matchText,
                MatchAlgorithm = MatchAlgorithm.StartsWithIgnoreCase,
                MatchProperty = EVSProperties.Concept,
                Language = CacheLanguage
            };
        }

        private static CodeSystemDescriptor FindCodeSystem(string codeSystemId)
        {
            if (codeSystemId == null)
                return null;

            cacheLock.EnterReadLock();
            try
            {
                CodeSystemDescriptor codeSystem;
                return _codeSystems.TryGetValue(codeSystemId, out codeSystem) ? codeSystem : null;
            }
            finally
            {
                cacheLock.ExitReadLock();
            }
        }

        private static bool HoldsDomain(string vocabularyDomain)
        {
            if (vocabularyDomain == null)
                return false;

            cacheLock.EnterReadLock();
            try
            {
                return _codes.ContainsKey(vocabularyDomain);
            }
            finally
            {
                cacheLock.ExitReadLock();
            }
        }

        /// <summary>
        /// Drops the code from its domain and, for orderable items, the match texts the code starts
        /// with, so those are searched anew. Called under the write lock.
        /// </summary>
        private static void RemoveCode(string vocabularyDomain, string code)
        {
            if (vocabularyDomain == null || code == null)
                return;

            List<CDWithProperties> codes;
            if (_codes.TryGetValue(vocabularyDomain, out codes))
                codes.RemoveAll(cd => code.Equals(cd.code, StringComparison.InvariantCultureIgnoreCase));

            if (vocabularyDomain.Equals(Vocabulary.OrderableItem.ToString(), StringComparison.InvariantCultureIgnoreCase))
            {
                foreach (string matchText in _orderableItems.Keys.Where(k => code.StartsWith(k, StringComparison.InvariantCultureIgnoreCase)).ToList())
                    _orderableItems.Remove(matchText);
            }
        }

        /// <summary>
        /// Whether the code (or the display name, when matching designations) matches the match
        /// text by the match algorithm; no match text matches every code.
        /// </summary>
        private static bool Matches(CD cd, CodeFilterParameters parameters)
        {
            if (String.IsNullOrEmpty(parameters.MatchText))
                return true;

            string value = parameters.MatchProperty == EVSProperties.Designation ? cd.displayName : cd.code;
            if (value == null)
                return false;

            switch (parameters.MatchAlgorithm)
            {
                case MatchAlgorithm.IdenticalIgnoreCase:
                    return value.Equals(parameters.MatchText, StringComparison.InvariantCultureIgnoreCase);
                case MatchAlgorithm.StartsWithIgnoreCase:
                    return value.StartsWith(parameters.MatchText, StringComparison.InvariantCultureIgnoreCase);
                default:
                    return value.IndexOf(parameters.MatchText, StringComparison.InvariantCultureIgnoreCase) >= 0;
            }
        }
    }
}
