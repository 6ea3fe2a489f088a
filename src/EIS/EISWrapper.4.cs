/*
 * Looks up, creates and updates patient and medical-person records in an external entity store.
 * Lookups build a TraitList of match criteria, send it to QueryClient, keep only entities that
 * carry the expected role trait (PAT holding an R_Patient, or PROV holding an
 * R_HealthCareProvider) and turn them into facade objects through Translator. Writes go the other
 * way: Translator fills an Entity from the facade object, EntityClient stores it, and the
 * resulting identifier is copied back onto the caller's object. The ID, SSN and medical-person
 * lookups hold the shared eisSemaphore around each QueryClient call and release it in a finally
 * block. Every public method wraps its work in IWTrace entry and exit calls that share one start
 * time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MinoTia.HL7.ITS;
using BMS.Utils;
using MinoTia.HL7.ITS.Extension.EIS;
using MinoTia.HL7.RIM.Extension.COCT_MT050001_QUALIFIED;
using BMS.Facade.Data;
using System.Reflection;
using MinoTia.Tracing;
using System.Diagnostics.Contracts;
using BMS.ServicesWrapper.Proxy.EIS;
using BMS.ServicesWrapper.Security;

namespace BMS.ServicesWrapper.EIS
{
    partial class EISWrapper : IEISWrapper
    {
        #region Patient

        /// <summary>
        /// Returns null, not an empty list, when ids is null or empty. Otherwise it groups the
        /// identifiers by root, fetches each group in batches and translates every entity returned.
        /// When vistaCode is given, it keeps only patients whose IENList has an entry with that
        /// root.
        /// </summary>
        public IList<Patient> GetPatientsByIds(IList<II> ids, string vistaCode)
        {
            // The exit trace in the finally block receives this same timestamp, so the entry and
            // exit records can be paired to measure the call.
            var startTime = DateTime.UtcNow;
            if (IWTrace.IsEntryEnabled)
                IWTrace.Entry(MethodInfo.GetCurrentMethod(), startTime);

            try
            {
                if (ids != null && ids.Count > 0)
                {
                    var resultEntities = new List<Entity>(ids.Count());
                    // FindEntitiesById takes a single domain, so each distinct root is queried on
                    // its own. For example, ids with roots A, A, B give two domain passes, one
                    // holding two extensions and one holding one.
                    foreach (var domain in ids.Select(ii => ii.root).Distinct())
                    {
                        var patientIds = ids.Where(ii => ii.root.Equals(domain)).Select(ii => ii.extension).ToList();
                        // The batch count rounds up. For example, with a limit of 50 and 120 ids
                        // the loop runs ceiling(2.4) = 3 times, covering indexes 0–49, 50–99 and
                        // 100–119.
                        for (int x = 0; x < Math.Ceiling((double)patientIds.Count / EISConstants.GET_ENTITY_FILTR_MAX_ENTITIES); x++)
                        {
                            var min = (EISConstants.GET_ENTITY_FILTR_MAX_ENTITIES * x);
                            var max = (EISConstants.GET_ENTITY_FILTR_MAX_ENTITIES * (x + 1));
                            // Selects the half-open index range from min up to, but not including,
                            // max. The last batch can therefore be shorter than the limit.
                            var curPatientIds = patientIds.Where((id, index) => { return min <= index && index < max; }).ToList();

                            try
                            {
                                // The slot is taken right before the remote call, and the finally
                                // block releases it even if the call throws. Each batch takes and
                                // frees the semaphore separately.
                                eisSemaphore.WaitOne();
                                resultEntities.AddRange(QueryClient.FindEntitiesById(curPatientIds, EISConstants.EIS_PERSON_TYPE, domain, EISExtensions.PATIENT_OUTPUT_TRAITS));
                            }
                            finally
                            {
                                eisSemaphore.Release();
                            }
                        }
                    }

                    // Translation runs only after every domain and batch has been fetched. Results
                    // come out in domain order, then batch order, not in the order of the input
                    // ids.
                    var result = resultEntities.Select(e => Translator.TranslatePatient(e)).ToList();
                    if (!string.IsNullOrEmpty(vistaCode))
                    {
                        // Patients without an IENList are dropped first, so the RemoveAll lambda
                        // below never dereferences a null list.
                        result = result.Where(a => a.IENList != null).ToList();
                        // Removes each patient that has no IENList entry whose root equals
                        // vistaCode, ignoring case.
                        result.RemoveAll(r => r.IENList.Where(a => a.root.Equals(vistaCode, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault() == null);
                    }
                    return result;
                }
                else return null;
            }
            finally
            {
                if (IWTrace.IsExitEnabled)
                    IWTrace.Exit(MethodInfo.GetCurrentMethod(), DateTime.UtcNow, startTime);
            }
        }

        /// <summary>
        /// Returns null when ssn is null, when its extension is empty, or when no returned entity
        /// carries an R_Patient under its PAT trait. If several entities qualify, only the first is
        /// translated.
        /// </summary>
        public Patient GetPatientBySsn(II ssn, string vistaCode)
        {
            var startTime = DateTime.UtcNow;
            if (IWTrace.IsEntryEnabled)
                IWTrace.Entry(MethodInfo.GetCurrentMethod(), startTime);

            try
            {
                if (ssn == null || string.IsNullOrEmpty(ssn.extension)) return null;

                // The SSN is matched as a UID trait using the Levenshtein algorithm. The optional
                // IEN_LIST trait below uses Wildcard matching to narrow results to vistaCode.
                var traits = new TraitList();
                traits.Add(new TraitPair()
                {
                    Identifier = "UID", //ssn
                    Value = ssn,
                    MatchingAlgorithm = new MatchingAlgorithmString { value = MatchingAlgorithmsString.Levenshtein }
                });
                if (!string.IsNullOrEmpty(vistaCode))
                {
                    traits.Add(new TraitPair()
                    {
                        Identifier = "IEN_LIST",
                        Value = new ST(vistaCode),
                        MatchingAlgorithm = new MatchingAlgorithmString { value = MatchingAlgorithmsString.Wildcard }
                    });
                }

                var entities = new List<Entity>();
                try
                {
                    eisSemaphore.WaitOne();
                    entities = QueryClient.FindEntitiesByTrait(traits, EISExtensions.PATIENT_OUTPUT_TRAITS, EISConstants.EIS_DOMAIN_ID_LIST, EISConstants.EIS_PERSON_TYPE_LIST);
                }
                finally
                {
                    eisSemaphore.Release();
                }
                // An empty result and a result with no qualifying entity both end in null, so
                // callers cannot tell the two apart.
                if (entities.Count() == 0) return null;
                IdentifierValuePair trait;
                foreach (var entity in entities)
                {
                    // Entities that lack a PAT trait, or whose PAT value is not an R_Patient, are
                    // skipped. The loop returns on the first one that passes.
                    trait = entity.TraitList.Where(a => a.TraitIdentifier == "PAT").FirstOrDefault();
                    if (trait != null && trait.TraitValue != null && trait.TraitValue is R_Patient)
                    {
                        return Translator.TranslatePatient(entity);
                    }
                }
                return null;
            }
            finally
            {
                if (IWTrace.IsExitEnabled)
                    IWTrace.Exit(MethodInfo.GetCurrentMethod(), DateTime.UtcNow, startTime);
            }
        }

        /// <summary>
        /// States the precondition that lastName has non-whitespace text. Whether this is checked
        /// at run time depends on how Code Contracts is configured for the build.
        /// </summary>
        public IList<Patient> GetPatientsByLastName(string lastName, string vistaCode)
        {
            Contract.Requires(!string.IsNullOrWhiteSpace(lastName));

            var startTime = DateTime.UtcNow;
            if (IWTrace.IsEntryEnabled)
                IWTrace.Entry(MethodInfo.GetCurrentMethod(), startTime);

            try
            {
                var traits = new TraitList();
                // Prefix matching on the family name means a short value such as "Sm" can match
                // "Smith" and "Smythe" alike.
                traits.Add(new TraitPair()
                {
                    Identifier = "NAME_FAMILY", //lastName
                    Value = new ST(lastName),
                    MatchingAlgorithm = new MatchingAlgorithmString { value = MatchingAlgorithmsString.Prefix }
                });
                if (!string.IsNullOrEmpty(vistaCode))
                {
                    traits.Add(new TraitPair()
                    {
                        Identifier = "IEN_LIST",
                        Value = new ST(vistaCode),
                        MatchingAlgorithm = new MatchingAlgorithmString { value = MatchingAlgorithmsString.Wildcard }
                    });
                }

                var entities = QueryClient.FindEntitiesByTrait(traits, EISExtensions.PATIENT_OUTPUT_TRAITS, EISConstants.EIS_DOMAIN_ID_LIST, EISConstants.EIS_PERSON_TYPE_LIST);
                // Returns null when the query finds nothing, but an empty list when entities are
                // found and none has an R_Patient PAT trait.
                if (entities.Count() == 0) return null;
                var result = new List<Patient>();
                IdentifierValuePair trait;
                foreach (var entity in entities)
                {
                    trait = entity.TraitList.Where(a => a.TraitIdentifier == "PAT").FirstOrDefault();
                    if (trait != null && trait.TraitValue != null && trait.TraitValue is R_Patient)
                    {
                        result.Add(Translator.TranslatePatient(entity));
                    }
                }
                return result;
            }
            finally
            {
                if (IWTrace.IsExitEnabled)
                    IWTrace.Exit(MethodInfo.GetCurrentMethod(), DateTime.UtcNow, startTime);
            }
        }

        /// <summary>
        /// The filter packs two criteria together: its first character is the last-name initial and
        /// the rest is the trailing part of the SSN. For example, "S1234" asks for family names
        /// starting with "S" and SSNs ending in "1234".
        /// </summary>
        public IList<Patient> GetPatientsByLastNameInitialAndLastFourSSN(string filter, string vistaCode)
        {
            Contract.Requires(!string.IsNullOrWhiteSpace(filter));

            var startTime = DateTime.UtcNow;
            if (IWTrace.IsEntryEnabled)
                IWTrace.Entry(MethodInfo.GetCurrentMethod(), startTime);

            try
            {
                var traits = new TraitList();
                // Substring(0, 1) needs at least one character, which the non-whitespace
                // precondition above states.
                traits.Add(new TraitPair()
                {
                    Identifier = "NAME_FAMILY", //lastName
                    Value = new ST(filter.Substring(0, 1)),
                    MatchingAlgorithm = new MatchingAlgorithmString { value = MatchingAlgorithmsString.Prefix }
                });
                // A filter of exactly one character leaves an empty extension here. The Postfix
                // trait below then carries an empty suffix.
                var ssn = new II("SSN", filter.Substring(1));
                // Postfix matching compares the end of the stored SSN with the digits taken from
                // the filter.
                traits.Add(new TraitPair()
                {
                    Identifier = "UID", //ssn
                    Value = ssn,
                    MatchingAlgorithm = new MatchingAlgorithmString { value = MatchingAlgorithmsString.Postfix }
                });
                if (!string.IsNullOrEmpty(vistaCode))
                {
                    traits.Add(new TraitPair()
                    {
                        Identifier = "IEN_LIST",
                        Value = new ST(vistaCode),
                        MatchingAlgorithm = new MatchingAlgorithmString { value = MatchingAlgorithmsString.Wildcard }
                    });
                }

                var entities = QueryClient.FindEntitiesByTrait(traits, EISExtensions.PATIENT_OUTPUT_TRAITS, EISConstants.EIS_DOMAIN_ID_LIST, EISConstants.EIS_PERSON_TYPE_LIST);
                // As in the last-name search, no matches gives null, while matches without an
                // R_Patient PAT trait give an empty list.
                if (entities.Count() == 0) return null;
                IList<Patient> result = new List<Patient>();
                IdentifierValuePair trait;
                foreach (var entity in entities)
                {
                    trait = entity.TraitList.Where(a => a.TraitIdentifier == "PAT").FirstOrDefault();
                    if (trait != null && trait.TraitValue != null && trait.TraitValue is R_Patient)
                    {
                        result.Add(Translator.TranslatePatient(entity));
                    }
                }
                return result;
            }
            finally
            {
                if (IWTrace.IsExitEnabled)
                    IWTrace.Exit(MethodInfo.GetCurrentMethod(), DateTime.UtcNow, startTime);
            }
        }


        /// <summary>
        /// Builds a new Person entity in the caller's current security domain and lets Translator
        /// copy the patient data into it. It then stores the entity and writes the identifier it
        /// gets back onto patient.Id.
        /// </summary>
        public void CreatePatient(Patient patient)
        {
            var startTime = DateTime.UtcNow;
            if (IWTrace.IsEntryEnabled)
                IWTrace.Entry(MethodInfo.GetCurrentMethod(), startTime);
            try
            {
                var entity = new Entity
                {
                    DomainIdentifier = this.SecurityWrapper.GetCurrentDomain(),
                    EntityTypeIdentifier = "HL7-RIM-V3-Person"
                };
                Translator.TranslateToEntity(patient, entity);

                // The returned identifier must be assigned before ExtractIdentifier runs below,
                // because that call reads it from the entity.
                entity.Identifier = this.EntityClient.CreateEntity(entity);

                patient.Id = Translator.ExtractIdentifier(entity);
            }
            finally
            {
                if (IWTrace.IsExitEnabled)
                    IWTrace.Exit(MethodInfo.GetCurrentMethod(), DateTime.UtcNow, startTime);
            }
        }

        /// <summary>
        /// Sends the patient's translated traits as an update to the stored Person entity. If the
        /// patient has no Id, one is resolved first through GetEntityById.
        /// </summary>
        public void UpdatePatient(Patient patient)
        {
            var startTime = DateTime.UtcNow;
            if (IWTrace.IsEntryEnabled)
                IWTrace.Entry(MethodInfo.GetCurrentMethod(), startTime);

            try
            {
                if (patient.Id == null)
                {
                    var entity = GetEntityById(patient);
                    // Re-checks patient.Id after the lookup and only takes the identifier from the
                    // returned entity if it is still null.
                    if (patient.Id == null)
                        patient.Id = Translator.ExtractIdentifier(entity);
                }
                // The update targets the stored entity by using the Id root as the domain and the
                // Id extension as the entity identifier. patient.Id must be non-null by this
                // point.
                var update = new Entity
                {
                    DomainIdentifier = patient.Id.root,
                    EntityTypeIdentifier = "HL7-RIM-V3-Person",
                    Identifier = patient.Id.extension
                };
                Translator.TranslateToEntity(patient, update);

                // Only trait values are sent. No new entity is created here.
                this.EntityClient.UpdateTraitValues(update);
            }
            finally
            {
                if (IWTrace.IsExitEnabled)
                    IWTrace.Exit(MethodInfo.GetCurrentMethod(), DateTime.UtcNow, startTime);
            }
        }

        /// <summary>
        /// Adds only tracing around DeletePerson, so patients are removed through the same path as
        /// any other person.
        /// </summary>
        public void DeletePatient(II id)
        {
            var startTime = DateTime.UtcNow;
            if (IWTrace.IsEntryEnabled)
                IWTrace.Entry(MethodInfo.GetCurrentMethod(), startTime);

            try
            {
                DeletePerson(id);
            }
            finally
            {
                if (IWTrace.IsExitEnabled)
                    IWTrace.Exit(MethodInfo.GetCurrentMethod(), DateTime.UtcNow, startTime);
            }
        }

        #endregion

        #region Medical Person

        /// <summary>
        /// Finds a provider by two UID traits, a SITE-rooted site number and an IEN-rooted record
        /// number, both matched with Levenshtein. It returns the first entity whose PROV trait
        /// holds an R_HealthCareProvider, or null if none does.
        /// </summary>
        public BMS.Facade.Data.Person GetMedicalPerson(string ien, II vistaSiteId)
        {
            var startTime = DateTime.UtcNow;
            if (IWTrace.IsEntryEnabled)
                IWTrace.Entry(MethodInfo.GetCurrentMethod(), startTime);

            try
            {
                var traits = new TraitList();
                // vistaSiteId must be non-null. Only its extension is used, re-rooted under
                // "SITE".
                traits.Add(new TraitPair()
                {
                    Identifier = "UID", //siteId
                    Value = new II { root = "SITE", extension = vistaSiteId.extension },
                    MatchingAlgorithm = new MatchingAlgorithmString { value = MatchingAlgorithmsString.Levenshtein }
                });
                traits.Add(new TraitPair()
                {
                    Identifier = "UID", //IEN
                    Value = new II { root = "IEN", extension = ien },
                    MatchingAlgorithm = new MatchingAlgorithmString { value = MatchingAlgorithmsString.Levenshtein }
                });

                var entities = new List<Entity>();
                try
                {
                    eisSemaphore.WaitOne();
                    entities = QueryClient.FindEntitiesByTrait(traits, EISExtensions.MEDICAL_OUTPUT_TRAITS, EISConstants.EIS_DOMAIN_ID_LIST, EISConstants.EIS_PERSON_TYPE_LIST);
                }
                finally
                {
                    eisSemaphore.Release();
                }
                // An empty query result and a result with no R_HealthCareProvider entity both
                // return null.
                if (entities.Count() == 0) return null;
                IdentifierValuePair trait;
                foreach (var entity in entities)
                {
                    trait = entity.TraitList.Where(a => a.TraitIdentifier == "PROV").FirstOrDefault();
                    if (trait != null && trait.TraitValue != null && trait.TraitValue is R_HealthCareProvider)
                    {
                        return Translator.TranslatePerson(entity);
                    }
                }
                return null;
            }
            finally
            {
                if (IWTrace.IsExitEnabled)
                    IWTrace.Exit(MethodInfo.GetCurrentMethod(), DateTime.UtcNow, startTime);
            }
        }

        /// <summary>
        /// Follows the same sequence as CreatePatient: it builds a Person entity in the current
        /// domain, translates, stores, and then writes the returned identifier onto person.Id.
        /// </summary>
        public void CreateMedicalPerson(BMS.Facade.Data.Person person)
        {
            var startTime = DateTime.UtcNow;
            if (IWTrace.IsEntryEnabled)
                IWTrace.Entry(MethodInfo.GetCurrentMethod(), startTime);
            try
            {
                var entity = new Entity
                {
                    DomainIdentifier = this.SecurityWrapper.GetCurrentDomain(),
                    EntityTypeIdentifier = "HL7-RIM-V3-Person"
                };
                Translator.TranslateToEntity(person, entity);

                entity.Identifier = this.EntityClient.CreateEntity(entity);

                person.Id = Translator.ExtractIdentifier(entity);
            }
            finally
            {
                if (IWTrace.IsExitEnabled)
                    IWTrace.Exit(MethodInfo.GetCurrentMethod(), DateTime.UtcNow, startTime);
            }
        }

        /// <summary>
        /// Follows the same sequence as UpdatePatient. The Id is resolved through GetEntityById
        /// when missing, and its root and extension address the entity whose traits are updated.
        /// </summary>
        public void UpdateMedicalPerson(BMS.Facade.Data.Person person)
        {
            var startTime = DateTime.UtcNow;
            if (IWTrace.IsEntryEnabled)
                IWTrace.Entry(MethodInfo.GetCurrentMethod(), startTime);

            try
            {
                if (person.Id == null)
                {
                    var entity = GetEntityById(person);
                    // Re-checks person.Id after the lookup and only takes the identifier from the
                    // returned entity if it is still null.
                    if (person.Id == null)
                        person.Id = Translator.ExtractIdentifier(entity);
                }
                var update = new Entity
                {
                    DomainIdentifier = person.Id.root,
                    EntityTypeIdentifier = "HL7-RIM-V3-Person",
                    Identifier = person.Id.extension
                };
                Translator.TranslateToEntity(person, update);

                this.EntityClient.UpdateTraitValues(update);
            }
            finally
            {
                if (IWTrace.IsExitEnabled)
                    IWTrace.Exit(MethodInfo.GetCurrentMethod(), DateTime.UtcNow, startTime);
            }
        }

        #endregion
    }
}
