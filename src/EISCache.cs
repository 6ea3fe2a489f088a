/*
 * Keeps a process-wide, in-memory cache of places read through the EIS wrapper: regions, visns,
 * vista sites, facilities, divisions, wards, beds and hospital locations. Each kind is stored by
 * id extension, and by-parent indexes list the children's id extensions. FillCache flushes
 * everything and then loads the hierarchy from regions down to wards, parents first. Beds and
 * hospital locations are loaded a whole site at a time, on the first lookup for that site. The
 * Cache* methods refresh one entity from the wrapper and re-index it, and the RemoveCache* methods
 * drop it and its index entries. Four reader-writer locks split the state into groups, and because
 * every field but the wrapper is static, all instances share one cache.
 */
using BMS.Facade.Data;
using MinoTia.HL7.ITS;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Security.AccessControl;
using BMS.Utils;
using BMS.ServicesWrapper.EIS;

namespace BMS.ServicesWrapper
{
    /// <summary>
    /// This class manage cashing of VISTA site data to decrease communication with WCF proxy.
    /// </summary>
    internal class EISCache
    {
        /// <summary>
        /// Per-instance source of remote data. The dictionaries it fills are static, so data loaded
        /// through one instance is seen by every other instance.
        /// </summary>
        private EIS.IEISWrapper _EISWrapper = null;

        /// <summary>
        /// Guards the bed dictionary and its ward, division and site indexes. Each lock below
        /// covers its own group. One is taken inside another only in the order shared lock, ward
        /// lock, bed lock; FlushCache takes them one at a time and never nested.
        /// </summary>
        private static readonly System.Threading.ReaderWriterLockSlim bedCacheLock = new System.Threading.ReaderWriterLockSlim();
        /// <summary>
        /// Covers the ward dictionary and its by-division and by-site indexes. Ward lookups try it
        /// with a zero timeout and return null instead of waiting when it can't be taken at once.
        /// </summary>
        private static readonly System.Threading.ReaderWriterLockSlim wardCacheLock = new System.Threading.ReaderWriterLockSlim();
        /// <summary>
        /// Covers the hospital location dictionary, its by-site index and the list of fully loaded
        /// sites. Only writers and site fills take it; lookups read without it.
        /// </summary>
        private static readonly System.Threading.ReaderWriterLockSlim hlCacheLock = new System.Threading.ReaderWriterLockSlim();
        /// <summary>
        /// Covers divisions, facilities, sites, visns, regions, domains and their by-parent
        /// indexes. FillCache, CacheDivision through CacheRegion, RemoveCacheDivision and the last
        /// step of FlushCache take it; no lookup does.
        /// </summary>
        private static readonly System.Threading.ReaderWriterLockSlim cacheLock = new System.Threading.ReaderWriterLockSlim();

        /// <summary>
        /// Every dictionary here compares keys with InvariantCultureIgnoreCase, so ids that differ
        /// only in case, such as "ab1" and "AB1", share one entry. Beds from every loaded site
        /// share this one dictionary.
        /// </summary>
        private static ConcurrentDictionary<string, Bed> _beds = new ConcurrentDictionary<string, Bed>(StringComparer.InvariantCultureIgnoreCase);
        private static ConcurrentDictionary<string, Ward> _wards = new ConcurrentDictionary<string, Ward>(StringComparer.InvariantCultureIgnoreCase);
        private static ConcurrentDictionary<string, Division> _divisions = new ConcurrentDictionary<string, Division>(StringComparer.InvariantCultureIgnoreCase);
        private static ConcurrentDictionary<string, Facility> _facilities = new ConcurrentDictionary<string, Facility>(StringComparer.InvariantCultureIgnoreCase);
        private static ConcurrentDictionary<string, VistaSite> _vistaSites = new ConcurrentDictionary<string, VistaSite>(StringComparer.InvariantCultureIgnoreCase);
        private static ConcurrentDictionary<string, Visn> _visns = new ConcurrentDictionary<string, Visn>(StringComparer.InvariantCultureIgnoreCase);
        private static ConcurrentDictionary<string, Region> _regions = new ConcurrentDictionary<string, Region>(StringComparer.InvariantCultureIgnoreCase);
        private static ConcurrentDictionary<string, HospitalLocation> _hospitalLocations = new ConcurrentDictionary<string, HospitalLocation>(StringComparer.InvariantCultureIgnoreCase);

        /// <summary>
        /// Null until GetDomains or FillCache first fetches the domain list.
        /// </summary>
        private static List<string> _cacheDomains = null;

        /// <summary>
        /// Each by-parent index maps a parent's id extension to its children's id extensions. The
        /// lists are plain List&lt;string&gt; values that writers change in place. Lookups skip any
        /// listed id whose entity is missing from its dictionary.
        /// </summary>
        private static ConcurrentDictionary<string, List<string>> _cacheBedsByWard = new ConcurrentDictionary<string, List<string>>(StringComparer.InvariantCultureIgnoreCase);
        private static ConcurrentDictionary<string, List<string>> _cacheBedsByDivision = new ConcurrentDictionary<string, List<string>>(StringComparer.InvariantCultureIgnoreCase);
        private static ConcurrentDictionary<string, List<string>> _cacheBedsByVista = new ConcurrentDictionary<string, List<string>>(StringComparer.InvariantCultureIgnoreCase);
        private static ConcurrentDictionary<string, List<string>> _cacheWardsByDivision = new ConcurrentDictionary<string, List<string>>(StringComparer.InvariantCultureIgnoreCase);
        private static ConcurrentDictionary<string, List<string>> _cacheWardsByVista = new ConcurrentDictionary<string, List<string>>(StringComparer.InvariantCultureIgnoreCase);
        private static ConcurrentDictionary<string, List<string>> _cacheDivisionsByFacility = new ConcurrentDictionary<string, List<string>>(StringComparer.InvariantCultureIgnoreCase);
        private static ConcurrentDictionary<string, List<string>> _cacheFacilitiesByVista = new ConcurrentDictionary<string, List<string>>(StringComparer.InvariantCultureIgnoreCase);
        private static ConcurrentDictionary<string, List<string>> _cacheVistaSitesByVisn = new ConcurrentDictionary<string, List<string>>(StringComparer.InvariantCultureIgnoreCase);
        private static ConcurrentDictionary<string, List<string>> _cacheVisnsByRegion = new ConcurrentDictionary<string, List<string>>(StringComparer.InvariantCultureIgnoreCase);
        /// <summary>
        /// Filled one site at a time by FillHospitalLocationsByVistaCache, never by FillCache.
        /// </summary>
        private static ConcurrentDictionary<string, List<string>> _cacheHospitalLocationsByVista = new ConcurrentDictionary<string, List<string>>(StringComparer.InvariantCultureIgnoreCase);

        /// <summary>
        /// Sites whose whole bed list has finished loading. A site's key goes into
        /// _cacheBedsByVista before its beds are added, and the site enters this list only after
        /// the last bed. Lookups serve beds only for sites listed here.
        /// </summary>
        private static List<string> _loadedBedsCacheByVista = new List<string>();
        /// <summary>
        /// The same loaded-site marker for hospital locations, set at the end of
        /// FillHospitalLocationsByVistaCache.
        /// </summary>
        private static List<string> _loadedHospitalLocationsCacheByVista = new List<string>();

        /// <summary>
        /// Only stores the wrapper; no data is loaded until FillCache runs or a site is first
        /// looked up.
        /// </summary>
        internal EISCache(EIS.IEISWrapper EISWrapper)
        {
            _EISWrapper = EISWrapper;
        }

        /// <summary>
        /// Returns null for a missing bed id or site id, and an extension equal to the empty Guid's
        /// text also counts as missing. The first lookup for a site loads all of that site's beds.
        /// The bed is then found by id alone, so a bed with that id from another loaded site is
        /// returned as well.
        /// </summary>
        internal Bed GetBedById(string bedId, II vistaId)
        {
            if (String.IsNullOrEmpty(bedId) || vistaId == null || String.IsNullOrEmpty(vistaId.extension) || vistaId.extension.Equals(Guid.Empty.ToString()))
                return null;

            // Checked without the lock. FillBedsByVistaCache checks again under its write lock, so
            // when two callers race for an unloaded site only the first one fetches.
            if (!_cacheBedsByVista.ContainsKey(vistaId.extension))
            {
                FillBedsByVistaCache(vistaId);
            }

            // A site whose key exists but which isn't in the loaded list gives null. One example
            // is a site whose fill threw after its key was added; lookups won't fetch it again
            // until FlushCache clears the key.
            if (_loadedBedsCacheByVista.Contains(vistaId.extension, StringComparer.InvariantCultureIgnoreCase))
            {
                if (_beds.ContainsKey(bedId))
                    return _beds[bedId];
                else
                    return null;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Finds a bed by Ien within one site, after loading the site as GetBedById does. It scans
        /// every cached bed, comparing Ien exactly and the site extension without regard to case.
        /// When several beds match, which one FirstOrDefault returns depends on the dictionary's
        /// enumeration order.
        /// </summary>
        internal Bed GetBedByIenAndVista(string bedIen, II vistaId)
        {
            if (String.IsNullOrEmpty(bedIen) || vistaId == null || String.IsNullOrEmpty(vistaId.extension) || vistaId.extension.Equals(Guid.Empty.ToString()))
                return null;

            if (!_cacheBedsByVista.ContainsKey(vistaId.extension))
            {
                FillBedsByVistaCache(vistaId);
            }
            if (_loadedBedsCacheByVista.Contains(vistaId.extension, StringComparer.InvariantCultureIgnoreCase))
            {
                try
                {
                    return _beds.Values.Where(a => a.Ien == bedIen && a.VistaSite.Id.extension.Equals(vistaId.extension, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();
                }
                catch (InvalidOperationException)
                {
                    // An InvalidOperationException raised during the scan gives the same answer as
                    // no match.
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the beds for the given ids in input order and skips ids that aren't cached.
        /// Invalid input gives null, but an unloaded site gives an empty list, so callers must
        /// handle both. Each id and its extension must be non-null, because ContainsKey throws
        /// ArgumentNullException on a null key and nothing here catches it.
        /// </summary>
        internal IEnumerable<Bed> GetBedsByIds(List<II> bedsIds, II vistaId)
        {
            if (bedsIds == null || bedsIds.Count == 0 || vistaId == null || String.IsNullOrEmpty(vistaId.extension) || vistaId.extension.Equals(Guid.Empty.ToString()))
                return null;

            if (!_cacheBedsByVista.ContainsKey(vistaId.extension))
            {
                FillBedsByVistaCache(vistaId);
            }

            if (_loadedBedsCacheByVista.Contains(vistaId.extension, StringComparer.InvariantCultureIgnoreCase))
            {
                List<BMS.Facade.Data.Bed> result = new List<Bed>();
                foreach (var currentBedId in bedsIds)
                {
                    if (_beds.ContainsKey(currentBedId.extension))
                        result.Add(_beds[currentBedId.extension]);
                }
                return result;
            }
            else
            {
                return new List<Bed>();
            }
        }

        /// <summary>
        /// Ward lookups never fetch; wards arrive only through FillCache and CacheWard. CacheWard
        /// holds the write lock across its remote call, so this returns null for the whole of that
        /// call instead of waiting.
        /// </summary>
        internal Ward GetWardById(string wardId)
        {
            if (String.IsNullOrEmpty(wardId))
                return null;

            if (wardCacheLock.TryEnterReadLock(0))
            {
                try
                {
                    if (_wards.ContainsKey(wardId))
                        return _wards[wardId];
                }
                finally
                {
                    wardCacheLock.ExitReadLock();
                }
            }
            // Reached both when the id is absent and when the lock couldn't be taken, and callers
            // can't tell the two apart.
            return null;
        }

        /// <summary>
        /// Under a zero-timeout read lock, scans every cached ward for an exact Ien match on the
        /// given site, comparing the site extension without regard to case. Null means no match,
        /// invalid input or a lock that couldn't be taken at once.
        /// </summary>
        internal Ward GetWardByIenAndVista(string wardIen, II vistaId)
        {
            if (String.IsNullOrEmpty(wardIen) || vistaId == null || String.IsNullOrEmpty(vistaId.extension) || vistaId.extension.Equals(Guid.Empty.ToString()))
                return null;

            if (wardCacheLock.TryEnterReadLock(0))
            {
                try
                {
                    return _wards.Values.Where(a => a.Ien == wardIen && a.VistaSite.Id.extension.Equals(vistaId.extension, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();
                }
                finally
                {
                    wardCacheLock.ExitReadLock();
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Looks up each ward id in input order without taking the ward lock, and skips unknown
        /// ids. Null or empty input gives null. Any exception, such as one from a null id or
        /// extension, discards the partial result and returns an empty list.
        /// </summary>
        internal System.Collections.Generic.List<Ward> GetWardsByIds(System.Collections.Generic.List<MinoTia.HL7.ITS.II> wardsIds)
        {
            if (wardsIds == null || wardsIds.Count == 0)
                return null;

            try
            {
                List<Ward> result = new List<Ward>();
                foreach (var currentWardId in wardsIds)
                {
                    if (_wards.ContainsKey(currentWardId.extension))
                        result.Add(_wards[currentWardId.extension]);
                }
                return result;
            }
            catch (System.Exception)
            {
                return new List<Ward>();
            }
        }
        /// <summary>
        /// Division, facility, site, visn and region lookups read their dictionaries without a lock
        /// and never fetch. A miss returns null until FillCache or the matching Cache method adds
        /// the entry.
        /// </summary>
        internal Division GetDivisionById(string divisionId)
        {
            if (String.IsNullOrEmpty(divisionId))
                return null;

            if (_divisions.ContainsKey(divisionId))
            {
                return _divisions[divisionId];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Same pattern as GetDivisionById, over the facility dictionary.
        /// </summary>
        internal Facility GetFacilityById(string facilityId)
        {
            if (String.IsNullOrEmpty(facilityId))
                return null;

            if (_facilities.ContainsKey(facilityId))
            {
                return _facilities[facilityId];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Same pattern over the site dictionary; the key is the site's id extension, as used by
        /// the per-site bed and location loads.
        /// </summary>
        internal VistaSite GetVistaSiteById(string vistaSiteId)
        {
            if (String.IsNullOrEmpty(vistaSiteId))
                return null;

            if (_vistaSites.ContainsKey(vistaSiteId))
            {
                return _vistaSites[vistaSiteId];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Same pattern over the visn dictionary.
        /// </summary>
        internal Visn GetVisnById(string visnId)
        {
            if (String.IsNullOrEmpty(visnId))
                return null;

            if (_visns.ContainsKey(visnId))
            {
                return _visns[visnId];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Same pattern over the region dictionary.
        /// </summary>
        internal Region GetRegionById(string regionId)
        {
            if (String.IsNullOrEmpty(regionId))
                return null;

            if (_regions.ContainsKey(regionId))
            {
                return _regions[regionId];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Mirrors GetBedById for hospital locations. The first lookup for a site loads all of its
        /// locations, and the result stays null until the site is in the loaded list. The id is
        /// matched across every loaded site, not only the given one.
        /// </summary>
        internal HospitalLocation GetHospitalLocationById(string hospitalLocationId, II vistaId)
        {
            if (String.IsNullOrEmpty(hospitalLocationId) || vistaId == null || String.IsNullOrEmpty(vistaId.extension) || vistaId.extension.Equals(Guid.Empty.ToString()))
                return null;

            // Unlocked pre-check; FillHospitalLocationsByVistaCache repeats it under the hospital
            // location write lock.
            if (!_cacheHospitalLocationsByVista.ContainsKey(vistaId.extension))
            {
                FillHospitalLocationsByVistaCache(vistaId);
            }

            if (_loadedHospitalLocationsCacheByVista.Contains(vistaId.extension, StringComparer.InvariantCultureIgnoreCase))
            {
                if (_hospitalLocations.ContainsKey(hospitalLocationId))
                    return _hospitalLocations[hospitalLocationId];
                else
                    return null;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// After making sure the site is loaded, scans every cached location for an exact Ien match
        /// on the given site, comparing the site extension without regard to case. An
        /// InvalidOperationException during the scan becomes null.
        /// </summary>
        internal HospitalLocation GetHospitalLocationByIenAndVista(string hospitalLocationIen, II vistaId)
        {
            if (String.IsNullOrEmpty(hospitalLocationIen) || vistaId == null || String.IsNullOrEmpty(vistaId.extension) || vistaId.extension.Equals(Guid.Empty.ToString()))
                return null;

            if (!_cacheHospitalLocationsByVista.ContainsKey(vistaId.extension))
            {
                FillHospitalLocationsByVistaCache(vistaId);
            }
            if (_loadedHospitalLocationsCacheByVista.Contains(vistaId.extension, StringComparer.InvariantCultureIgnoreCase))
            {
                try
                {
                    return _hospitalLocations.Values.Where(a => a.Ien == hospitalLocationIen && a.VistaSite.Id.extension.Equals(vistaId.extension, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();
                }
                catch (InvalidOperationException)
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the cached locations for the given ids in input order and skips unknown ones.
        /// Invalid input gives null. An unloaded site, or an InvalidOperationException in the loop,
        /// gives an empty list.
        /// </summary>
        internal IEnumerable<HospitalLocation> GetHospitalLocationsByIds(List<II> hospitalLocationsIds, II vistaId)
        {
            if (hospitalLocationsIds == null || hospitalLocationsIds.Count == 0 || vistaId == null || String.IsNullOrEmpty(vistaId.extension) || vistaId.extension.Equals(Guid.Empty.ToString()))
                return null;

            if (!_cacheHospitalLocationsByVista.ContainsKey(vistaId.extension))
            {
                FillHospitalLocationsByVistaCache(vistaId);
            }
            if (_loadedHospitalLocationsCacheByVista.Contains(vistaId.extension, StringComparer.InvariantCultureIgnoreCase))
            {
                try
                {
                    List<BMS.Facade.Data.HospitalLocation> result = new List<HospitalLocation>();
                    foreach (var hospitalLocationId in hospitalLocationsIds)
                    {
                        if (_hospitalLocations.ContainsKey(hospitalLocationId.extension))
                            result.Add(_hospitalLocations[hospitalLocationId.extension]);
                    }

                    return result;
                }
                catch (InvalidOperationException)
                {
                    return new List<HospitalLocation>();
                }
            }
            else
            {
                return new List<HospitalLocation>();
            }
        }
        /// <summary>
        /// Returns the beds indexed under a ward, after making sure the site is loaded. The site
        /// only gates the call: the ward index is shared by all sites, so the ward's beds come back
        /// whichever site loaded them. Null means invalid input, an unloaded site or a ward with no
        /// bed entry.
        /// </summary>
        internal List<Bed> GetBedsByWard(string parentId, II vistaId)
        {
            if (String.IsNullOrEmpty(parentId) || vistaId == null || String.IsNullOrEmpty(vistaId.extension) || vistaId.extension.Equals(Guid.Empty.ToString()))
                return null;

            if (!_cacheBedsByVista.ContainsKey(vistaId.extension))
            {
                FillBedsByVistaCache(vistaId);
            }

            if (_loadedBedsCacheByVista.Contains(vistaId.extension, StringComparer.InvariantCultureIgnoreCase) && _cacheBedsByWard.ContainsKey(parentId))
            {
                // The loop iterates a copy of the shared index list, so writers adding or removing
                // ids in the original don't invalidate its enumerator.
                List<string> cachedBedsByWard = new List<string>();
                cachedBedsByWard.AddRange(_cacheBedsByWard[parentId]);
                List<BMS.Facade.Data.Bed> result = new List<BMS.Facade.Data.Bed>();
                foreach (var currentBedId in cachedBedsByWard)
                {
                    if (_beds.ContainsKey(currentBedId))
                        result.Add(_beds[currentBedId]);
                }
                cachedBedsByWard = null;
                return result;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Same steps as GetBedsByWard, over the division index. That index is built from the
        /// Division of each entry in a bed's CommentList, so a bed whose comments name divisions D1
        /// and D2 is returned for both.
        /// </summary>
        internal List<Bed> GetBedsByDivision(string parentId, II vistaId)
        {
            if (String.IsNullOrEmpty(parentId) || vistaId == null || String.IsNullOrEmpty(vistaId.extension) || vistaId.extension.Equals(Guid.Empty.ToString()))
                return null;

            if (!_cacheBedsByVista.ContainsKey(vistaId.extension))
            {
                FillBedsByVistaCache(vistaId);
            }

            if (_loadedBedsCacheByVista.Contains(vistaId.extension, StringComparer.InvariantCultureIgnoreCase) && _cacheBedsByDivision.ContainsKey(parentId))
            {
                List<string> cachedBedsByWard = new List<string>();
                cachedBedsByWard.AddRange(_cacheBedsByDivision[parentId]);
                List<BMS.Facade.Data.Bed> result = new List<BMS.Facade.Data.Bed>();
                foreach (var currentBedId in cachedBedsByWard)
                {
                    if (_beds.ContainsKey(currentBedId))
                        result.Add(_beds[currentBedId]);
                }
                cachedBedsByWard = null;
                return result;
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Returns every bed indexed under the site, loading the site first if needed.
        /// FillBedsByVistaCache lists each bed under the site it was asked for, not the bed's own
        /// VistaSite.
        /// </summary>
        internal List<Bed> GetBedsByVista(II vistaId)
        {
            if (vistaId == null || String.IsNullOrEmpty(vistaId.extension) || vistaId.extension.Equals(Guid.Empty.ToString()))
                return null;

            if (!_cacheBedsByVista.ContainsKey(vistaId.extension))
            {
                FillBedsByVistaCache(vistaId);
            }

            if (_loadedBedsCacheByVista.Contains(vistaId.extension, StringComparer.InvariantCultureIgnoreCase))
            {
                try
                {
                    List<string> cachedBedsByWard = new List<string>();
                    cachedBedsByWard.AddRange(_cacheBedsByVista[vistaId.extension]);
                    List<Bed> result = new List<Bed>();
                    foreach (var currentBedId in cachedBedsByWard)
                    {
                        if (_beds.ContainsKey(currentBedId))
                            result.Add(_beds[currentBedId]);
                    }
                    cachedBedsByWard = null;
                    return result;
                }
                catch (KeyNotFoundException)
                {
                    // The site's entry can disappear between the loaded check and the indexer, for
                    // instance when FlushCache runs in between, and that case returns null.
                    return null;
                }
                catch (InvalidOperationException)
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the wards indexed under a division, read under a zero-timeout read lock.
        /// FillCache gives every division it loaded an entry, possibly empty, so an empty list
        /// means a known division with no wards. Null means an unknown division, an empty id or a
        /// lock that couldn't be taken at once.
        /// </summary>
        internal List<Ward> GetWardsByDivision(string parentId)
        {
            if (String.IsNullOrEmpty(parentId))
                return null;

            if (wardCacheLock.TryEnterReadLock(0))
            {
                try
                {
                    if (_cacheWardsByDivision.ContainsKey(parentId))
                    {
                        List<Ward> result = new List<Ward>();
                        foreach (string wardId in _cacheWardsByDivision[parentId])
                        {
                            if (_wards.ContainsKey(wardId))
                            {
                                result.Add(_wards[wardId]);
                            }
                        }
                        return result;
                    }
                    else
                    {
                        return null;
                    }
                }
                finally
                {
                    wardCacheLock.ExitReadLock();
                }
            }
            return null;
        }

        /// <summary>
        /// Same as GetWardsByDivision, over the by-site index. A site gets an entry only once some
        /// ward names it, so a site without wards gives null rather than an empty list.
        /// </summary>
        internal List<Ward> GetWardsByVistaSite(string parentId)
        {
            if (String.IsNullOrEmpty(parentId))
                return null;

            if (wardCacheLock.TryEnterReadLock(0))
            {
                try
                {
                    if (_cacheWardsByVista.ContainsKey(parentId))
                    {
                        List<Ward> result = new List<Ward>();
                        foreach (string wardId in _cacheWardsByVista[parentId])
                        {
                            if (_wards.ContainsKey(wardId))
                            {
                                result.Add(_wards[wardId]);
                            }
                        }
                        return result;
                    }
                    else
                    {
                        return null;
                    }
                }
                finally
                {
                    wardCacheLock.ExitReadLock();
                }
            }
            return null;
        }

        /// <summary>
        /// Unlike the sibling lookups, an unknown facility gives an empty list rather than null;
        /// null comes only from an empty id.
        /// </summary>
        internal List<Division> GetDivisionsByFacility(string parentId)
        {
            if (String.IsNullOrEmpty(parentId))
                return null;

            List<Division> result = new List<Division>();
            if (_cacheDivisionsByFacility.ContainsKey(parentId))
            {
                foreach (string divisionId in _cacheDivisionsByFacility[parentId])
                {
                    if (_divisions.ContainsKey(divisionId))
                    {
                        result.Add(_divisions[divisionId]);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the facilities indexed under a site, or null when the site has no entry. Reads
        /// without any lock.
        /// </summary>
        internal List<Facility> GetFacilitiesByVistaSite(string parentId)
        {
            if (String.IsNullOrEmpty(parentId))
                return null;

            if (_cacheFacilitiesByVista.ContainsKey(parentId))
            {
                List<Facility> result = new List<Facility>();
                foreach (string facilityId in _cacheFacilitiesByVista[parentId])
                {
                    if (_facilities.ContainsKey(facilityId))
                    {
                        result.Add(_facilities[facilityId]);
                    }
                }
                return result;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Walks the visn's sites through the site index and concatenates each site's facilities.
        /// Example: a visn with site A holding F1 and F2, and site B with no facility entry, gives
        /// [F1, F2], because B's null result is skipped. A visn with no index entry gives null.
        /// </summary>
        internal List<Facility> GetFacilitiesByVisn(string parentId)
        {
            if (String.IsNullOrEmpty(parentId))
                return null;

            if (_cacheVistaSitesByVisn.ContainsKey(parentId))
            {
                List<Facility> result = new List<Facility>();
                foreach (string vistaSiteId in _cacheVistaSitesByVisn[parentId])
                {
                    List<Facility> vistaSiteFacilities = GetFacilitiesByVistaSite(vistaSiteId);
                    if (vistaSiteFacilities != null)
                        result.AddRange(vistaSiteFacilities);
                }
                return result;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the sites indexed under a visn, skipping ids no longer in the site dictionary,
        /// or null when the visn has no entry.
        /// </summary>
        internal List<VistaSite> GetVistaSitesByVisn(string parentId)
        {
            if (String.IsNullOrEmpty(parentId))
                return null;

            if (_cacheVistaSitesByVisn.ContainsKey(parentId))
            {
                List<VistaSite> result = new List<VistaSite>();
                foreach (string vistaSiteId in _cacheVistaSitesByVisn[parentId])
                {
                    if (_vistaSites.ContainsKey(vistaSiteId))
                        result.Add(_vistaSites[vistaSiteId]);
                }
                return result;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Same pattern as GetVistaSitesByVisn, one level up: the visns indexed under a region.
        /// </summary>
        internal List<Visn> GetVisnsByRegion(string parentId)
        {
            if (String.IsNullOrEmpty(parentId))
                return null;

            if (_cacheVisnsByRegion.ContainsKey(parentId))
            {
                List<Visn> result = new List<Visn>();
                foreach (string visnId in _cacheVisnsByRegion[parentId])
                {
                    if (_visns.ContainsKey(visnId))
                        result.Add(_visns[visnId]);
                }
                return result;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns every location indexed under the site, loading the site on first use, and copies
        /// the index list before the loop as GetBedsByWard does. Gives null for invalid input or
        /// for a site that hasn't finished loading.
        /// </summary>
        internal List<HospitalLocation> GetHospitalLocationsByVista(II vistaId)
        {
            if (vistaId == null || String.IsNullOrEmpty(vistaId.extension) || vistaId.extension.Equals(Guid.Empty.ToString()))
                return null;

            if (!_cacheHospitalLocationsByVista.ContainsKey(vistaId.extension))
            {
                FillHospitalLocationsByVistaCache(vistaId);
            }

            if (_loadedHospitalLocationsCacheByVista.Contains(vistaId.extension, StringComparer.InvariantCultureIgnoreCase))
            {
                List<string> cachedLocationsByVista = new List<string>();
                cachedLocationsByVista.AddRange(_cacheHospitalLocationsByVista[vistaId.extension]);
                List<HospitalLocation> result = new List<HospitalLocation>();
                foreach (var currentLocationId in cachedLocationsByVista)
                {
                    if (_hospitalLocations.ContainsKey(currentLocationId))
                        result.Add(_hospitalLocations[currentLocationId]);
                }
                cachedLocationsByVista = null;
                return result;
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Returns a new list of every cached facility, or null rather than an empty list when none
        /// are cached. ConcurrentDictionary doesn't define an enumeration order, so the list order
        /// isn't fixed.
        /// </summary>
        internal List<Facility> GetFacilities()
        {
            if (_facilities != null && _facilities.Count > 0)
            {
                List<Facility> result = new List<Facility>();
                foreach (string key in _facilities.Keys)
                {
                    result.Add(_facilities[key]);
                }
                return result;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Same snapshot pattern over all cached sites, with null when there are none.
        /// </summary>
        internal List<VistaSite> GetVistaSites()
        {
            if (_vistaSites != null && _vistaSites.Count > 0)
            {
                List<VistaSite> result = new List<VistaSite>();
                foreach (string key in _vistaSites.Keys)
                {
                    result.Add(_vistaSites[key]);
                }
                return result;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Same snapshot pattern over all cached visns.
        /// </summary>
        internal List<Visn> GetVisns()
        {
            if (_visns != null && _visns.Count > 0)
            {
                List<Visn> result = new List<Visn>();
                foreach (string key in _visns.Keys)
                {
                    result.Add(_visns[key]);
                }
                return result;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Same snapshot pattern over all cached regions.
        /// </summary>
        internal List<Region> GetRegions()
        {
            if (_regions != null && _regions.Count > 0)
            {
                List<Region> result = new List<Region>();
                foreach (string key in _regions.Keys)
                {
                    result.Add(_regions[key]);
                }
                return result;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Fetches the domain list once and returns the cached list object itself. It fetches only
        /// while the field is null. FlushCache empties the list without nulling it, so after a
        /// flush this returns an empty list until FillCache reloads it.
        /// </summary>
        internal List<string> GetDomains()
        {
            if (_cacheDomains == null)
                _cacheDomains = _EISWrapper.GetDomains().ToList();

            return _cacheDomains;
        }

        /// <summary>
        /// Rebuilds the place hierarchy: it flushes every group, then loads domains, regions,
        /// visns, sites, facilities, divisions and wards in that order under the shared write lock.
        /// Each record is indexed under its parent's id. Beds and hospital locations are not loaded
        /// here; they return per site on the next lookup. Any exception is logged and swallowed, so
        /// the tiers loaded before it stay and the later ones stay empty.
        /// </summary>
        internal void FillCache()
        {
            // Called before the shared lock is taken because FlushCache takes that lock itself.
            // The lock is not recursive, so nesting the two would throw.
            FlushCache();

            cacheLock.EnterWriteLock();
            BmsLogger _logger = new BmsLogger("FillCache EIS: ");
            try
            {
                _logger.LogInformation("Started fillCache");
                {
                    _cacheDomains = _EISWrapper.GetDomains().ToList();

                    // Needs at least one region. With none, regions[0] throws and the catch below
                    // logs it, leaving every tier after domains empty.
                    var regions = _EISWrapper.GetPlaces(new Region()).Cast<Region>().ToList();
                    var region_root = regions[0].Id.root;
                    foreach (var record in regions)
                    {
                        // TryAdd keeps the first record when two share an id extension, compared
                        // without regard to case.
                        _regions.TryAdd(record.Id.extension, record);
                    }
                    regions = null;
                    _logger.LogInformation("Loaded regions in cache");

                    // Lookups of regions, visns, sites, facilities and divisions take no lock, so
                    // while this runs they see the tiers fill in one after another.
                    var visns = _EISWrapper.GetPlaces(new Visn()).Cast<Visn>().ToList();

                    foreach (var record in visns)
                    {
                        _visns.TryAdd(record.Id.extension, record);

                        // ContainsKey then TryAdd creates a parent's list the first time that
                        // parent is seen, and the following Add appends to whichever list is
                        // stored.
                        if (!_cacheVisnsByRegion.ContainsKey(record.Region.Id.extension))
                        {
                            _cacheVisnsByRegion.TryAdd(record.Region.Id.extension, new List<string>());
                        }
                        _cacheVisnsByRegion[record.Region.Id.extension].Add(record.Id.extension);
                    }
                    visns = null;
                    _logger.LogInformation("Loaded visns in cache");

                    // Sites are indexed under their visn; GetVistaSitesByVisn and
                    // GetFacilitiesByVisn read that index.
                    var vistaSites = _EISWrapper.GetPlaces(new VistaSite()).Cast<VistaSite>().ToList();
                    foreach (var record in vistaSites)
                    {
                        _vistaSites.TryAdd(record.Id.extension, record);

                        if (!_cacheVistaSitesByVisn.ContainsKey(record.Visn.Id.extension))
                        {
                            _cacheVistaSitesByVisn.TryAdd(record.Visn.Id.extension, new List<string>());
                        }
                        _cacheVistaSitesByVisn[record.Visn.Id.extension].Add(record.Id.extension);
                    }
                    vistaSites = null;
                    _logger.LogInformation("Loaded vista sites in cache");

                    // Facilities are indexed under their site for GetFacilitiesByVistaSite.
                    var facilities = _EISWrapper.GetPlaces(new Facility()).Cast<Facility>().ToList();
                    foreach (var record in facilities)
                    {
                        _facilities.TryAdd(record.Id.extension, record);

                        if (!_cacheFacilitiesByVista.ContainsKey(record.VistaSite.Id.extension))
                        {
                            _cacheFacilitiesByVista.TryAdd(record.VistaSite.Id.extension, new List<string>());
                        }
                        _cacheFacilitiesByVista[record.VistaSite.Id.extension].Add(record.Id.extension);
                    }
                    facilities = null;
                    _logger.LogInformation("Loaded facilities in cache");

                    // Divisions are indexed under their facility for GetDivisionsByFacility.
                    var divisions = _EISWrapper.GetPlaces(new Division()).Cast<Division>().ToList();
                    foreach (var record in divisions)
                    {
                        _divisions.TryAdd(record.Id.extension, record);

                        if (!_cacheDivisionsByFacility.ContainsKey(record.Facility.Id.extension))
                        {
                            _cacheDivisionsByFacility.TryAdd(record.Facility.Id.extension, new List<string>());
                        }
                        _cacheDivisionsByFacility[record.Facility.Id.extension].Add(record.Id.extension);
                    }
                    divisions = null;
                    _logger.LogInformation("Loaded divisions in cache");

                    // Wards are fetched before the ward lock is taken, so ward lookups are turned
                    // away only during the in-memory indexing, not during the remote call.
                    var wards = _EISWrapper.GetPlaces(new Ward()).Cast<Ward>().ToList();
                    // The ward dictionary and its indexes belong to the ward lock, which their
                    // readers and other writers take.
                    wardCacheLock.EnterWriteLock();
                    try
                    {
                        foreach (var record in wards)
                        {
                            _wards.TryAdd(record.Id.extension, record);

                            if (!_cacheWardsByVista.ContainsKey(record.VistaSite.Id.extension))
                            {
                                _cacheWardsByVista.TryAdd(record.VistaSite.Id.extension, new List<string>());
                            }
                            _cacheWardsByVista[record.VistaSite.Id.extension].Add(record.Id.extension);
                        }
                        // Built after all divisions are loaded by testing every ward's
                        // DivisionList against each division id, without regard to case. Example:
                        // with divisions D1 and D2, ward W1 listing D1 and W2 listing D1 and D2,
                        // the index becomes D1: [W1, W2], D2: [W2]. Every division gets an entry,
                        // empty if no ward names it.
                        foreach (var id in _divisions.Keys)
                        {
                            _cacheWardsByDivision.TryAdd(id, wards.Where(a => a.DivisionList != null && a.DivisionList.Where(b => b.Id.extension.Equals(id, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault() != null).Select(c => c.Id.extension).ToList());
                        }
                    }
                    finally
                    {
                        wardCacheLock.ExitWriteLock();
                    }

                    wards = null;
                    _logger.LogInformation("Loaded wards in cache");
                    _logger.LogInformation("Finished fillCache");
                }
            }
            catch (Exception ex)
            {
                // Only logged; callers get no exception and can't tell a partial fill from a full
                // one.
                _logger.LogError(ex.ToString());
            }
            finally
            {
                cacheLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Refreshes one bed from the wrapper, fetching it before taking any lock. If the bed's
        /// site was never loaded, the whole site is loaded instead and the fetched record is used
        /// only to find the site. Otherwise the bed replaces its cached copy and is re-indexed
        /// under the bed write lock.
        /// </summary>
        internal void CacheBed(II id)
        {
            var tmpBed = _EISWrapper.GetEntityById(new Bed { Id = id });
            var remoteEntity = Translator.TranslateBed(tmpBed);

            //fill the whole cache for Bed if not loaded
            if (!_cacheBedsByVista.ContainsKey(remoteEntity.VistaSite.Id.extension))
            {
                FillBedsByVistaCache(remoteEntity.VistaSite.Id);
            }
            else
            {
                bedCacheLock.EnterWriteLock();
                try
                {
                    // A flush since the check above leaves the site to be loaded whole by its next
                    // lookup.
                    if (!_cacheBedsByVista.ContainsKey(remoteEntity.VistaSite.Id.extension))
                        return;

                    //remove all records of id by WardList
                    if (_beds.ContainsKey(remoteEntity.Id.extension))
                    {
                        _beds[remoteEntity.Id.extension] = remoteEntity;
                    }
                    else
                    {
                        _beds.TryAdd(remoteEntity.Id.extension, remoteEntity);
                    }
                    // The bed leaves every ward list and then joins each ward it names now, so a
                    // bed moved from W1 to W2 ends up only under W2. Each call walks every ward
                    // key.
                    foreach (var wardId in _cacheBedsByWard.Keys)
                        _cacheBedsByWard[wardId].Remove(remoteEntity.Id.extension);

                    if (remoteEntity.WardList != null && remoteEntity.WardList.Count > 0)
                    {
                        foreach (var warditem in remoteEntity.WardList)
                        {
                            if (!_cacheBedsByWard.ContainsKey(warditem.Id.extension))
                            {
                                _cacheBedsByWard.TryAdd(warditem.Id.extension, new List<string>());
                            }
                            _cacheBedsByWard[warditem.Id.extension].Add(remoteEntity.Id.extension);
                        }
                    }

                    //remove all records of id by CommentList
                    foreach (var divisionId in _cacheBedsByDivision.Keys)
                        _cacheBedsByDivision[divisionId].Remove(remoteEntity.Id.extension);

                    // Division membership is rebuilt the same way: the bed is removed from every
                    // division list above, then added under the Division of each CommentList
                    // entry.
                    if (remoteEntity.CommentList != null && remoteEntity.CommentList.Count > 0)
                    {
                        foreach (var comment in remoteEntity.CommentList)
                        {
                            if (!_cacheBedsByDivision.ContainsKey(comment.Division.Id.extension))
                            {
                                _cacheBedsByDivision.TryAdd(comment.Division.Id.extension, new List<string>());
                            }
                            _cacheBedsByDivision[comment.Division.Id.extension].Add(remoteEntity.Id.extension);
                        }
                    }

                    // The site list is appended only when the id is new, so refreshing a known bed
                    // doesn't list it twice.
                    if (!_cacheBedsByVista[remoteEntity.VistaSite.Id.extension].Contains(remoteEntity.Id.extension))
                        _cacheBedsByVista[remoteEntity.VistaSite.Id.extension].Add(remoteEntity.Id.extension);
                }

                finally
                {
                    bedCacheLock.ExitWriteLock();
                }
            }
        }

        /// <summary>
        /// Loads every bed of one site with a single remote call and indexes each bed by ward, by
        /// comment division and under the requested site. The whole load, remote call included,
        /// runs under the bed write lock, so other bed writers and fills for any site wait for it.
        /// Bed lookups take no lock and may read while it runs.
        /// </summary>
        private void FillBedsByVistaCache(II vistaId)
        {
            bedCacheLock.EnterWriteLock();
            try
            {
                //fill the whole cache for Bed by VistaSite if not loaded
                if (!_cacheBedsByVista.ContainsKey(vistaId.extension))
                {
                    // Fetched before the site key is added, so if this call throws, the site stays
                    // unloaded and the next lookup tries again.
                    List<Bed> remoteEntities = _EISWrapper.GetBedsByVistaTrait(vistaId);

                    // Drops any earlier loaded mark so the site counts as loaded only once the
                    // loop below has finished.
                    if (_loadedBedsCacheByVista.Contains(vistaId.extension, StringComparer.InvariantCultureIgnoreCase))
                        _loadedBedsCacheByVista.Remove(vistaId.extension);

                    // Added before the loop so lookups racing with this fill skip a second fill.
                    // They still get nothing for the site until the loaded mark is set at the end.
                    _cacheBedsByVista.TryAdd(vistaId.extension, new List<string>());

                    foreach (var remoteEntity in remoteEntities)
                    {
                        //remove all records of id by WardList
                        if (_beds.ContainsKey(remoteEntity.Id.extension))
                        {
                            _beds[remoteEntity.Id.extension] = remoteEntity;
                        }
                        else
                        {
                            _beds.TryAdd(remoteEntity.Id.extension, remoteEntity);
                        }
                        // Each bed is removed from every ward list before joining the wards it
                        // names. Because this walks all ward keys once per bed, a site of 500 beds
                        // with 40 wards already indexed costs about 500 × 40 = 20,000 list
                        // removals.
                        foreach (var wardId in _cacheBedsByWard.Keys)
                            _cacheBedsByWard[wardId].Remove(remoteEntity.Id.extension);

                        if (remoteEntity.WardList != null && remoteEntity.WardList.Count > 0)
                        {
                            foreach (var warditem in remoteEntity.WardList)
                            {
                                if (!_cacheBedsByWard.ContainsKey(warditem.Id.extension))
                                {
                                    _cacheBedsByWard.TryAdd(warditem.Id.extension, new List<string>());
                                }
                                _cacheBedsByWard[warditem.Id.extension].Add(remoteEntity.Id.extension);
                            }
                        }

                        //remove all records of id by CommentList
                        foreach (var divisionId in _cacheBedsByDivision.Keys)
                            _cacheBedsByDivision[divisionId].Remove(remoteEntity.Id.extension);

                        if (remoteEntity.CommentList != null && remoteEntity.CommentList.Count > 0)
                        {
                            foreach (var comment in remoteEntity.CommentList)
                            {
                                if (!_cacheBedsByDivision.ContainsKey(comment.Division.Id.extension))
                                {
                                    _cacheBedsByDivision.TryAdd(comment.Division.Id.extension, new List<string>());
                                }
                                _cacheBedsByDivision[comment.Division.Id.extension].Add(remoteEntity.Id.extension);
                            }
                        }

                        // Listed under the requested site's key, whatever the bed's own VistaSite
                        // says.
                        _cacheBedsByVista[vistaId.extension].Add(remoteEntity.Id.extension);
                    }

                    if (!_loadedBedsCacheByVista.Contains(vistaId.extension, StringComparer.InvariantCultureIgnoreCase))
                    {
                        // Set last; only from here on do lookups for this site return beds.
                        _loadedBedsCacheByVista.Add(vistaId.extension);
                    }
                    remoteEntities = null;
                }
            }
            finally
            {
                bedCacheLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Refreshes one ward from the wrapper and re-indexes it by division and by site. The
        /// remote fetch runs inside the ward write lock, so ward lookups return null for its whole
        /// duration.
        /// </summary>
        internal void CacheWard(II id)
        {
            wardCacheLock.EnterWriteLock();
            try
            {
                var tmpWard = _EISWrapper.GetEntityById(new Ward { Id = id });
                var remoteEntity = Translator.TranslateWard(tmpWard);

                // ContainsKey followed by either the indexer or TryAdd amounts to an
                // insert-or-replace of the cached ward.
                if (_wards.ContainsKey(remoteEntity.Id.extension))
                {
                    _wards[remoteEntity.Id.extension] = remoteEntity;
                }
                else
                {
                    _wards.TryAdd(remoteEntity.Id.extension, remoteEntity);
                }

                //remove all records of id by DivisionList
                foreach (var divisionId in _cacheWardsByDivision.Keys)
                    _cacheWardsByDivision[divisionId].Remove(remoteEntity.Id.extension);

                // After the removal from every division list above, the ward joins each division
                // in its DivisionList, creating lists as needed. A ward whose DivisionList is null
                // or empty ends up in no division list.
                if (remoteEntity.DivisionList != null && remoteEntity.DivisionList.Count > 0)
                {
                    foreach (var division in remoteEntity.DivisionList)
                    {
                        if (!_cacheWardsByDivision.ContainsKey(division.Id.extension))
                        {
                            _cacheWardsByDivision.TryAdd(division.Id.extension, new List<string>());
                        }
                        _cacheWardsByDivision[division.Id.extension].Add(remoteEntity.Id.extension);
                    }
                }

                //remove all records of id by VistaSite
                // Removing from every site and then adding keeps exactly one copy of the id, under
                // its current site.
                foreach (var vistaId in _cacheWardsByVista.Keys)
                    _cacheWardsByVista[vistaId].Remove(remoteEntity.Id.extension);

                // A ward whose site id is null, empty or equal to the empty Guid's text stays in
                // the dictionary but is listed under no site.
                if (remoteEntity.VistaSite != null && remoteEntity.VistaSite.Id != null && !String.IsNullOrEmpty(remoteEntity.VistaSite.Id.extension) && remoteEntity.VistaSite.Id.extension != Guid.Empty.ToString())
                {
                    if (!_cacheWardsByVista.ContainsKey(remoteEntity.VistaSite.Id.extension))
                    {
                        _cacheWardsByVista.TryAdd(remoteEntity.VistaSite.Id.extension, new List<string>());
                    }
                    _cacheWardsByVista[remoteEntity.VistaSite.Id.extension].Add(remoteEntity.Id.extension);
                }
            }
            finally
            {
                wardCacheLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Refreshes one division under the shared write lock, with the remote fetch inside it.
        /// Ward and bed indexes by division are not touched.
        /// </summary>
        internal void CacheDivision(II id)
        {
            cacheLock.EnterWriteLock();
            try
            {
                var tmpDivision = _EISWrapper.GetEntityById(new Division { Id = id });
                var remoteEntity = Translator.TranslateDivision(tmpDivision);

                if (_divisions.ContainsKey(remoteEntity.Id.extension))
                {
                    _divisions[remoteEntity.Id.extension] = remoteEntity;
                }
                else
                {
                    _divisions.TryAdd(remoteEntity.Id.extension, remoteEntity);
                }
                // A division without a usable facility id is stored but indexed under no facility.
                if (remoteEntity.Facility != null && remoteEntity.Facility.Id != null && !String.IsNullOrEmpty(remoteEntity.Facility.Id.extension) && remoteEntity.Facility.Id.extension != Guid.Empty.ToString())
                {
                    //remove all records of id by Facility
                    if (!_cacheDivisionsByFacility.ContainsKey(remoteEntity.Facility.Id.extension))
                    {
                        _cacheDivisionsByFacility.TryAdd(remoteEntity.Facility.Id.extension, new List<string>());
                    }
                    else
                    {
                        // Removing before the Add below leaves exactly one copy of the id in this
                        // facility's list. A new list needs no removal.
                        _cacheDivisionsByFacility[remoteEntity.Facility.Id.extension].Remove(remoteEntity.Id.extension);
                    }
                    _cacheDivisionsByFacility[remoteEntity.Facility.Id.extension].Add(remoteEntity.Id.extension);
                }
            }
            finally
            {
                cacheLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Same steps as CacheDivision, for a facility and the list of its site.
        /// </summary>
        internal void CacheFacility(II id)
        {
            cacheLock.EnterWriteLock();
            try
            {
                var tmpFacility = _EISWrapper.GetEntityById(new Facility { Id = id });
                var remoteEntity = Translator.TranslateFacility(tmpFacility);

                if (_facilities.ContainsKey(remoteEntity.Id.extension))
                {
                    _facilities[remoteEntity.Id.extension] = remoteEntity;
                }
                else
                {
                    _facilities.TryAdd(remoteEntity.Id.extension, remoteEntity);
                }

                if (remoteEntity.VistaSite != null && remoteEntity.VistaSite.Id != null && !String.IsNullOrEmpty(remoteEntity.VistaSite.Id.extension) && remoteEntity.VistaSite.Id.extension != Guid.Empty.ToString())
                {
                    //remove all records of id by VistaSite
                    if (!_cacheFacilitiesByVista.ContainsKey(remoteEntity.VistaSite.Id.extension))
                    {
                        _cacheFacilitiesByVista.TryAdd(remoteEntity.VistaSite.Id.extension, new List<string>());
                    }
                    else
                    {
                        _cacheFacilitiesByVista[remoteEntity.VistaSite.Id.extension].Remove(remoteEntity.Id.extension);
                    }
                    _cacheFacilitiesByVista[remoteEntity.VistaSite.Id.extension].Add(remoteEntity.Id.extension);
                }
            }
            finally
            {
                cacheLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Same steps as CacheDivision, for a site and the list of its visn.
        /// </summary>
        internal void CacheVistaSite(II id)
        {
            cacheLock.EnterWriteLock();
            try
            {
                var tmpVistaSite = _EISWrapper.GetEntityById(new VistaSite { Id = id });
                var remoteEntity = Translator.TranslateVistaSite(tmpVistaSite);

                if (_vistaSites.ContainsKey(remoteEntity.Id.extension))
                {
                    _vistaSites[remoteEntity.Id.extension] = remoteEntity;
                }
                else
                {
                    _vistaSites.TryAdd(remoteEntity.Id.extension, remoteEntity);
                }

                if (remoteEntity.Visn != null && remoteEntity.Visn.Id != null && !String.IsNullOrEmpty(remoteEntity.Visn.Id.extension) && remoteEntity.Visn.Id.extension != Guid.Empty.ToString())
                {
                    //remove all records of id by Visn
                    if (!_cacheVistaSitesByVisn.ContainsKey(remoteEntity.Visn.Id.extension))
                    {
                        _cacheVistaSitesByVisn.TryAdd(remoteEntity.Visn.Id.extension, new List<string>());
                    }
                    else
                    {
                        _cacheVistaSitesByVisn[remoteEntity.Visn.Id.extension].Remove(remoteEntity.Id.extension);
                    }
                    _cacheVistaSitesByVisn[remoteEntity.Visn.Id.extension].Add(remoteEntity.Id.extension);
                }
            }
            finally
            {
                cacheLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Same steps as CacheDivision, for a visn and the list of its region.
        /// </summary>
        internal void CacheVisn(II id)
        {
            cacheLock.EnterWriteLock();
            try
            {
                var tmpVisn = _EISWrapper.GetEntityById(new Visn { Id = id });
                var remoteEntity = Translator.TranslateVisn(tmpVisn);

                if (_visns.ContainsKey(remoteEntity.Id.extension))
                {
                    _visns[remoteEntity.Id.extension] = remoteEntity;
                }
                else
                {
                    _visns.TryAdd(remoteEntity.Id.extension, remoteEntity);
                }

                if (remoteEntity.Region != null && remoteEntity.Region.Id != null && !String.IsNullOrEmpty(remoteEntity.Region.Id.extension) && remoteEntity.Region.Id.extension != Guid.Empty.ToString())
                {
                    //remove all records of id by Region
                    if (!_cacheVisnsByRegion.ContainsKey(remoteEntity.Region.Id.extension))
                    {
                        _cacheVisnsByRegion.TryAdd(remoteEntity.Region.Id.extension, new List<string>());
                    }
                    else
                    {
                        _cacheVisnsByRegion[remoteEntity.Region.Id.extension].Remove(remoteEntity.Id.extension);
                    }
                    _cacheVisnsByRegion[remoteEntity.Region.Id.extension].Add(remoteEntity.Id.extension);
                }
            }
            finally
            {
                cacheLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Regions have no parent index, so refreshing one only replaces its dictionary entry,
        /// still under the shared write lock.
        /// </summary>
        internal void CacheRegion(II id)
        {
            cacheLock.EnterWriteLock();
            try
            {
                var tmpRegion = _EISWrapper.GetEntityById(new Region { Id = id });
                var remoteEntity = Translator.TranslateRegion(tmpRegion);

                if (_regions.ContainsKey(remoteEntity.Id.extension))
                {
                    _regions[remoteEntity.Id.extension] = remoteEntity;
                }
                else
                {
                    _regions.TryAdd(remoteEntity.Id.extension, remoteEntity);
                }
            }
            finally
            {
                cacheLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Refreshes one hospital location, fetching it before any lock is taken. If its site was
        /// never loaded, the whole site is loaded instead. Otherwise the location replaces its
        /// cached copy under the hospital location write lock and is added to its site list if
        /// absent.
        /// </summary>
        internal void CacheHospitalLocation(II id)
        {
            var tmpLocation = _EISWrapper.GetEntityById(new HospitalLocation { Id = id });
            var remoteEntity = Translator.TranslateHospitalLocation(tmpLocation);

            //fill the whole cache for hospitalLocation if not loaded
            if (!_cacheHospitalLocationsByVista.ContainsKey(remoteEntity.VistaSite.Id.extension))
            {
                FillHospitalLocationsByVistaCache(remoteEntity.VistaSite.Id);
            }
            else
            {
                hlCacheLock.EnterWriteLock();
                try
                {
                    if (_hospitalLocations.ContainsKey(remoteEntity.Id.extension))
                    {
                        _hospitalLocations[remoteEntity.Id.extension] = remoteEntity;
                    }
                    else
                    {
                        _hospitalLocations.TryAdd(remoteEntity.Id.extension, remoteEntity);
                    }

                    if (!_cacheHospitalLocationsByVista[remoteEntity.VistaSite.Id.extension].Contains(remoteEntity.Id.extension))
                        _cacheHospitalLocationsByVista[remoteEntity.VistaSite.Id.extension].Add(remoteEntity.Id.extension);
                }

                finally
                {
                    hlCacheLock.ExitWriteLock();
                }
            }
        }

        /// <summary>
        /// Loads all hospital locations of one site through GetPlaces with the site id and lists
        /// them under that site. It follows the same order as FillBedsByVistaCache: re-check under
        /// the write lock, fetch before the site key exists, and mark the site loaded only after
        /// every location is stored.
        /// </summary>
        private void FillHospitalLocationsByVistaCache(II vistaId)
        {
            hlCacheLock.EnterWriteLock();
            try
            {
                //fill the whole cache for hospitalLocation by VistaSite if not loaded
                if (!_cacheHospitalLocationsByVista.ContainsKey(vistaId.extension))
                {
                    List<HospitalLocation> remoteEntities = _EISWrapper.GetPlaces(new HospitalLocation(), vistaId).Cast<HospitalLocation>().ToList();

                    if (_loadedHospitalLocationsCacheByVista.Contains(vistaId.extension, StringComparer.InvariantCultureIgnoreCase))
                        _loadedHospitalLocationsCacheByVista.Remove(vistaId.extension);

                    // Added before the loop so lookups racing with this fill skip a second fetch
                    // while still seeing the site as not loaded.
                    _cacheHospitalLocationsByVista.TryAdd(vistaId.extension, new List<string>());
                    foreach (var remoteEntity in remoteEntities)
                    {
                        if (_hospitalLocations.ContainsKey(remoteEntity.Id.extension))
                        {
                            _hospitalLocations[remoteEntity.Id.extension] = remoteEntity;
                        }
                        else
                        {
                            _hospitalLocations.TryAdd(remoteEntity.Id.extension, remoteEntity);
                        }


                        _cacheHospitalLocationsByVista[vistaId.extension].Add(remoteEntity.Id.extension);
                    }
                    remoteEntities = null;

                    if (!_loadedHospitalLocationsCacheByVista.Contains(vistaId.extension, StringComparer.InvariantCultureIgnoreCase))
                    {
                        _loadedHospitalLocationsCacheByVista.Add(vistaId.extension);
                    }
                }
            }
            finally
            {
                hlCacheLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Removes a bed from every bed index and then from the dictionary, all under the bed write
        /// lock. The site loop stops at the first site list that held the id. The division and ward
        /// loops visit every list, because a bed can be indexed under several. An id that isn't
        /// cached changes nothing.
        /// </summary>
        internal void RemoveCacheBed(II id)
        {
            bedCacheLock.EnterWriteLock();
            try
            {
                foreach (var vistaId in _cacheBedsByVista.Keys)
                    if (_cacheBedsByVista[vistaId].Remove(id.extension))
                        break;

                foreach (var divisionId in _cacheBedsByDivision.Keys)
                    _cacheBedsByDivision[divisionId].Remove(id.extension);

                foreach (var wardId in _cacheBedsByWard.Keys)
                    _cacheBedsByWard[wardId].Remove(id.extension);

                if (_beds.ContainsKey(id.extension))
                {
                    Bed toRemove;
                    _beds.TryRemove(id.extension, out toRemove);
                }
            }
            finally
            {
                bedCacheLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Removes a ward from the first site list holding it and from every division list, drops
        /// the ward's own bed index, then removes the ward. The beds themselves stay cached and
        /// still appear by site and by division. The bed lock is taken inside the ward lock, in the
        /// order the lock comment allows.
        /// </summary>
        internal void RemoveCacheWard(II id)
        {
            wardCacheLock.EnterWriteLock();
            try
            {
                foreach (var vistaId in _cacheWardsByVista.Keys)
                    if (_cacheWardsByVista[vistaId].Remove(id.extension))
                        break;

                foreach (var divisionId in _cacheWardsByDivision.Keys)
                    _cacheWardsByDivision[divisionId].Remove(id.extension);

                // The ward's bed index is dropped under the bed lock, so bed writers that walk the
                // ward keys never meet a key removed midway.
                RemoveIndex(bedCacheLock, _cacheBedsByWard, id.extension);

                if (_wards.ContainsKey(id.extension))
                {
                    Ward toRemove;
                    _wards.TryRemove(id.extension, out toRemove);
                }
            }
            finally
            {
                wardCacheLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Removes a division from the first facility list holding it, drops its bed and ward
        /// indexes and removes the division, all inside the shared write lock.
        /// </summary>
        internal void RemoveCacheDivision(II id)
        {
            cacheLock.EnterWriteLock();
            try
            {
                foreach (var facilityId in _cacheDivisionsByFacility.Keys)
                    if (_cacheDivisionsByFacility[facilityId].Remove(id.extension))
                        break;

                // Removes this division's bed and ward indexes, each under its own lock. It does
                // not remove the beds or wards themselves.
                RemoveIndex(bedCacheLock, _cacheBedsByDivision, id.extension);
                RemoveIndex(wardCacheLock, _cacheWardsByDivision, id.extension);
                if (_divisions.ContainsKey(id.extension))
                {
                    Division toRemove;
                    _divisions.TryRemove(id.extension, out toRemove);
                }
            }
            finally
            {
                cacheLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Drops the key's entry from a by-parent index under the write lock of the index's group.
        /// </summary>
        private static void RemoveIndex(System.Threading.ReaderWriterLockSlim indexLock, ConcurrentDictionary<string, List<string>> index, string key)
        {
            // Each call takes and releases its own lock. The caller must not already hold
            // indexLock, which isn't recursive and would throw.
            indexLock.EnterWriteLock();
            try
            {
                List<string> toRemove;
                // A key that isn't present is simply ignored.
                index.TryRemove(key, out toRemove);
            }
            finally
            {
                indexLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Removes a location from the first site list holding it and from the dictionary under the
        /// hospital location lock. The site keeps its loaded mark, so lookups of this id return
        /// null until it is re-cached or the cache is flushed.
        /// </summary>
        internal void RemoveCacheHospitalLocation(II id)
        {
            hlCacheLock.EnterWriteLock();
            try
            {
                foreach (var vistaId in _cacheHospitalLocationsByVista.Keys)
                    if (_cacheHospitalLocationsByVista[vistaId].Remove(id.extension))
                        break;

                if (_hospitalLocations.ContainsKey(id.extension))
                {
                    HospitalLocation toRemove;
                    _hospitalLocations.TryRemove(id.extension, out toRemove);
                }
            }
            finally
            {
                hlCacheLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Empties every group, each under its own write lock taken and released in turn: beds,
        /// wards, hospital locations, then the shared group. A reader between steps can see some
        /// groups empty while others are still full. Clearing the site keys and loaded lists makes
        /// the next bed or location lookup fetch its site again.
        /// </summary>
        internal void FlushCache()
        {
            bedCacheLock.EnterWriteLock();
            try
            {
                if (_beds != null) _beds.Clear();
                if (_cacheBedsByWard != null) _cacheBedsByWard.Clear();
                if (_cacheBedsByDivision != null) _cacheBedsByDivision.Clear();
                if (_cacheBedsByVista != null) _cacheBedsByVista.Clear();
                _loadedBedsCacheByVista.Clear();
            }
            finally
            {
                bedCacheLock.ExitWriteLock();
            }

            wardCacheLock.EnterWriteLock();
            try
            {
                if (_wards != null) _wards.Clear();
                if (_cacheWardsByDivision != null) _cacheWardsByDivision.Clear();
                if (_cacheWardsByVista != null) _cacheWardsByVista.Clear();
            }
            finally
            {
                wardCacheLock.ExitWriteLock();
            }

            hlCacheLock.EnterWriteLock();
            try
            {
                if (_hospitalLocations != null) _hospitalLocations.Clear();
                if (_cacheHospitalLocationsByVista != null) _cacheHospitalLocationsByVista.Clear();
                _loadedHospitalLocationsCacheByVista.Clear();
            }
            finally
            {
                hlCacheLock.ExitWriteLock();
            }

            cacheLock.EnterWriteLock();
            try
            {
                if (_divisions != null) _divisions.Clear();
                if (_facilities != null) _facilities.Clear();
                if (_vistaSites != null) _vistaSites.Clear();
                if (_visns != null) _visns.Clear();
                if (_regions != null) _regions.Clear();
                if (_cacheDomains != null) _cacheDomains.Clear();

                if (_cacheDivisionsByFacility != null) _cacheDivisionsByFacility.Clear();
                if (_cacheFacilitiesByVista != null) _cacheFacilitiesByVista.Clear();
                if (_cacheVistaSitesByVisn != null) _cacheVistaSitesByVisn.Clear();
                if (_cacheVisnsByRegion != null) _cacheVisnsByRegion.Clear();
            }
            finally
            {
                cacheLock.ExitWriteLock();
            }
        }
    }
}
