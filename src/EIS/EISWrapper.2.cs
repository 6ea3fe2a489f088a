/*
 * Looks up facilities, VISNs, VistaSites and hospital locations, first in the local cache (_cache)
 * and, when the cache returns null, from EIS through GetPlaces, GetEntityById, GetEntityByCode or
 * QueryClient, with Translator turning raw entities into model objects. A null from the cache
 * counts as a miss, but an empty list is returned as it is, and the shown fallbacks do not write
 * their results back into the cache. Every public method takes a UTC start time and traces entry,
 * then traces exit in a finally block. Some remote calls hold eisSemaphore while they run.
 * UpdateFacility writes to EIS, refreshes the local cache and then notifies the bed manager cache
 * service on a thread pool thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.ServiceModel;

using BMS.Facade.Data;
using BMS.Facade.Data.Util;
using BMS.ServicesWrapper.BMService;
using BMS.ServicesWrapper.Proxy.EIS;
using BMS.Utils;

using MinoTia.HL7.ITS;
using MinoTia.HL7.ITS.Extension.EIS;
using MinoTia.Tracing;

namespace BMS.ServicesWrapper.EIS
{
    internal partial class EISWrapper : IEISWrapper
    {
        /// <summary>
        /// Returns the cached facility list when there is one, otherwise every facility known to
        /// EIS.
        /// </summary>
        public IList<Facility> GetFacilities()
        {
            // The start time is captured before the entry trace so that the exit trace can report
            // the elapsed time against the same value.
            var begin = DateTime.UtcNow;
            if ( IWTrace.IsEntryEnabled ) IWTrace.Entry( System.Reflection.MethodBase.GetCurrentMethod(), begin );

            try
            {
                List<Facility> facilities = _cache.GetFacilities();
                if (facilities == null)
                {
                    // The empty Facility only tells GetPlaces which place type to query;
                    // Cast<Facility> throws InvalidCastException if any returned place is of
                    // another type.
                    facilities = GetPlaces(new Facility()).Cast<Facility>().ToList();
                }
                return facilities;
            }
            finally
            {
                // Tracing exit in finally means a lookup that throws still logs its duration.
                if ( IWTrace.IsExitEnabled ) IWTrace.Exit(  System.Reflection.MethodBase.GetCurrentMethod(), DateTime.UtcNow, begin );
            }
        }

        /// <summary>
        /// Same cache-first lookup as GetFacilities, but a cache miss is served by the
        /// Windows-authenticated EIS query.
        /// </summary>
        public IList<Facility> GetFacilitiesUsingWindowsAuthentication()
        {
            var begin = DateTime.UtcNow;
            if ( IWTrace.IsEntryEnabled ) IWTrace.Entry( System.Reflection.MethodBase.GetCurrentMethod(), begin );

            try
            {
                List<Facility> facilities = _cache.GetFacilities();
                if (facilities == null)
                {
                    facilities = GetPlacesUsingWindowsAuthentication(new Facility()).Cast<Facility>().ToList();
                }
                return facilities;
            }
            finally
            {
                if ( IWTrace.IsExitEnabled ) IWTrace.Exit(  System.Reflection.MethodBase.GetCurrentMethod(), DateTime.UtcNow, begin );
            }
        }

        /// <summary>
        /// Facilities under one VistaSite, keyed in the cache by vistaSiteId.extension and sorted
        /// by Name in both the cached and the remote branch.
        /// </summary>
        public IList<Facility> GetFacilities( II vistaSiteId )
        {
            var begin = DateTime.UtcNow;
            if ( IWTrace.IsEntryEnabled ) IWTrace.Entry( System.Reflection.MethodBase.GetCurrentMethod(), begin );

            try
            {
                List<Facility> facilities = _cache.GetFacilitiesByVistaSite(vistaSiteId.extension);
                if (facilities == null)
                {
                    facilities = GetPlaces(new Facility(), vistaSiteId).Cast<Facility>().ToList();
                }
                // OrderBy builds a new list, so the list held by the cache is not reordered;
                // facilities with equal names keep their original relative order.
                return facilities.OrderBy( a => a.Name ).ToList();
            }
            finally
            {
                if ( IWTrace.IsExitEnabled ) IWTrace.Exit(  System.Reflection.MethodBase.GetCurrentMethod(), DateTime.UtcNow, begin );
            }
        }

        /// <summary>
        /// Single facility by id: the cache is keyed by id.extension, and on a miss the EIS entity
        /// is fetched by the full II and translated.
        /// </summary>
        public Facility GetFacility(II id)
        {
            var begin = DateTime.UtcNow;
            if ( IWTrace.IsEntryEnabled ) IWTrace.Entry( System.Reflection.MethodBase.GetCurrentMethod(), begin );

            try
            {
                Facility f = _cache.GetFacilityById(id.extension);
                if (f == null)
                {
                    var entity = GetEntityById(new Facility { Id = id });
                    f = Translator.TranslateFacility(entity);
                }
                return f;
            }
            finally
            {
                if ( IWTrace.IsExitEnabled ) IWTrace.Exit(  System.Reflection.MethodBase.GetCurrentMethod(), DateTime.UtcNow, begin );
            }
        }

        /// <summary>
        /// Collects the distinct facilities (compared by Id.extension, ignoring case) that the
        /// ward's divisions belong to, resolving from the cache where possible and batching the
        /// remaining division ids into one EIS query.
        /// </summary>
        public IList<Facility> GetFacilityIdsForWard(II wardId)
        {
            var begin = DateTime.UtcNow;
            if ( IWTrace.IsEntryEnabled ) IWTrace.Entry( System.Reflection.MethodBase.GetCurrentMethod(), begin );

            try
            {
                // Division ids that could not be resolved to a new facility from the cache; they
                // are looked up remotely in the second phase.
                var divIdList = new List<string>();
                var facilityList = new List<Facility>();
                Ward w = _cache.GetWardById(wardId.extension);
                if (w != null)
                {
                    if (w.DivisionList != null && w.DivisionList.Count > 0)
                    {
                        Division div = null;
                        Facility f = null;
                        // Example: divisions D1 and D2, where D1 and its facility F1 are cached
                        // and D2 is not cached; the loop leaves facilityList = [F1] and divIdList
                        // = [D2].
                        foreach (var d in w.DivisionList)
                        {
                            div = _cache.GetDivisionById(d.Id.extension);
                            if (div != null && div.Facility != null)
                            {
                                f = _cache.GetFacilityById(div.Facility.Id.extension);
                                if (f != null)
                                {
                                    // Comparison is case-insensitive on the extension only, so two
                                    // facility ids that differ just in letter case count as the
                                    // same facility.
                                    if (facilityList.Where(x => x.Id.extension.Equals(f.Id.extension, StringComparison.InvariantCultureIgnoreCase))
                                            .FirstOrDefault() == null)
                                    {
                                        facilityList.Add(f);
                                        // Skips queuing this division, since its facility has just
                                        // been resolved from the cache.
                                        continue;
                                    }
                                }
                                // Reached when the facility is not cached or is already in
                                // facilityList; in both cases the division id is queued for the
                                // remote batch lookup, whose results are de-duplicated again.
                                divIdList.Add(d.Id.extension);
                            }
                            else
                            {
                                divIdList.Add(d.Id.extension);
                            }
                        }
                    }
                }
                else
                {
                    // With no cached ward, the ward entity is fetched from EIS and its "SDLOC"
                    // scoper ids are taken as the division ids to resolve.
                    var ward = new Ward { Id = wardId };
                    var entity = GetEntityById(ward);
                    var scoperIds = TraitManager.FindScopers(entity, "SDLOC");
                    if (scoperIds != null)
                    {
                        foreach (var scopingId in scoperIds)
                        {
                            divIdList.Add(scopingId.extension);
                        }
                    }
                }

                // try and find facilities from remaining div ids
                if (divIdList != null && divIdList.Count > 0)
                {
                    // One batch query for all queued divisions, as HL7-RIM-V3-Organization
                    // entities under wardId.root, so every queued id is looked up with the ward's
                    // root.
                    List<Division> divList = new List<Division>();
                    try
                    {
                        // The remote query runs while holding eisSemaphore, and the finally block
                        // releases it even when the query or the translation throws.
                        eisSemaphore.WaitOne();
                        var divEntityList = QueryClient.FindEntitiesById(divIdList, "HL7-RIM-V3-Organization", wardId.root, EISExtensions.DIVISION_OUTPUT_TRAITS );
                        // Each entity is translated into a Division; Cast<Division> throws if
                        // TranslateFromEntity returns any other type.
                        divList = divEntityList.Select(entity => new Division().TranslateFromEntity(entity)).ToList().Cast<Division>().ToList();
                    }
                    finally
                    {
                        eisSemaphore.Release();
                    }

                    // get the actual facilities now
                    foreach (var div in divList)
                    {
                        // Every translated division must carry a Facility with an Id, otherwise
                        // this comparison throws NullReferenceException; continuing the example,
                        // D2's facility F2 is added, giving [F1, F2].
                        if (facilityList.Where(x => x.Id.extension.Equals(div.Facility.Id.extension, StringComparison.InvariantCultureIgnoreCase))
                                .FirstOrDefault() == null)
                        {
                            facilityList.Add(div.Facility);
                        }
                    }
                }

                return facilityList;
            }
            finally
            {
                if (IWTrace.IsExitEnabled) IWTrace.Exit(System.Reflection.MethodBase.GetCurrentMethod(), DateTime.UtcNow, begin);
            }

        }

        /// <summary>
        /// Order matters: EIS is updated first, then the local cache entry, then the remote bed
        /// manager cache; if UpdatePlace throws, neither cache is touched.
        /// </summary>
        public void UpdateFacility(Facility facility)
        {
            var begin = DateTime.UtcNow;
            if ( IWTrace.IsEntryEnabled ) IWTrace.Entry( System.Reflection.MethodBase.GetCurrentMethod(), begin );

            try
            {
                UpdatePlace(facility);

                // Only the id is passed, so the cache refreshes this facility by id.
                _cache.CacheFacility( facility.Id );

                // Fire-and-forget: the method returns before the remote cache is notified, and
                // failures in the work item are only traced, never reported to the caller.
                System.Threading.ThreadPool.QueueUserWorkItem(delegate (object o)
                {
                    try
                    {
                        BMSFactory.BedManagerCacheClientWindows.UpdateEISCache(facility.Id, EISEntities.Facility.ToString());
                    }
                    catch( CommunicationObjectAbortedException )
                    {
                        try
                        {
                            BMSFactory.BedManagerCacheClientWindows.UpdateEISCache(facility.Id, EISEntities.Facility.ToString());
                        }
                        catch (Exception ex)
                        {
                            Tracer.TraceMessage("EIS UpdateFacility - " + facility.Id.extension);
                            Tracer.TraceException(ex);
                        }
                    }
                    catch (ObjectDisposedException)
                    {
                        try
                        {
                            BMSFactory.BedManagerCacheClientWindows.UpdateEISCache(facility.Id, EISEntities.Facility.ToString());
                        }
                        catch (Exception ex)
                        {
                            Tracer.TraceMessage("EIS UpdateFacility - " + facility.Id.extension);
                            Tracer.TraceException(ex);
                        }
                    }
                    catch (Exception ex)
                    {
                        Tracer.TraceMessage("EIS UpdateFacility - " + facility.Id.extension);
                        Tracer.TraceException(ex);
                    }
                });
            }
            finally
            {
                if ( IWTrace.IsExitEnabled ) IWTrace.Exit(  System.Reflection.MethodBase.GetCurrentMethod(), DateTime.UtcNow, begin );
            }
        }

        /// <summary>
        /// Two-step lookup: first the division's facility id, then the facility itself; returns
        /// null when no facility id can be found.
        /// </summary>
        public Facility GetFacilityByDivisionId(II divisionId)
        {
            var begin = DateTime.UtcNow;
            if ( IWTrace.IsEntryEnabled ) IWTrace.Entry( System.Reflection.MethodBase.GetCurrentMethod(), begin );

            try
            {
                Facility facility = null;
                II facilityId = null;
                Division d = _cache.GetDivisionById(divisionId.extension);
                // The cached division is used only when it carries a facility id; otherwise the
                // division entity is fetched and its first "MBR" scoper id is taken as the
                // facility id.
                if (d != null && d.Facility != null && d.Facility.Id != null)
                {
                    facilityId = d.Facility.Id;
                }
                else
                {
                    var entity = GetEntityById(new Division { Id = divisionId });
                    facilityId = TraitManager.FindScopers(entity, "MBR").FirstOrDefault();
                }

                if (facilityId != null)
                {
                    facility = _cache.GetFacilityById(facilityId.extension);
                    if (facility == null)
                    {
                        // GetFacility repeats the cache check by extension and then falls back to
                        // EIS.
                        facility = GetFacility(facilityId);
                    }
                }
                return facility;
            }
            finally
            {
                if ( IWTrace.IsExitEnabled ) IWTrace.Exit(  System.Reflection.MethodBase.GetCurrentMethod(), DateTime.UtcNow, begin );
            }
        }

        /// <summary>
        /// All VISNs, from the cache or, on a miss, from the Windows-authenticated EIS query.
        /// </summary>
        public IList<Visn> GetVisnsUsingWindowsAuthentication()
        {
            var begin = DateTime.UtcNow;
            if ( IWTrace.IsEntryEnabled ) IWTrace.Entry( System.Reflection.MethodBase.GetCurrentMethod(), begin );

            try
            {
                List<Visn> visns = _cache.GetVisns();
                if (visns == null)
                {
                    visns = GetPlacesUsingWindowsAuthentication(new Visn()).Cast<Visn>().ToList();
                }
                return visns;
            }
            finally
            {
                if ( IWTrace.IsExitEnabled ) IWTrace.Exit(  System.Reflection.MethodBase.GetCurrentMethod(), DateTime.UtcNow, begin );
            }
        }

        /// <summary>
        /// VISNs within one region, cached by regionId.extension; unlike GetFacilities(II), the
        /// result is not sorted.
        /// </summary>
        public IList<Visn> GetVisns( II regionId)
        {
            var begin = DateTime.UtcNow;
            if ( IWTrace.IsEntryEnabled ) IWTrace.Entry( System.Reflection.MethodBase.GetCurrentMethod(), begin );

            try
            {
                List<Visn> visns = _cache.GetVisnsByRegion(regionId.extension);
                if (visns == null)
                {
                    visns = GetPlaces(new Visn(), regionId).Cast<Visn>().ToList();
                }
                return visns;
            }
            finally
            {
                if ( IWTrace.IsExitEnabled ) IWTrace.Exit(  System.Reflection.MethodBase.GetCurrentMethod(), DateTime.UtcNow, begin );
            }
        }

        /// <summary>
        /// Single VISN by id, using the same cache-then-EIS pattern as GetFacility.
        /// </summary>
        public Visn GetVisn(II id)
        {
            var begin = DateTime.UtcNow;
            if ( IWTrace.IsEntryEnabled ) IWTrace.Entry( System.Reflection.MethodBase.GetCurrentMethod(), begin );

            try
            {
                Visn Visn = _cache.GetVisnById(id.extension);
                if (Visn == null)
                {
                    var entity = GetEntityById(new Visn { Id = id });
                    Visn = Translator.TranslateVisn(entity);
                }
                return Visn;
            }
            finally
            {
                if ( IWTrace.IsExitEnabled ) IWTrace.Exit(  System.Reflection.MethodBase.GetCurrentMethod(), DateTime.UtcNow, begin );
            }
        }

        /// <summary>
        /// Finds a VISN by number, matched case-insensitively, by scanning the full cached list; if
        /// the cache is null, empty or has no match, EIS is queried by traits.
        /// </summary>
        public Visn GetVisnByNumber(string number)
        {
            var begin = DateTime.UtcNow;
            if ( IWTrace.IsEntryEnabled ) IWTrace.Entry( System.Reflection.MethodBase.GetCurrentMethod(), begin );

            try
            {
                Visn visn = null;

                List<Visn> visns = _cache.GetVisns();
                if (visns != null && visns.Count > 0)
                {
                    visn = visns.Where(a => a.Number.Equals(number, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();
                }
                if (visn != null)
                {
                    return visn;
                }

                // The trait query combines the number with the VISN place type, so only VISN
                // entities with that number match, searched across EIS_DOMAIN_ID_LIST.
                var traitList = new TraitList();
                var obj = new Visn();
                traitList.Add(TraitManager.CreateTraitPairForNumber(number));
                traitList.Add(TraitManager.CreateTraitPairForPlaceType(obj.GetPlaceType()));
                List<Entity> eList = QueryClient.FindEntitiesByTrait(traitList, obj.GetOutputTraits(), EISConstants.EIS_DOMAIN_ID_LIST, new List<string> { obj.GetEntityType() });
                // When several entities match, only the first is used; with none, a null entity is
                // passed on and the result is whatever TranslateVisn returns for null.
                Entity e = eList.Count == 0 ? null : eList[0];
                return Translator.TranslateVisn(e);
            }
            finally
            {
                if ( IWTrace.IsExitEnabled ) IWTrace.Exit(  System.Reflection.MethodBase.GetCurrentMethod(), DateTime.UtcNow, begin );
            }
        }

        /// <summary>
        /// VistaSites under one VISN, cached by visnId.extension, with GetPlaces scoped to the VISN
        /// on a miss.
        /// </summary>
        public IList<VistaSite> GetVistaSites(II visnId)
        {
            var begin = DateTime.UtcNow;
            if ( IWTrace.IsEntryEnabled ) IWTrace.Entry( System.Reflection.MethodBase.GetCurrentMethod(), begin );

            try
            {
                List<VistaSite> vistaSites = _cache.GetVistaSitesByVisn(visnId.extension);
                if (vistaSites == null)
                {
                    vistaSites = GetPlaces(new VistaSite(), visnId).Cast<VistaSite>().ToList();
                }
                return vistaSites;
            }
            finally
            {
                if ( IWTrace.IsExitEnabled ) IWTrace.Exit(  System.Reflection.MethodBase.GetCurrentMethod(), DateTime.UtcNow, begin );
            }
        }

        /// <summary>
        /// All VistaSites, from the cache or, on a miss, from the Windows-authenticated EIS query.
        /// </summary>
        public IList<VistaSite> GetVistaSitesUsingWindowsAuthentication()
        {
            var begin = DateTime.UtcNow;
            if ( IWTrace.IsEntryEnabled ) IWTrace.Entry( System.Reflection.MethodBase.GetCurrentMethod(), begin );

            try
            {
                List<VistaSite> vistaSites = _cache.GetVistaSites();
                if (vistaSites == null)
                {
                    vistaSites = GetPlacesUsingWindowsAuthentication(new VistaSite()).Cast<VistaSite>().ToList();
                }
                return vistaSites;
            }
            finally
            {
                if ( IWTrace.IsExitEnabled ) IWTrace.Exit(  System.Reflection.MethodBase.GetCurrentMethod(), DateTime.UtcNow, begin );
            }
        }

        /// <summary>
        /// Single VistaSite by id, using the same cache-then-EIS pattern as GetFacility.
        /// </summary>
        public VistaSite GetVistaSite(II id)
        {
            var begin = DateTime.UtcNow;
            if ( IWTrace.IsEntryEnabled ) IWTrace.Entry( System.Reflection.MethodBase.GetCurrentMethod(), begin );

            try
            {
                VistaSite v = _cache.GetVistaSiteById(id.extension);
                if (v == null)
                {
                    var entity = GetEntityById(new VistaSite { Id = id });
                    v = Translator.TranslateVistaSite(entity);
                }
                return v;
            }
            finally
            {
                if ( IWTrace.IsExitEnabled ) IWTrace.Exit(  System.Reflection.MethodBase.GetCurrentMethod(), DateTime.UtcNow, begin );
            }
        }

        /// <summary>
        /// Finds a VistaSite by code, matched case-insensitively, in the cached list; on a cache
        /// miss or no match, it falls back to an EIS lookup by code.
        /// </summary>
        public VistaSite GetVistaSiteByCode(string code)
        {
            var begin = DateTime.UtcNow;
            if ( IWTrace.IsEntryEnabled ) IWTrace.Entry( System.Reflection.MethodBase.GetCurrentMethod(), begin );

            try
            {
                VistaSite v = null;

                List<VistaSite> vistaSites = _cache.GetVistaSites();
                if (vistaSites != null && vistaSites.Count > 0)
                {
                    v = vistaSites.Where(a => a.Code.Equals(code, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();
                }
                if (v != null)
                {
                    return v;
                }

                var entity = GetEntityByCode(new VistaSite(), code);
                return Translator.TranslateVistaSite(entity);
            }
            finally
            {
                if ( IWTrace.IsExitEnabled ) IWTrace.Exit(  System.Reflection.MethodBase.GetCurrentMethod(), DateTime.UtcNow, begin );
            }
        }

        /// <summary>
        /// Hospital locations for a VistaSite; unlike the other lookups, the cache is keyed by the
        /// whole II rather than its extension.
        /// </summary>
        public IList<HospitalLocation> GetHospitalLocations(II vistaSiteId)
        {
            var begin = DateTime.UtcNow;
            if ( IWTrace.IsEntryEnabled ) IWTrace.Entry( System.Reflection.MethodBase.GetCurrentMethod(), begin );

            try
            {
                List<HospitalLocation> hLocs = _cache.GetHospitalLocationsByVista( vistaSiteId );
                if (hLocs == null)
                {
                    try
                    {
                        // Holding eisSemaphore during the remote fallback limits how many cache
                        // misses query EIS at the same time.
                        eisSemaphore.WaitOne();

                        hLocs = GetPlaces(new HospitalLocation(), vistaSiteId).Cast<HospitalLocation>().ToList();
                    }
                    finally
                    {
                        eisSemaphore.Release();
                    }
                }
                return hLocs;
            }
            finally
            {
                if ( IWTrace.IsExitEnabled ) IWTrace.Exit(  System.Reflection.MethodBase.GetCurrentMethod(), DateTime.UtcNow, begin );
            }
        }

        /// <summary>
        /// Always queries EIS directly, without the cache or eisSemaphore, and the result is not
        /// cached.
        /// </summary>
        public IList<HospitalLocation> GetHospitalLocationsByVistaDB(II vistaSiteId)
        {
            var begin = DateTime.UtcNow;
            if (IWTrace.IsEntryEnabled) IWTrace.Entry(System.Reflection.MethodBase.GetCurrentMethod(), begin);

            try
            {
                List<HospitalLocation> hLocs = GetPlaces(new HospitalLocation(), vistaSiteId).Cast<HospitalLocation>().ToList();
                return hLocs;
            }
            finally
            {
                if (IWTrace.IsExitEnabled) IWTrace.Exit(System.Reflection.MethodBase.GetCurrentMethod(), DateTime.UtcNow, begin);
            }
        }

    }
}
