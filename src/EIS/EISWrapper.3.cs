/*
 * Bed reads and writes go through a local cache (_cache) in front of the EIS query and place
 * services, plus a lookup of patients by id. Reads check _cache first and call QueryClient only
 * when the cache misses. Each EIS query runs while eisSemaphore is held. Writes change the EIS
 * place first and then refresh _cache. They then queue a thread-pool job that tells the remote bed
 * manager cache to update or remove the same bed. Every public method records entry and exit
 * traces around its body, with the entry time taken first so the exit trace can report how long
 * the call took.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using BMS.ServicesWrapper.Proxy.EIS;
using BMS.Facade.Data;
using MinoTia.HL7.ITS;
using System.Threading;
using MinoTia.HL7.ITS.Extension.EIS;
using System.Xml.Serialization;
using BMS.Utils;
using BMS.Facade.Data.Util;
using BMS.ServicesWrapper.BMService;
using EIS = MinoTia.HL7.ITS.Extension.EIS;
using MinoTia.Tracing;
using System.Reflection;


namespace BMS.ServicesWrapper.EIS
{
    internal partial class EISWrapper : IEISWrapper
    {
        #region method

        /// <summary>
        /// Returns the bed for a VistA site and IEN, or null. It looks in _cache first and, on a
        /// miss, asks EIS for a place that matches both identifiers exactly and has place type BED.
        /// A bed found in EIS is returned without being added to _cache.
        /// </summary>
        public Bed GetBed(string ien, II vistaSiteId)
        {
            // The timestamp is taken before the try so the finally block can pass it to the exit
            // trace even when the method returns early or throws.
            DateTime entryTime = DateTime.UtcNow;
            if (IWTrace.IsEntryEnabled)
                IWTrace.Entry(MethodInfo.GetCurrentMethod(), entryTime);
            try
            {
                // A null IEN returns null before the cache or EIS is consulted. Both the cache
                // lookup and the trait value need the IEN.
                if (ien == null)
                    return null;

                // A cache hit returns at once, so EIS is queried only for beds not already held
                // locally.
                Bed bed = _cache.GetBedByIenAndVista(ien, vistaSiteId);
                if (bed != null)
                    return bed;

                // Both identifier traits use the identifier name "UID" and differ only in their
                // root. "SITE" carries the site extension and "IEN" carries the bed's IEN, so EIS
                // matches both values exactly.
                TraitList traitList = new TraitList();
                traitList.Add(new TraitPair()
                {
                    Identifier = "UID",
                    Value = new II()
                    {
                        root = "SITE",
                        extension = vistaSiteId.extension
                    },
                    MatchingAlgorithm = new MatchingAlgorithmString()
                    {
                        value = MatchingAlgorithmsString.Exact
                    }
                });
                traitList.Add(new TraitPair()
                {
                    Identifier = "UID",
                    Value = new II()
                    {
                        root = "IEN",
                        extension = ien
                    },
                    MatchingAlgorithm = new MatchingAlgorithmString()
                    {
                        value = MatchingAlgorithmsString.Exact
                    }
                });
                // The place-type trait narrows the match to bed places, so other place entities
                // with the same site and IEN are left out.
                traitList.Add(TraitManager.CreateTraitPairForPlaceType("BED"));

                List<Entity> entityList = null;

                try
                {
                    // The query runs only while eisSemaphore is held. The release sits in finally,
                    // so a failed query still frees the semaphore for other callers.
                    eisSemaphore.WaitOne();
                    entityList = QueryClient.FindEntitiesByTrait(traitList, EISExtensions.BED_OUTPUT_TRAITS, EISConstants.EIS_DOMAIN_ID_LIST, new List<string>() { "HL7-RIM-V3-Place" });
                }
                finally
                {
                    eisSemaphore.Release();
                }

                // Only the first matching entity is translated. Any further matches are ignored,
                // and an empty or null result gives null.
                if (entityList != null && entityList.Count > 0)
                {
                    return Translator.TranslateBed(entityList[0]);
                }

                return null;
            }
            finally
            {
                if (IWTrace.IsExitEnabled)
                    IWTrace.Exit(MethodInfo.GetCurrentMethod(), DateTime.UtcNow, entryTime);
            }
        }

        /// <summary>
        /// Creates the bed as a place in EIS, records its id in the local cache, and then asks the
        /// remote bed manager cache to update that bed in the background. If CreatePlace throws,
        /// neither cache is touched.
        /// </summary>
        public void CreateBed(Bed bed)
        {
            DateTime entryTime = DateTime.UtcNow;
            if (IWTrace.IsEntryEnabled)
                IWTrace.Entry(MethodInfo.GetCurrentMethod(), entryTime);
            try
            {
                // CreatePlace runs before the cache calls so that a place that fails to be created
                // is never cached.
                CreatePlace(bed);
                _cache.CacheBed(bed.Id);

                try
                {
                    // eisCacheSemaphore is held only while the work item is being queued. It is
                    // released as soon as QueueUserWorkItem returns, not when the remote call
                    // finishes.
                    eisCacheSemaphore.WaitOne();
                    // The remote update runs on a thread-pool thread, so CreateBed returns without
                    // waiting for it, and its errors never reach the caller. Every exception is
                    // caught inside the lambda, because an unhandled exception on a pool thread
                    // would end the process.
                    ThreadPool.QueueUserWorkItem((object o) =>
                    {
                        try
                        {
                            BMSFactory.BedManagerCacheClientWindows.UpdateEISCache(bed.Id, EISEntities.Bed.ToString());
                        }
                        catch (CommunicationObjectAbortedException)
                        {
                            // An aborted or disposed channel gets exactly one more attempt. If
                            // that retry also fails, the failure is traced with the bed's
                            // extension and then dropped.
                            try
                            {
                                BMSFactory.BedManagerCacheClientWindows.UpdateEISCache(bed.Id, EISEntities.Bed.ToString());
                            }
                            catch (Exception coe)
                            {
                                Tracer.TraceMessage("EIS CreateBed - " + bed.Id.extension);
                                Tracer.TraceException(coe);
                            }
                        }
                        catch (ObjectDisposedException)
                        {
                            try
                            {
                                BMSFactory.BedManagerCacheClientWindows.UpdateEISCache(bed.Id, EISEntities.Bed.ToString());
                            }
                            catch (Exception ode)
                            {
                                Tracer.TraceMessage("EIS CreateBed - " + bed.Id.extension);
                                Tracer.TraceException(ode);
                            }
                        }
                        catch (Exception e)
                        {
                            // Any other failure is not retried. It is only traced together with
                            // the bed extension, so the remote cache may keep a stale copy of the
                            // bed.
                            Tracer.TraceMessage("EIS CreateBed - " + bed.Id.extension);
                            Tracer.TraceException(e);
                        }
                    });
                }
                finally
                {
                    eisCacheSemaphore.Release();
                }

            }
            finally
            {
                if (IWTrace.IsExitEnabled)
                    IWTrace.Exit(MethodInfo.GetCurrentMethod(), DateTime.UtcNow, entryTime);
            }
        }

        /// <summary>
        /// Follows the same order as CreateBed but calls UpdatePlace. The EIS change comes first,
        /// then _cache, then a queued remote cache update with one retry on aborted or disposed
        /// channels.
        /// </summary>
        public void UpdateBed(Bed bed)
        {
            DateTime entryTime = DateTime.UtcNow;
            if (IWTrace.IsEntryEnabled)
                IWTrace.Entry(MethodInfo.GetCurrentMethod(), entryTime);
            try
            {
                UpdatePlace(bed);
                _cache.CacheBed(bed.Id);

                try
                {
                    eisCacheSemaphore.WaitOne();
                    ThreadPool.QueueUserWorkItem((object o) =>
                    {
                        try
                        {
                            BMSFactory.BedManagerCacheClientWindows.UpdateEISCache(bed.Id, EISEntities.Bed.ToString());
                        }
                        catch (CommunicationObjectAbortedException)
                        {
                            try
                            {
                                BMSFactory.BedManagerCacheClientWindows.UpdateEISCache(bed.Id, EISEntities.Bed.ToString());
                            }
                            catch (Exception coe)
                            {
                                Tracer.TraceMessage("EIS UpdateBed - " + bed.Id.extension);
                                Tracer.TraceException(coe);
                            }
                        }
                        catch (ObjectDisposedException)
                        {
                            try
                            {
                                BMSFactory.BedManagerCacheClientWindows.UpdateEISCache(bed.Id, EISEntities.Bed.ToString());
                            }
                            catch (Exception ode)
                            {
                                Tracer.TraceMessage("EIS UpdateBed - " + bed.Id.extension);
                                Tracer.TraceException(ode);
                            }
                        }
                        catch (Exception e)
                        {
                            Tracer.TraceMessage("EIS UpdateBed - " + bed.Id.extension);
                            Tracer.TraceException(e);
                        }
                    });
                }
                finally
                {
                    eisCacheSemaphore.Release();
                }

            }
            finally
            {
                if (IWTrace.IsExitEnabled)
                    IWTrace.Exit(MethodInfo.GetCurrentMethod(), DateTime.UtcNow, entryTime);
            }
        }

        /// <summary>
        /// Inactivates the bed's place in EIS, removes the bed from _cache, and queues removal from
        /// the remote bed manager cache. This is the only writer here that queues its job without
        /// taking eisCacheSemaphore.
        /// </summary>
        public void DeleteBed(II id)
        {
            DateTime entryTime = DateTime.UtcNow;
            if (IWTrace.IsEntryEnabled)
                IWTrace.Entry(MethodInfo.GetCurrentMethod(), entryTime);
            try
            {
                // A bed object holding only the given id is built because InactivatePlace takes a
                // place. No other bed fields are filled in.
                Bed bed = new Bed();
                bed.Id = id;

                InactivatePlace(bed);
                // Removal from _cache happens only after InactivatePlace returns. If inactivation
                // throws, the bed stays cached.
                _cache.RemoveCacheBed(id);

                // The lambda captures id rather than a bed, so the remote RemoveEISCache call and
                // the trace messages use the identifier exactly as the caller passed it.
                ThreadPool.QueueUserWorkItem((object o) =>
                {
                    try
                    {
                        BMSFactory.BedManagerCacheClientWindows.RemoveEISCache(id, EISEntities.Bed.ToString());
                    }
                    catch (CommunicationObjectAbortedException)
                    {
                        try
                        {
                            BMSFactory.BedManagerCacheClientWindows.RemoveEISCache(id, EISEntities.Bed.ToString());
                        }
                        catch (Exception coe)
                        {
                            Tracer.TraceMessage("EIS DeleteBed - " + id.extension);
                            Tracer.TraceException(coe);
                        }
                    }
                    catch (ObjectDisposedException)
                    {
                        try
                        {
                            BMSFactory.BedManagerCacheClientWindows.RemoveEISCache(id, EISEntities.Bed.ToString());
                        }
                        catch (Exception ode)
                        {
                            Tracer.TraceMessage("EIS DeleteBed - " + id.extension);
                            Tracer.TraceException(ode);
                        }
                    }
                    catch (Exception e)
                    {
                        Tracer.TraceMessage("EIS DeleteBed - " + id.extension);
                        Tracer.TraceException(e);
                    }
                });
            }
            finally
            {
                if (IWTrace.IsExitEnabled)
                    IWTrace.Exit(MethodInfo.GetCurrentMethod(), DateTime.UtcNow, entryTime);
            }
        }

        /// <summary>
        /// Removes the parent role that links the bed to the division, then refreshes the bed in
        /// _cache. After that it queues the same remote cache update with one retry that UpdateBed
        /// uses.
        /// </summary>
        public void DeleteAssociationBetweenBedAndDivision(Bed bed, Division division)
        {
            DateTime entryTime = DateTime.UtcNow;
            if (IWTrace.IsEntryEnabled)
                IWTrace.Entry(MethodInfo.GetCurrentMethod(), entryTime);
            try
            {
                DeleteParentRole(bed, division);
                _cache.CacheBed(bed.Id);

                try
                {
                    eisCacheSemaphore.WaitOne();
                    ThreadPool.QueueUserWorkItem((object o) =>
                    {
                        try
                        {
                            BMSFactory.BedManagerCacheClientWindows.UpdateEISCache(bed.Id, EISEntities.Bed.ToString());
                        }
                        catch (CommunicationObjectAbortedException)
                        {
                            try
                            {
                                BMSFactory.BedManagerCacheClientWindows.UpdateEISCache(bed.Id, EISEntities.Bed.ToString());
                            }
                            catch (Exception coe)
                            {
                                Tracer.TraceMessage("EIS DeleteAssociationBetweenBedAndDivision - " + bed.Id.extension);
                                Tracer.TraceException(coe);
                            }
                        }
                        catch (ObjectDisposedException)
                        {
                            try
                            {
                                BMSFactory.BedManagerCacheClientWindows.UpdateEISCache(bed.Id, EISEntities.Bed.ToString());
                            }
                            catch (Exception ode)
                            {
                                Tracer.TraceMessage("EIS DeleteAssociationBetweenBedAndDivision - " + bed.Id.extension);
                                Tracer.TraceException(ode);
                            }
                        }
                        catch (Exception e)
                        {
                            Tracer.TraceMessage("EIS DeleteAssociationBetweenBedAndDivision - " + bed.Id.extension);
                            Tracer.TraceException(e);
                        }
                    });
                }
                finally
                {
                    eisCacheSemaphore.Release();
                }

            }
            finally
            {
                if (IWTrace.IsExitEnabled)
                    IWTrace.Exit(MethodInfo.GetCurrentMethod(), DateTime.UtcNow, entryTime);
            }
        }

        /// <summary>
        /// Moves the bed from the old division to the new division.
        /// </summary>
        /// <param name="bed"></param>
        /// <param name="oldDivision"></param>
        /// <param name="newDivision"></param>
        public void UpdateAssociationBetweenBedAndDivision(Bed bed, Division oldDivision, Division newDivision)
        {
            DateTime entryTime = DateTime.UtcNow;
            if (IWTrace.IsEntryEnabled)
                IWTrace.Entry(MethodInfo.GetCurrentMethod(), entryTime);

            // The overlap check is made only when the bed has two or more wards and the old
            // division has a non-empty extension that is not the all-zero Guid string. In every
            // other case UpdateParentRole gets the old division unchanged.
            try
            {
                /*
                 * If the bed is assigned to more than one ward and
                 * the old division is a valid one
                 */
                if (bed.WardList != null && bed.WardList.Count > 1 &&
                    oldDivision != null && oldDivision.Id != null &&
                    String.IsNullOrEmpty(oldDivision.Id.extension) == false &&
                    oldDivision.Id.extension.Equals(Guid.Empty.ToString()) == false)
                {
                    // The wards of the old division are loaded once into a list so that each of
                    // the bed's wards can be checked against it.
                    List<Ward> wardsInAssignedDivision = GetWards(oldDivision.Id).ToList();
                    // number of bed wards found in the old division
                    int overlap = 0;

                    foreach (Ward assignedWard in bed.WardList)
                    {
                        // Wards are matched by extension alone, ignoring case and root. A bed ward
                        // counts once if any ward of the old division has the same extension.
                        if (wardsInAssignedDivision.Where(a => a.Id.extension.Equals(
                            assignedWard.Id.extension,
                            StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault()
                            != null)
                        {
                            overlap++;
                        }
                    }

                    /*
                     * At least 2 wards overlap.  If we release the bed,
                     * AND it belongs to 2 or more wards,
                     * it should be released to the new division SCU.
                     */
                    if (overlap > 1)
                    {
                        // For example, a bed in wards A, B and C, with an old division holding A
                        // and B, gives overlap 2. UpdateParentRole then gets null instead of the
                        // old division. With only A in common, overlap is 1 and the old division
                        // is passed.
                        UpdateParentRole(bed, null, newDivision);
                    }
                    else
                    {
                        UpdateParentRole(bed, oldDivision, newDivision);
                    }
                }
                else
                {
                    UpdateParentRole(bed, oldDivision, newDivision);
                }

                // The cache refresh and the remote update run on every path, including when the
                // overlap branch passed null as the old division.
                _cache.CacheBed(bed.Id);

                try
                {
                    eisCacheSemaphore.WaitOne();
                    ThreadPool.QueueUserWorkItem((object o) =>
                    {
                        try
                        {
                            BMSFactory.BedManagerCacheClientWindows.UpdateEISCache(bed.Id, EISEntities.Bed.ToString());
                        }
                        catch (CommunicationObjectAbortedException)
                        {
                            try
                            {
                                BMSFactory.BedManagerCacheClientWindows.UpdateEISCache(bed.Id, EISEntities.Bed.ToString());
                            }
                            catch (Exception coe)
                            {
                                Tracer.TraceMessage("EIS UpdateAssociationBetweenBedAndDivision - " + bed.Id.extension);
                                Tracer.TraceException(coe);
                            }
                        }
                        catch (ObjectDisposedException)
                        {
                            try
                            {
                                BMSFactory.BedManagerCacheClientWindows.UpdateEISCache(bed.Id, EISEntities.Bed.ToString());
                            }
                            catch (Exception ode)
                            {
                                Tracer.TraceMessage("EIS UpdateAssociationBetweenBedAndDivision - " + bed.Id.extension);
                                Tracer.TraceException(ode);
                            }
                        }
                        catch (Exception e)
                        {
                            Tracer.TraceMessage("EIS UpdateAssociationBetweenBedAndDivision - " + bed.Id.extension);
                            Tracer.TraceException(e);
                        }
                    });
                }
                finally
                {
                    eisCacheSemaphore.Release();
                }
            }

            finally
            {
                if (IWTrace.IsExitEnabled)
                    IWTrace.Exit(MethodInfo.GetCurrentMethod(), DateTime.UtcNow, entryTime);
            }
        }

        #endregion

        #region Specialized Query

        /// <summary>
        /// Returns beds for a list of ids. Cached beds come first in the result, then beds fetched
        /// from EIS in batches for the ids the cache did not return. A null or empty id list gives
        /// an empty list, and ids unknown to EIS are left out without notice.
        /// </summary>
        public IList<Bed> GetBeds(List<II> bedIds, II vistaSiteId)
        {
            DateTime entryTime = DateTime.UtcNow;
            if (IWTrace.IsEntryEnabled)
                IWTrace.Entry(MethodInfo.GetCurrentMethod(), entryTime);
            try
            {
                List<Bed> bedResultList = new List<Bed>();

                if (bedIds != null && bedIds.Count > 0)
                {
                    // _cache answers first. Its results decide which ids still need an EIS query.
                    bedResultList.AddRange(_cache.GetBedsByIds(bedIds, vistaSiteId));
                    List<II> notCachedIds = new List<II>();
                    foreach (II id in bedIds)
                    {
                        // An id counts as cached if any cached bed has the same extension,
                        // ignoring case and root. Duplicate ids that are not cached stay in the
                        // list and are queried twice.
                        if (bedResultList.Where(a => a.Id.extension.Equals(id.extension, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault() == null)
                        {
                            notCachedIds.Add(id);
                        }
                    }


                    if (notCachedIds != null && notCachedIds.Count > 0)
                    {
                        List<Entity> entityList = new List<Entity>(notCachedIds.Count());
                        // EIS queries are grouped by the id root, because FindEntitiesById takes a
                        // single domain argument for all the extensions in a call.
                        IEnumerable<string> domains = notCachedIds.Select(ii => ii.root).Distinct<string>();
                        foreach (String domain in domains)
                        {
                            List<string> ids = notCachedIds.Where(ii => ii.root.Equals(domain)).Select(ii => ii.extension).ToList<string>();
                            // The batch count is the id count divided by
                            // GET_ENTITY_FILTR_MAX_ENTITIES, rounded up. With a batch size of 50
                            // and 120 ids, the loop runs 3 times, covering index ranges 0–49,
                            // 50–99 and 100–119.
                            for (int i = 0; i < Math.Ceiling(((double)(ids.Count) / EISConstants.GET_ENTITY_FILTR_MAX_ENTITIES)); i++)
                            {
                                int min = EISConstants.GET_ENTITY_FILTR_MAX_ENTITIES * i;
                                int max = EISConstants.GET_ENTITY_FILTR_MAX_ENTITIES * (i + 1);
                                // Batch i takes the ids whose position is at least min and below
                                // max. The last batch may be shorter, and each id falls into
                                // exactly one batch.
                                List<string> targetIds = ids.Where((id, index) => min <= index && index < max).ToList<string>();
                                try
                                {
                                    // Each batch query holds eisSemaphore on its own. Other
                                    // callers can therefore run between batches, and the semaphore
                                    // is never held across the whole loop.
                                    eisSemaphore.WaitOne();
                                    entityList.AddRange(QueryClient.FindEntitiesById(targetIds, EISConstants.EIS_PLACE_TYPE, domain, EISExtensions.BED_OUTPUT_TRAITS));
                                }
                                finally
                                {
                                    eisSemaphore.Release();
                                }
                            }
                        }
                        // Each fetched entity is translated into a new Bed through the place
                        // translator and appended after the cached beds. Beds fetched from EIS are
                        // not written back to _cache here.
                        bedResultList.AddRange(entityList.Select<Entity, Place>((Entity entity) => { return EISExtensions.TranslateFromEntity(new Bed(), entity); }).ToList<Place>().Cast<Bed>().ToList<Bed>());
                    }
                }
                return bedResultList;
            }
            finally
            {
                if (IWTrace.IsExitEnabled)
                    IWTrace.Exit(MethodInfo.GetCurrentMethod(), DateTime.UtcNow, entryTime);
            }
        }

        /// <summary>
        /// Loads the person entity by id and translates it to a patient. When vistaCode is given,
        /// the patient is returned only if one of its IENs has that root. Otherwise the translated
        /// patient is returned as it is, which may be null.
        /// </summary>
        public Patient GetPatientById(II id, string vistaCode)
        {
            DateTime entryTime = DateTime.UtcNow;
            if (IWTrace.IsEntryEnabled)
                IWTrace.Entry(MethodInfo.GetCurrentMethod(), entryTime);
            try
            {
                // A Person holding only the id is built because GetEntityById takes a
                // place-or-person object and reads its identifier.
                Entity resultEntity = GetEntityById(new Person { Id = id });
                Patient currentPatient = Translator.TranslatePatient(resultEntity);

                if (!String.IsNullOrEmpty(vistaCode))
                {
                    // The root comparison uses ==, so it is ordinal and case-sensitive. A null
                    // patient or a null IEN list gives null instead of throwing.
                    return currentPatient != null && currentPatient.IENList != null && currentPatient.IENList.Where(a => a.root == vistaCode).Count() > 0 ? currentPatient : null;
                }
                else
                {
                    return currentPatient;
                }
            }
            finally
            {
                if (IWTrace.IsExitEnabled)
                    IWTrace.Exit(MethodInfo.GetCurrentMethod(), DateTime.UtcNow, entryTime);
            }
        }

        #endregion
    }
}
