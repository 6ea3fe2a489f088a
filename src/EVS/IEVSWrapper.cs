using System.Collections.Generic;
using BMS.Facade.Data.Util;
using MinoTia.EVS.CTSMAPI;
using MinoTia.HL7.ITS;

namespace BMS.ServicesWrapper.EVS
{
    /// <summary>
    /// The vocabulary service wrapper: codes, searches and concept writes, with the vocabulary cache.
    /// </summary>
    public interface IEVSWrapper
    {
        /// <summary>
        /// Searches the concepts of the VocabularyDomain by MatchText, from the cache when it holds them.
        /// </summary>
        List<CD> SearchConceptsWithPaging(CodeFilterParameters parameters);

        /// <summary>
        /// Gets the concepts of the VocabularyDomain, from the cache when it holds them.
        /// </summary>
        IList<CD> GetCodes(CodeFilterParameters parameters);

        /// <summary>
        /// Gets the concepts of the VocabularyDomain with the Properties, from the cache when it holds them.
        /// </summary>
        IList<CDWithProperties> GetCodesWithProperties(CodeFilterParametersWithProperty parameters);

        /// <summary>
        /// Gets the concepts of the VocabularyDomain page by page from the service.
        /// </summary>
        List<CD> GetCodesDB(CodeFilterParameters parameters);

        /// <summary>
        /// Gets the concepts of the VocabularyDomain with the Properties from the service.
        /// </summary>
        List<CDWithProperties> GetCodesWithPropertiesDB(CodeFilterParametersWithProperty parameters);

        /// <summary>
        /// Searches the concepts of the VocabularyDomain by MatchText page by page in the service.
        /// </summary>
        List<CD> SearchConceptsWithPagingDB(CodeFilterParameters parameters);

        /// <summary>
        /// Searches the concepts of the VocabularyDomain by MatchText in the service.
        /// </summary>
        List<CD> SearchConceptsDB(CodeFilterParameters parameters, CTSConstant limit = null);

        /// <summary>
        /// Searches the concepts of the VocabularyDomain by MatchText in the service, with the Properties.
        /// </summary>
        List<CDWithProperties> SearchConceptsWithPropertiesDB(CodeFilterParametersWithProperty parameters, CTSConstant limit = null);

        /// <summary>
        /// Loads the supported code systems into the cache.
        /// </summary>
        void InitSupportedCodeSystems();

        /// <summary>
        /// Inserts the concept into the vocabulary and updates the caches.
        /// </summary>
        void InsertConcept(CD concept);

        /// <summary>
        /// Replaces the concept in the vocabulary and updates the caches.
        /// </summary>
        void UpdateConcept(CD concept);

        /// <summary>
        /// Deletes the concept from the vocabulary and the caches.
        /// </summary>
        void DeleteConcept(CD concept);

        /// <summary>
        /// Whether the code system holds the code.
        /// </summary>
        bool ConceptCodeExists(string code, string codeSystem);

        /// <summary>
        /// Clears the vocabulary cache.
        /// </summary>
        void FlushCache();

        /// <summary>
        /// Fills the vocabulary cache.
        /// </summary>
        void FillCache();

        /// <summary>
        /// Caches one code of the vocabulary domain anew.
        /// </summary>
        void CacheCD(string vocabularyDomain, string code);

        /// <summary>
        /// Removes one code of the vocabulary domain from the cache.
        /// </summary>
        void RemoveCacheCD(string vocabularyDomain, string code);
    }
}
