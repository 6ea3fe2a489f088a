/*
 * Queries places in the registry, creates and inactivates places and persons, finds and creates
 * hospital locations, and fills or flushes the registry cache. Every trait query goes through the
 * private GetPlaces overload, which adds the PLACE_TYPE trait, searches one entity type and turns
 * each entity back into a place of the template's kind. The public lookups by trait hold an
 * eisSemaphore slot around that call and try the local cache first where it has an entry. Creating
 * a place takes two registry calls: the entity is created first, and its roles are added
 * afterwards. Each method traces entry and exit with UTC times.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.Threading;

using MinoTia.HL7.ITS;
using MinoTia.HL7.ITS.Extension.EIS;
using MinoTia.Tracing;

using BMS.Utils;
using BMS.Facade.Data;
using BMS.Facade.Data.Util;
using BMS.ServicesWrapper.BMService;
using BMS.ServicesWrapper.Proxy.EIS;

namespace BMS.ServicesWrapper.EIS
{
    internal partial class EISWrapper : IEISWrapper
    {
        /// <summary>
        /// All places of the kind of the given place, paged from the registry.
        /// </summary>
        public IList<Place> GetPlaces(Place metadata)
        {
            // The entry time is taken in UTC and passed to both Entry and Exit, so the exit trace
            // has the start and end times of the same call.
            DateTime entryTime = DateTime.UtcNow;
            if (IWTrace.IsEntryEnabled)
                IWTrace.Entry(MethodInfo.GetCurrentMethod(), entryTime);
            try
            {
                // Hands the paging to GetBasePlaces with the wrapper's QueryClient;
                // GetPlacesUsingWindowsAuthentication passes the Windows client instead.
                return GetBasePlaces(metadata, QueryClient);
            }
            finally
            {
                // The exit trace sits in finally, so it is written when the call throws too.
                if (IWTrace.IsExitEnabled)
                    IWTrace.Exit(MethodInfo.GetCurrentMethod(), DateTime.UtcNow, entryTime);
            }
        }

        /// <summary>
        /// The places of the kind of the given place whose parent role (MBR, SDLOC or OWN) has the
        /// given parent as scoper.
        /// </summary>
        public IList<Place> GetPlaces(Place metadata, II parentId)
        {
            DateTime entryTime = DateTime.UtcNow;
            if (IWTrace.IsEntryEnabled)
                IWTrace.Entry(MethodInfo.GetCurrentMethod(), entryTime);
            try
            {
                // The list holds one role pair. Its identifier is the child kind's parent role
                // type, and its value is a role with the child kind as player and parentId as
                // scoper. For a Ward template this is SDLOC with a Division scoper; for a Facility
                // it is MBR with a VistaSite scoper.
                TraitList traitList = new TraitList() {
                    TraitManager.CreateTraitPair(metadata.GetParentRoleType(), metadata.GetParentRole(parentId))
                };
                // The private overload appends PLACE_TYPE; this path takes no eisSemaphore slot.
                return GetPlaces(metadata, traitList);
            }
            finally
            {
                if (IWTrace.IsExitEnabled)
                    IWTrace.Exit(MethodInfo.GetCurrentMethod(), DateTime.UtcNow, entryTime);
            }
        }

        /// <summary>
        /// The places of the kind of the given place that match the traits. The call is not throttled
        /// by eisSemaphore: its callers that need it hold a slot around it.
        /// </summary>
        private IList<Place> GetPlaces(Place metadata, TraitList traitList)
        {
            DateTime entryTime = DateTime.UtcNow;
            if (IWTrace.IsEntryEnabled)
                IWTrace.Entry(MethodInfo.GetCurrentMethod(), entryTime);
            try
            {
                // Adds the pair to the caller's list, so a list passed in comes back holding the
                // PLACE_TYPE pair as well.
                traitList.Add(TraitManager.CreateTraitPairForPlaceType(metadata.GetPlaceType()));
                // Searches every registry domain, but only one entity type: places for wards, beds
                // and hospital locations, and organizations for the other kinds.
                List<Entity> entityList = QueryClient.FindEntitiesByTrait(traitList, metadata.GetOutputTraits(),
                                                                          EISConstants.EIS_DOMAIN_ID_LIST,
                                                                          new List<string> { metadata.GetEntityType() });
                // Each entity becomes a new instance of the template's runtime type; the template
                // supplies only its kind, not its values.
                return entityList.Select(entity => EISExtensions.TranslateFromEntity(metadata, entity)).ToList();
            }
            finally
            {
                if (IWTrace.IsExitEnabled)
                    IWTrace.Exit(MethodInfo.GetCurrentMethod(), DateTime.UtcNow, entryTime);
            }
        }

        /// <summary>
        /// All places of the kind of the given place, paged through the Windows-authenticated client.
        /// </summary>
        private IList<Place> GetPlacesUsingWindowsAuthentication(Place metadata)
        {
            DateTime entryTime = DateTime.UtcNow;
            if (IWTrace.IsEntryEnabled)
                IWTrace.Entry(MethodInfo.GetCurrentMethod(), entryTime);
            try
            {
                // Same paging as GetPlaces(Place), through the Windows-authenticated query client
                // from the pool.
                return GetBasePlaces(metadata, EISFactory.QueryFunctionsClientWindows);
            }
            finally
            {
                if (IWTrace.IsExitEnabled)
                    IWTrace.Exit(MethodInfo.GetCurrentMethod(), DateTime.UtcNow, entryTime);
            }
        }

        /// <summary>
        /// Creates the place in the current domain and sets place.Id from the created entity; then
        /// adds its parent roles: MBR to its parent, SDLOC to each division of a ward, SDLOC to each
        /// ward of a bed and MNT to each division of the bed's wards and comments.
        /// </summary>
        private void CreatePlace(Place place)
        {
            DateTime entryTime = DateTime.UtcNow;
            if (IWTrace.IsEntryEnabled)
                IWTrace.Entry(MethodInfo.GetCurrentMethod(), entryTime);
            try
            {
                // The new entity goes into the current domain from the security wrapper, with the
                // entity type of the place's kind.
                Entity entity = new Entity
                {
                    DomainIdentifier = this.SecurityWrapper.GetCurrentDomain(),
                    EntityTypeIdentifier = place.GetEntityType()
                };
                // At this point place.Id is still null, so any OWN role added here names the place
                // as a player without ids.
                EISExtensions.TranslateToEntity(place, entity);
                // CreateEntity returns the identifier, which is stored on the entity so
                // ExtractIdentifier can build place.Id; the caller's object gets that Id.
                entity.Identifier = EntityClient.CreateEntity(entity);
                place.Id = Translator.ExtractIdentifier(entity);

                // The roles are sent once the place has its Id, so each names the place as player.
                Entity updateEntity = CopyEntityId(entity);
                // Translated again onto the entity from CopyEntityId, now that place.Id is set, so
                // the value traits and the OWN role name the place.
                EISExtensions.TranslateToEntity(place, updateEntity);
                if (place is Ward)
                {
                    // A ward gets one SDLOC role per division; a null list adds none.
                    if ((place as Ward).DivisionList != null)
                        foreach (Division division in (place as Ward).DivisionList)
                            updateEntity.TraitList.Add(CreateParentRole(place, division));
                }
                else if (place is Bed)
                {
                    Bed bed = place as Bed;
                    List<II> divisionIds = new List<II>();
                    if (bed.WardList != null)
                        foreach (Ward bedWard in bed.WardList)
                        {
                            updateEntity.TraitList.Add(CreateParentRole(bed, bedWard));
                            // Reads each ward by Id to collect its divisions, which get MNT roles
                            // further down.
                            Ward ward = GetWard(bedWard.Id);
                            if (ward != null && ward.DivisionList != null)
                                divisionIds.AddRange(ward.DivisionList.Select(a => a.Id));
                        }
                    if (bed.CommentList != null)
                        divisionIds.AddRange(bed.CommentList.Select(a => a.Division.Id));
                    // Drops repeat divisions by extension, ignoring case, and keeps the first. A
                    // division that comes both from a ward and from a comment yields one MNT role,
                    // and CreateParentRole attaches the matching comment to it.
                    foreach (II divisionId in divisionIds.GroupBy(a => a.extension, StringComparer.InvariantCultureIgnoreCase).Select(g => g.First()))
                        updateEntity.TraitList.Add(CreateParentRole(bed, new Division { Id = divisionId }));
                }
                else if (place.GetParentRoleType() == "MBR" && place.GetParent() != null && place.GetParent().Id != null)
                {
                    // Reached for VISNs, sites, facilities and divisions whose parent has an Id. A
                    // hospital location's OWN role was already added by TranslateToEntity, and a
                    // region adds nothing.
                    updateEntity.TraitList.Add(CreateParentRole(place, place.GetParent()));
                }
                // One update sends the value traits and all parent roles together.
                EntityClient.UpdateTraitValues(updateEntity);
            }
            finally
            {
                if (IWTrace.IsExitEnabled)
                    IWTrace.Exit(MethodInfo.GetCurrentMethod(), DateTime.UtcNow, entryTime);
            }
        }

        /// <summary>
        /// Sets IS_ACTIVE FALSE on the place; searches no longer find it.
        /// </summary>
        private void InactivatePlace(Place place)
        {
            DateTime entryTime = DateTime.UtcNow;
            if (IWTrace.IsEntryEnabled)
                IWTrace.Entry(MethodInfo.GetCurrentMethod(), entryTime);
            try
            {
                // Needs place.Id to be set; the entity carries only the type and the ids, and
                // false is passed as the status.
                SetEntityStatus(new Entity
                {
                    EntityTypeIdentifier = place.GetEntityType(),
                    DomainIdentifier = place.Id.root,
                    Identifier = place.Id.extension
                }, false);
            }
            finally
            {
                if (IWTrace.IsExitEnabled)
                    IWTrace.Exit(MethodInfo.GetCurrentMethod(), DateTime.UtcNow, entryTime);
            }
        }

        /// <summary>
        /// The role trait that links the child to the parent: MNT for a bed and a division (with the
        /// bed's comment for that division), else the child's parent role (MBR, SDLOC or OWN).
        /// </summary>
        private IdentifierValuePair CreateParentRole(Place child, Place parent)
        {
            DateTime entryTime = DateTime.UtcNow;
            if (IWTrace.IsEntryEnabled)
                IWTrace.Entry(MethodInfo.GetCurrentMethod(), entryTime);
            try
            {
                // A bed linked to a division gets a maintained-entity role instead of its SDLOC
                // parent role.
                if (child is Bed && parent is Division)
                {
                    List<BedComment> comments = (child as Bed).CommentList;
                    // Matches comments by division extension only, ignoring case and root, and
                    // takes the first; with no match the role carries no NameFamily text.
                    BedComment comment = (comments == null) ? null : comments.Where(a => a.Division.Id.extension.Equals(parent.Id.extension, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();
                    return new IdentifierValuePair()
                    {
                        TraitIdentifier = "MNT",
                        TraitValue = new R_MaintainedEntity()
                        {
                            Player = child.GetEntityInRole(),
                            Scoper = parent.GetEntityInRole(),
                            NameFamily = (comment == null) ? null : new ST(comment.Comment)
                        }
                    };
                }
                // Any other pair gets the child's own parent role: SDLOC for a ward under a
                // division, MBR for a facility under a site, or OWN, as an R_OwnedEntity, for a
                // hospital location under a site.
                return new IdentifierValuePair()
                {
                    TraitIdentifier = child.GetParentRoleType(),
                    TraitValue = child.GetParentRole(parent.Id)
                };
            }
            finally
            {
                if (IWTrace.IsExitEnabled)
                    IWTrace.Exit(MethodInfo.GetCurrentMethod(), DateTime.UtcNow, entryTime);
            }
        }

        /// <summary>
        /// A division by id, from the cache or else the registry.
        /// </summary>
        private Division GetDivision(II id)
        {
            DateTime entryTime = DateTime.UtcNow;
            if (IWTrace.IsEntryEnabled)
                IWTrace.Entry(MethodInfo.GetCurrentMethod(), entryTime);
            try
            {
                // The cache is looked up by id extension alone; on a miss the registry is read by
                // the full id.
                Division division = _cache.GetDivisionById(id.extension);
                if (division == null)
                    division = Translator.TranslateDivision(GetEntityById(new Division { Id = id }));
                return division;
            }
            finally
            {
                if (IWTrace.IsExitEnabled)
                    IWTrace.Exit(MethodInfo.GetCurrentMethod(), DateTime.UtcNow, entryTime);
            }
        }

        /// <summary>
        /// The domains of the registry.
        /// </summary>
        public IList<string> GetDomains()
        {
            DateTime entryTime = DateTime.UtcNow;
            if (IWTrace.IsEntryEnabled)
                IWTrace.Entry(MethodInfo.GetCurrentMethod(), entryTime);
            try
            {
                // Returns the constant domain list; no registry call is made.
                return EISConstants.EIS_DOMAIN_ID_LIST;
            }
            finally
            {
                if (IWTrace.IsExitEnabled)
                    IWTrace.Exit(MethodInfo.GetCurrentMethod(), DateTime.UtcNow, entryTime);
            }
        }

        /// <summary>
        /// The beds of a VistA site: those whose UID SITE is the site's id extension.
        /// </summary>
        public List<Bed> GetBedsByVistaTrait(II vistaSiteId)
        {
            DateTime entryTime = DateTime.UtcNow;
            if (IWTrace.IsEntryEnabled)
                IWTrace.Entry(MethodInfo.GetCurrentMethod(), entryTime);
            try
            {
                // Matches the UID with root SITE that TranslateToEntity writes for a bed whose
                // owning site has an Id; only the site's extension is compared.
                TraitList traitList = new TraitList {
                    TraitManager.CreateTraitPair("UID", new II("SITE", vistaSiteId.extension))
                };

                try
                {
                    // Holds one slot only for the registry query; the finally releases it even
                    // when the query throws.
                    eisSemaphore.WaitOne();
                    return GetPlaces(new Bed(), traitList).Cast<Bed>().ToList();
                }
                finally
                {
                    eisSemaphore.Release();
                }
            }
            finally
            {
                if (IWTrace.IsExitEnabled)
                    IWTrace.Exit(MethodInfo.GetCurrentMethod(), DateTime.UtcNow, entryTime);
            }
        }

        /// <summary>
        /// Inactivates the person (patient or medical person).
        /// </summary>
        private void DeletePerson(II id)
        {
            DateTime entryTime = DateTime.UtcNow;
            if (IWTrace.IsEntryEnabled)
                IWTrace.Entry(MethodInfo.GetCurrentMethod(), entryTime);
            try
            {
                SetEntityStatus(new Entity
                {
                    EntityTypeIdentifier = EISConstants.EIS_PERSON_TYPE,
                    DomainIdentifier = id.root,
                    Identifier = id.extension
                }, false);
            }
            finally
            {
                if (IWTrace.IsExitEnabled)
                    IWTrace.Exit(MethodInfo.GetCurrentMethod(), DateTime.UtcNow, entryTime);
            }
        }

        /// <summary>
        /// A hospital location by IEN and owning VistA site, from the cache or else the registry; null
        /// when there is none.
        /// </summary>
        public HospitalLocation GetHospitalLocation(string ien, II vistaSiteId)
        {
            DateTime entryTime = DateTime.UtcNow;
            if (IWTrace.IsEntryEnabled)
                IWTrace.Entry(MethodInfo.GetCurrentMethod(), entryTime);
            try
            {
                // A null IEN returns null before the cache or the registry is consulted.
                if (ien == null)
                    return null;

                // Cache hits return without taking a semaphore slot.
                HospitalLocation hospitalLocation = _cache.GetHospitalLocationByIenAndVista(ien, vistaSiteId);
                if (hospitalLocation != null)
                    return hospitalLocation;

                // Searches by IEN together with an OWN role that carries only the site as scoper.
                TraitList traitList = new TraitList {
                    TraitManager.CreateTraitPairForIen(ien),
                    TraitManager.CreateTraitPair("OWN", new R_OwnedEntity { Scoper = new VistaSite { Id = vistaSiteId }.GetEntityInRole() })
                };

                try
                {
                    eisSemaphore.WaitOne();
                    // Returns the first match, or null when there is none.
                    return GetPlaces(new HospitalLocation(), traitList).Cast<HospitalLocation>().FirstOrDefault();
                }
                finally
                {
                    eisSemaphore.Release();
                }
            }
            finally
            {
                if (IWTrace.IsExitEnabled)
                    IWTrace.Exit(MethodInfo.GetCurrentMethod(), DateTime.UtcNow, entryTime);
            }
        }

        /// <summary>
        /// Creates the hospital location in the registry, then refreshes the local cache and tells the
        /// central cache service in the background.
        /// </summary>
        public void CreateHospitalLocation(HospitalLocation hospitalLocation)
        {
            DateTime entryTime = DateTime.UtcNow;
            if (IWTrace.IsEntryEnabled)
                IWTrace.Entry(MethodInfo.GetCurrentMethod(), entryTime);
            try
            {
                // CreatePlace sets hospitalLocation.Id, which both the cache refresh and the
                // background notice read.
                CreatePlace(hospitalLocation);

                _cache.CacheHospitalLocation(hospitalLocation.Id);

                try
                {
                    // The slot is held only while the work item is queued: Release runs as soon as
                    // QueueUserWorkItem returns, not when the work item finishes.
                    eisCacheSemaphore.WaitOne();
                    ThreadPool.QueueUserWorkItem((object o) =>
                    {
                        try
                        {
                            // Runs on a pool thread, so failures never reach the caller. An
                            // aborted or disposed client gets one retry with a new client from the
                            // factory, and any other failure, or a failed retry, is traced with
                            // the location's extension.
                            BMSFactory.BedManagerCacheClientWindows.UpdateEISCache(hospitalLocation.Id, EISEntities.HospitalLocation.ToString());
                        }
                        catch (CommunicationObjectAbortedException)
                        {
                            try
                            {
                                BMSFactory.BedManagerCacheClientWindows.UpdateEISCache(hospitalLocation.Id, EISEntities.HospitalLocation.ToString());
                            }
                            catch (Exception coe)
                            {
                                Tracer.TraceMessage("EIS CreateHospitalLocation - " + hospitalLocation.Id.extension);
                                Tracer.TraceException(coe);
                            }
                        }
                        catch (ObjectDisposedException)
                        {
                            try
                            {
                                BMSFactory.BedManagerCacheClientWindows.UpdateEISCache(hospitalLocation.Id, EISEntities.HospitalLocation.ToString());
                            }
                            catch (Exception ode)
                            {
                                Tracer.TraceMessage("EIS CreateHospitalLocation - " + hospitalLocation.Id.extension);
                                Tracer.TraceException(ode);
                            }
                        }
                        catch (Exception e)
                        {
                            Tracer.TraceMessage("EIS CreateHospitalLocation - " + hospitalLocation.Id.extension);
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
        /// Fills the registry cache with the place hierarchy (EISCache.FillCache).
        /// </summary>
        public void FillCache()
        {
            DateTime entryTime = DateTime.UtcNow;
            if (IWTrace.IsEntryEnabled)
                IWTrace.Entry(MethodInfo.GetCurrentMethod(), entryTime);
            try
            {
                _cache.FillCache();
            }
            finally
            {
                if (IWTrace.IsExitEnabled)
                    IWTrace.Exit(MethodInfo.GetCurrentMethod(), DateTime.UtcNow, entryTime);
            }
        }

        /// <summary>
        /// Empties the registry cache (EISCache.FlushCache).
        /// </summary>
        public void FlushCache()
        {
            DateTime entryTime = DateTime.UtcNow;
            if (IWTrace.IsEntryEnabled)
                IWTrace.Entry(MethodInfo.GetCurrentMethod(), entryTime);
            try
            {
                _cache.FlushCache();
            }
            finally
            {
                if (IWTrace.IsExitEnabled)
                    IWTrace.Exit(MethodInfo.GetCurrentMethod(), DateTime.UtcNow, entryTime);
            }
        }
    }
}
