/*
 * Reads and writes wards against the entity service through the partial wrapper. Reads first ask
 * the EISCache and query the service only when it has no answer, translating returned Entity
 * objects into Ward objects. Each direct QueryClient call here waits on eisSemaphore and releases
 * it in finally. Writes call CreatePlace or UpdatePlace first, then record the id in the local
 * cache. Last, they queue a background notification to the bed manager cache service, which is
 * retried once on an aborted or disposed channel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

using MinoTia.Tracing;
using MinoTia.HL7.ITS.Extension.EIS;
using MinoTia.HL7.ITS;

using BMS.Utils;
using BMS.Facade.Data;
using BMS.Facade.Data.Util;
using BMS.ServicesWrapper.Proxy.EIS;
using BMS.ServicesWrapper.BMService;

namespace BMS.ServicesWrapper.EIS
{
	internal partial class EISWrapper : IEISWrapper
	{
		/// <summary>
		/// Only a null result from the cache triggers the GetPlaces query; an empty cached list is
		/// returned as it is.
		/// </summary>
		public IList<Ward> GetWards(II divisionId)
		{
			DateTime entryTime = DateTime.UtcNow;
			if (IWTrace.IsEntryEnabled)
				IWTrace.Entry(MethodBase.GetCurrentMethod(), entryTime);

			try
			{
				List<Ward> wards = _cache.GetWardsByDivision(divisionId.extension);
				if (wards == null)
					wards = GetPlaces(new Ward(), divisionId).Cast<Ward>().ToList();

				return (wards);
			}
			finally
			{
				if (IWTrace.IsExitEnabled)
					IWTrace.Exit(MethodBase.GetCurrentMethod(), DateTime.UtcNow, entryTime);
			}
		}

		/// <summary>
		/// The result holds the cached wards first, then the fetched ones; a null or empty id list
		/// gives an empty list.
		/// </summary>
		public IList<Ward> GetWards(List<II> wardIds)
		{
			DateTime entryTime = DateTime.UtcNow;
			if (IWTrace.IsEntryEnabled)
				IWTrace.Entry(MethodBase.GetCurrentMethod(), entryTime);

			try
			{
				List<Ward> wards = new List<Ward>();

				if (wardIds != null && wardIds.Count > 0)
				{
					//Knock out any items that are in the cache first.
					wards.AddRange(_cache.GetWardsByIds(wardIds));

					// An id counts as missing when no cached ward has the same extension, compared
					// ignoring case; root plays no part in this match.
					List<II> missingIds = new List<II>();
					//check to see if we actually need to fetch anything.
					foreach (II id in wardIds)
					{
						if ((from a in wards where a.Id.extension.Equals(id.extension, StringComparison.InvariantCultureIgnoreCase) select a).FirstOrDefault() == null)
						{
							missingIds.Add(id);
						}
					}

					if (missingIds != null && missingIds.Count > 0)
					{
						// The capacity is only a size hint; the list may end up with fewer
						// entities if the service does not find some ids.
						List<Entity> eisWards = new List<Entity>(missingIds.Count());
						//break the idlist into domain specific lists.
						var domainList = missingIds.Select(ii => ii.root).Distinct();
						// FindEntitiesById takes a single domain per call, so the missing ids are
						// grouped by their root.
						foreach (string domain in domainList)
						{
							// Root is compared with a case-sensitive Equals, unlike the
							// case-insensitive extension check above.
							List<string> ids = missingIds.Where(ii => ii.root.Equals(domain)).Select(ii => ii.extension).ToList();

							//if we need more than getMax wards, break the call up....
							for (int j = 0; j < Math.Ceiling((double)ids.Count / EISConstants.GET_ENTITY_FILTR_MAX_ENTITIES); j++)
							{
								// Batches use the half-open index range [minIndex, maxIndex); with
								// a limit of 50 and 120 ids this gives batches 0–49, 50–99 and
								// 100–119.
								int minIndex = (EISConstants.GET_ENTITY_FILTR_MAX_ENTITIES * j);
								int maxIndex = (EISConstants.GET_ENTITY_FILTR_MAX_ENTITIES * (j + 1));
								List<string> subidList = ids.Where((id, index) => (minIndex <= index) && (index < maxIndex)).ToList();
								try
								{
									// Waits for a free slot; the finally releases it even if the
									// query throws.
									eisSemaphore.WaitOne();
									eisWards.AddRange(QueryClient.FindEntitiesById(subidList, EISConstants.EIS_PLACE_TYPE, domain, EISExtensions.WARD_OUTPUT_TRAITS));
								}
								finally
								{
									eisSemaphore.Release();
								}
							}
						}
						// Ids the service did not return are simply absent from the result; no
						// error is raised.
						wards.AddRange(eisWards.Select(entity => EISExtensions.TranslateFromEntity(new Ward(), entity)).ToList().Cast<Ward>().ToList());
					}
				}

				return (wards);
			}
			finally
			{
				if (IWTrace.IsExitEnabled)
					IWTrace.Exit(MethodBase.GetCurrentMethod(), DateTime.UtcNow, entryTime);
			}

		}
			
        public IList<Ward> GetWardsByVistaSiteId(II vistaSiteId)
        {
			DateTime entryTime = DateTime.UtcNow;
			if (IWTrace.IsEntryEnabled)
				IWTrace.Entry(MethodBase.GetCurrentMethod(), entryTime);

			try
			{
				// A null from the cache leads to a query for places whose OWN trait has the given
				// VistaSite as scoper.
				List<Ward> wards = _cache.GetWardsByVistaSite(vistaSiteId.extension);
				if (wards == null)
				{
					TraitList wardTraitList = new TraitList() { 
						TraitManager.CreateTraitPair("OWN", new R_OwnedEntity { Scoper = new VistaSite { Id = vistaSiteId }.GetEntityInRole() })
					};
					wards = GetPlaces(new Ward(), wardTraitList).Cast<Ward>().ToList();
				}

				return (wards);
			}
			finally
			{
				if (IWTrace.IsExitEnabled)
					IWTrace.Exit(MethodBase.GetCurrentMethod(), DateTime.UtcNow, entryTime);
			}
		}

		public Ward GetWard(II id)
		{
			DateTime entryTime = DateTime.UtcNow;
			if (IWTrace.IsEntryEnabled)
				IWTrace.Entry(MethodBase.GetCurrentMethod(), entryTime);

			try
			{
				// Cache misses fall back to GetEntityById with a Ward template that carries only
				// the id, and the entity is translated into a Ward.
				Ward ward = _cache.GetWardById(id.extension);
				if (ward == null)
				{
					Ward ward1 = new Ward();
					ward1.Id = id;
					Entity place = GetEntityById(ward1);
					ward = Translator.TranslateWard(place);
				}

				return (ward);
			}
			finally
			{
				if (IWTrace.IsExitEnabled)
					IWTrace.Exit(MethodBase.GetCurrentMethod(), DateTime.UtcNow, entryTime);
			}
		}
		
		public Ward GetWard(string ien, II vistaSiteId)
		{
			DateTime entryTime = DateTime.UtcNow;
			if (IWTrace.IsEntryEnabled)
				IWTrace.Entry(MethodBase.GetCurrentMethod(), entryTime);

			try
			{
				// A null ien returns null at once, without a cache or service lookup.
				if (ien == null)
					return (null);

				// The cache key combines the ien and the VistaSite id, so the same ien under
				// another site is not matched.
				Ward ward = _cache.GetWardByIenAndVista(ien, vistaSiteId);
				if (ward != null)
					return (ward);

				//Check the entity service.
				TraitList wTraits = new TraitList { 	TraitManager.CreateTraitPairForIen(ien),
														TraitManager.CreateTraitPairForPlaceType("WARD"),
														TraitManager.CreateTraitPair("OWN", new R_OwnedEntity { Scoper = new VistaSite {Id = vistaSiteId}.GetEntityInRole()  })
                };

				// The query combines three traits, the ien, the WARD place type and ownership by
				// the VistaSite, so a match must satisfy all of them.
				List<Entity> eisWards = null;
				try
				{
					eisSemaphore.WaitOne();
					// The query searches every domain in EIS_DOMAIN_ID_LIST by ien, place type and
					// owning site. It uses only the first match, even when more than one entity is
					// returned.
					eisWards = QueryClient.FindEntitiesByTrait(wTraits, EISExtensions.WARD_OUTPUT_TRAITS, EISConstants.EIS_DOMAIN_ID_LIST, new List<string>{"HL7-RIM-V3-Place"});
				}
				finally
				{
					eisSemaphore.Release();
				}

				if (eisWards != null && eisWards.Count > 0)
				{
					return Translator.TranslateWard(eisWards[0]);
				}

				// Null means no entity matched in any domain.
				return (null);
			}
			finally
			{
				if (IWTrace.IsExitEnabled)
					IWTrace.Exit(MethodBase.GetCurrentMethod(), DateTime.UtcNow, entryTime);
			}
		}
		
		public void CreateWard(Ward ward)
		{
			DateTime entryTime = DateTime.UtcNow;
			if (IWTrace.IsEntryEnabled)
				IWTrace.Entry(MethodBase.GetCurrentMethod(), entryTime);

			try
			{
				// The place is created in the service before any caching, so a failed create
				// throws before the cache is touched.
				CreatePlace(ward);

				_cache.CacheWard(ward.Id);

                try
                {
                    // The slot is released in finally as soon as QueueUserWorkItem returns, not
                    // when the queued work finishes.
                    eisCacheSemaphore.WaitOne();
                    // The work runs on a pool thread after CreateWard may have returned; every
                    // exception is caught inside, so none escapes on the pool thread.
                    ThreadPool.QueueUserWorkItem((object o) =>
                    {
                        try
                        {
                            BMSFactory.BedManagerCacheClientWindows.UpdateEISCache(ward.Id, EISEntities.Wards.ToString());
                        }
                        catch (System.ServiceModel.CommunicationObjectAbortedException ex)
                        {
                            // An aborted channel gets exactly one retry; if that also fails, the
                            // ward extension and exception are traced.
                            try
                            {
                                BMSFactory.BedManagerCacheClientWindows.UpdateEISCache(ward.Id, EISEntities.Wards.ToString());
                            }
                            catch (Exception e)
                            {
                                Tracer.TraceMessage("EIS CreateWard - " + ward.Id.extension);
                                Tracer.TraceException(e);
                            }
                        }
                        catch (ObjectDisposedException ex)
                        {
                            try
                            {
                                // A disposed client gets the same single retry as an aborted
                                // channel.
                                BMSFactory.BedManagerCacheClientWindows.UpdateEISCache(ward.Id, EISEntities.Wards.ToString());
                            }
                            catch (Exception e)
                            {
                                Tracer.TraceMessage("EIS CreateWard - " + ward.Id.extension);
                                Tracer.TraceException(e);
                            }
                        }
                        catch (Exception e)
                        {
                            // Any other failure is traced with no retry.
                            Tracer.TraceMessage("EIS CreateWard - " + ward.Id.extension);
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
					IWTrace.Exit(MethodBase.GetCurrentMethod(), DateTime.UtcNow, entryTime);
			}
		}

		public void UpdateWard(Ward ward)
		{
			DateTime entryTime = DateTime.UtcNow;
			if (IWTrace.IsEntryEnabled)
				IWTrace.Entry(MethodBase.GetCurrentMethod(), entryTime);

			try
			{
				// Same order as CreateWard: the service update first, then the local cache, then
				// the queued notification.
				UpdatePlace(ward);

				_cache.CacheWard(ward.Id);

                try
                {
                    // As in CreateWard, the slot covers only the queuing step.
                    eisCacheSemaphore.WaitOne();
                    ThreadPool.QueueUserWorkItem((object o) =>
                    {
                        try
                        {
                            BMSFactory.BedManagerCacheClientWindows.UpdateEISCache(ward.Id, EISEntities.Wards.ToString());
                        }
                        catch (System.ServiceModel.CommunicationObjectAbortedException ex)
                        {
                            try
                            {
                                // One retry on an aborted channel; a second failure is traced and
                                // tagged UpdateWard.
                                BMSFactory.BedManagerCacheClientWindows.UpdateEISCache(ward.Id, EISEntities.Wards.ToString());
                            }
                            catch (Exception e)
                            {
                                Tracer.TraceMessage("EIS UpdateWard - " + ward.Id.extension);
                                Tracer.TraceException(e);
                            }
                        }
                        catch (ObjectDisposedException ex)
                        {
                            try
                            {
                                // One retry on a disposed client, handled like the aborted case.
                                BMSFactory.BedManagerCacheClientWindows.UpdateEISCache(ward.Id, EISEntities.Wards.ToString());
                            }
                            catch (Exception e)
                            {
                                Tracer.TraceMessage("EIS UpdateWard - " + ward.Id.extension);
                                Tracer.TraceException(e);
                            }
                        }
                        catch (Exception e)
                        {
                            // Other exceptions are traced only, so a failed notification never
                            // reaches the caller of UpdateWard.
                            Tracer.TraceMessage("EIS UpdateWard - " + ward.Id.extension);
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
					IWTrace.Exit(MethodBase.GetCurrentMethod(), DateTime.UtcNow, entryTime);
			}
		}
	}
}
