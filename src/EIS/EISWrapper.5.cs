/*
 * Reads place entities (beds, wards and other places) from an external entity service, and writes
 * changes to them and to their parent roles back through the query and entity clients. Reads
 * either page through every entity of one place type, or fetch a single entity by code or by id.
 * Every update follows the same steps. It fetches the current entity and builds an empty update
 * entity that carries only its identity. It translates the place's fields into that entity, adds
 * parent-role traits marked append or nullify, and sends the result with one UpdateTraitValues
 * call. The trait searches in GetBasePlaces and GetEntityByCode take the shared eisSemaphore
 * around each service call, and each method reports entry and exit with its start time to IWTrace.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using BMS.ServicesWrapper.Proxy.EIS;
using BMS.Facade.Data;
using Proxy = BMS.ServicesWrapper.Proxy.EIS;
using MinoTia.HL7.ITS;
using MinoTia.HL7.ITS.Extension.EIS;
using System.Reflection;
using MinoTia.Tracing;
using Action = MinoTia.HL7.ITS.Extension.EIS.Action;

namespace BMS.ServicesWrapper.EIS
{
    internal partial class EISWrapper : IEISWrapper
    {
        /// <summary>
        /// Fetches all entities of the metadata's place type, _pageCount at a time, and translates
        /// each into a Place shaped like metadata; metadata only supplies the place type, output
        /// traits and entity type.
        /// </summary>
        private IList<Place> GetBasePlaces(Place metadata, QueryFunctionsClient proxy)
        {
            // The start time is taken first so the exit trace in finally can report the elapsed
            // time even when a query throws.
            DateTime _start = DateTime.UtcNow;
            if (IWTrace.IsEntryEnabled)
                IWTrace.Entry(MethodInfo.GetCurrentMethod(), _start);
            try
            {
                TraitList traitList = new TraitList();
                // The place type is the only input trait, so the query matches every entity of
                // that type in the listed domains.
                traitList.Add(TraitManager.CreateTraitPairForPlaceType(EISExtensions.GetPlaceType(metadata)));

                TraitList inputTraits = traitList;

                // A null firstResult asks for the first page; lastResult receives the cursor the
                // service hands back for the next request.
                string firstResult = null;
                string lastResult = null;

                List<Entity> entityList = new List<Entity>();
                try
                {
                    // The release sits in finally so a failed call does not keep its semaphore
                    // slot and block later callers.
                    eisSemaphore.WaitOne();
                    entityList = proxy.FindEntitiesByTraitWithPaging(inputTraits, EISExtensions.GetOutputTraits(metadata),
                                                                           Utils.EISConstants.EIS_DOMAIN_ID_LIST,
                                                                           new List<string>
                                                                               {EISExtensions.GetEntityType(metadata)},
                                                                           firstResult, _pageCount, out lastResult);
                }
                finally
                {
                    eisSemaphore.Release();
                }

                // Paging goes on only while the total is an exact multiple of _pageCount and the
                // cursor is neither null nor "0,0". Example with _pageCount 100: pages of 100 and
                // 100 give 200, so another page is fetched; a page of 37 then gives 237, which is
                // not a multiple, and the loop ends. A first page under 100 skips the loop
                // entirely.
                if (entityList.Count >= _pageCount)
                    while (lastResult != null && !lastResult.Equals("0,0") && (entityList.Count%_pageCount == 0))
                    {
                        // Each request resumes from the cursor of the previous one, and the out
                        // parameter overwrites lastResult on every pass.
                        firstResult = lastResult;
                        try
                        {
                            // The semaphore is taken per page rather than around the whole loop,
                            // so other callers can reach the service between pages.
                            eisSemaphore.WaitOne();
                            entityList.AddRange(proxy.FindEntitiesByTraitWithPaging(inputTraits,
                                                                                          EISExtensions.GetOutputTraits
                                                                                              (metadata),
                                                                                          Utils.EISConstants.
                                                                                              EIS_DOMAIN_ID_LIST,
                                                                                          new List<string>
                                                                                              {
                                                                                                  EISExtensions.
                                                                                                      GetEntityType(
                                                                                                          metadata)
                                                                                              }, firstResult,
                                                                                          _pageCount, out lastResult));
                        }
                        finally
                        {
                            eisSemaphore.Release();
                        }
                    }


                // Translation runs only after all pages are collected; no matches gives an empty
                // list, not null.
                return entityList.Select(entity => EISExtensions.TranslateFromEntity(metadata, entity)).ToList();
            }
            finally
            {
                if (IWTrace.IsExitEnabled)
                    IWTrace.Exit(MethodInfo.GetCurrentMethod(), DateTime.UtcNow, _start);
            }
        }

        /// <summary>
        /// Removes the child's role under parent by sending an update that holds a nullify
        /// parent-role trait. The child is fetched by its id first. Nothing is sent when parent or
        /// its id is null.
        /// </summary>
        private void DeleteParentRole(Place child, Place parent)
        {
            DateTime _start = DateTime.UtcNow;
            if (IWTrace.IsEntryEnabled)
                IWTrace.Entry(MethodInfo.GetCurrentMethod(), _start);
            try
            {
                Entity entity = GetEntityById(child);
                // The update entity starts with only the type, domain and identifier, so the
                // service receives just the traits added here and not everything the fetched
                // entity carried.
                Entity updateEntity = CopyEntityId(entity);
                EISExtensions.TranslateToEntity(child, updateEntity);
                if (parent != null && parent.Id != null)
                {
                    IdentifierValuePair _delteParnetRole = CreateParentRole(child, parent);
                    // Nullify marks the role trait for removal instead of addition.
                    _delteParnetRole.action = Action.nullify;
                    updateEntity.TraitList.Add(_delteParnetRole);
                    EntityClient.UpdateTraitValues(updateEntity);
                }
            }
            finally
            {
                if (IWTrace.IsExitEnabled)
                    IWTrace.Exit(MethodInfo.GetCurrentMethod(), DateTime.UtcNow, _start);
            }
        }

        /// <summary>
        /// Moves child from oldParent to newParent in one update, appending the new role and
        /// nullifying the old one. oldParent may be null, but newParent is dereferenced directly.
        /// When both ids compare equal through TraitManager.Equals, nothing is sent.
        /// </summary>
        private void UpdateParentRole(Place child, Place oldParent, Place newParent)
        {
            DateTime _start = DateTime.UtcNow;
            if (IWTrace.IsEntryEnabled)
                IWTrace.Entry(MethodInfo.GetCurrentMethod(), _start);
            try
            {
                Entity entity = GetEntityById(child);
                // A child without an id gets the identifier read from the fetched entity, which
                // changes the caller's object.
                if (child.Id == null)
                    child.Id = Translator.ExtractIdentifier(entity);
                // A null parent and a parent with a null id both give null. Example: oldParent
                // null and newParent id X are unequal, so only the add trait for X is sent.
                II oldParentId = (oldParent == null) ? null : (oldParent.Id == null) ? null : oldParent.Id;
                II newParentId = (newParent.Id == null) ? null : newParent.Id;
                if (!TraitManager.Equals(oldParentId, newParentId))
                {
                    Entity updateEntity = CopyEntityId(entity);
                    EISExtensions.TranslateToEntity(child, updateEntity);
                    // Both traits go into the same update, so the service swaps the role in a
                    // single call.
                    if (newParentId != null)
                        updateEntity.TraitList.Add(CreateParentRole(child, newParent));
                    if (oldParentId != null)
                    {
                        IdentifierValuePair _delteParnetRole = CreateParentRole(child, oldParent);
                        _delteParnetRole.action = Action.nullify;
                        updateEntity.TraitList.Add(_delteParnetRole);
                    }
                    EntityClient.UpdateTraitValues(updateEntity);
                }
            }
            finally
            {
                if (IWTrace.IsExitEnabled)
                    IWTrace.Exit(MethodInfo.GetCurrentMethod(), DateTime.UtcNow, _start);
            }
        }

        /// <summary>
        /// Writes place's fields back and reconciles its parent roles by place kind. For a bed, its
        /// ward roles are compared with the wards that currently scope it, and the divisions above
        /// those wards are added or nullified as well; each bed comment becomes its own trait. A
        /// ward gets no role traits. Any other place has its single parent compared and swapped. A
        /// single update is sent at the end.
        /// </summary>
        private void UpdatePlace(Place place)
        {
            DateTime _start = DateTime.UtcNow;
            if (IWTrace.IsEntryEnabled)
                IWTrace.Entry(MethodInfo.GetCurrentMethod(), _start);
            try
            {
                Entity entity = GetEntityById(place);
                if(place.Id == null)
                    place.Id = Translator.ExtractIdentifier(entity);
                Entity updateEntity = CopyEntityId(entity);
                EISExtensions.TranslateToEntity(place, updateEntity);
                if (place is Bed)
                {
                    // The bed's current wards come from the stored entity, not from place, so the
                    // comparison is between the service's state and the requested state.
                    var oldParentsId = TraitManager.FindScopers(entity, EISExtensions.GetParentRoleType(place));
                    // Collects the ids of the divisions reached through the bed's current wards;
                    // later only divisions in this list can be nullified.
                    List<II> newParentsId = new List<II>();
                    if (oldParentsId != null)
                    {
                        foreach(var oldParentId in oldParentsId)
                        {
                            var ward = GetWard(oldParentId);
                            if (ward != null && ward.DivisionList != null)
                                newParentsId.AddRange(ward.DivisionList.Select(a => a.Id));
                        }
                    }

                    IdentifierValuePair comment; R_MaintainedEntity mnt = null;
                    if ((place as Bed).CommentList != null)
                    {
                        // Each comment becomes one MNT trait: the bed as player, the comment's
                        // division as scoper and the text in NameFamily. Append adds it next to
                        // existing values. Every comment needs a division with an id.
                        foreach (var bedComment in (place as Bed).CommentList)
                        {
                            mnt = new R_MaintainedEntity();
                            mnt.Player = new EntityInRole()
                            {
                                EntityTypeIdentifier = "HL7-RIM-V3-Place",
                                DomainIdentifier = place.Id.root,
                                Identifier = place.Id.extension
                            };
                            mnt.Scoper = new EntityInRole()
                            {
                                EntityTypeIdentifier = "HL7-RIM-V3-Organization",
                                DomainIdentifier = bedComment.Division.Id.root,
                                Identifier = bedComment.Division.Id.extension
                            };
                            mnt.NameFamily = new ST(bedComment.Comment);
                            comment = new IdentifierValuePair()
                            {
                                TraitIdentifier = "MNT",
                                TraitValue = mnt
                            };
                            comment.action = Action.append;
                            updateEntity.TraitList.Add(comment);
                        }
                    }

                    // WardList is the bed's requested set of wards and is dereferenced directly
                    // here.
                    var parents = (place as Bed).WardList.Cast<Place>().ToList<Place>();
                    if (parents != null && parents.Count > 0)
                    {
                        IEnumerable<Place> newParents = null;
                        if (oldParentsId != null)
                        {
                            // Wards are matched by extension only; the root is ignored. Example:
                            // current W1 and W2 with list W2 and W3 leaves only W3 as new. The
                            // Where runs lazily in the foreach below.
                            newParents = parents.Where(p => !oldParentsId.Select(id => id.extension).Contains(p.Id.extension));
                        }
                        else
                            newParents = parents;
                        foreach (var newParent in newParents)
                        {
                            // A ward without an id gets no role trait here.
                            if (newParent.Id != null)
                            {
                                var parent = new IdentifierValuePair()
                                {
                                    TraitIdentifier = EISExtensions.GetParentRoleType(place),
                                    TraitValue = EISExtensions.GetParentRole(place, newParent.Id)
                                };
                                updateEntity.TraitList.Add(parent);
                            }

                            // A Ward holding only the id is enough for the Place overload of
                            // GetEntityById to choose the ward entity type and fetch it.
                            Ward ward2 = new Ward();
                            ward2.Id = newParent.Id;
                            
                            var wardEntity = GetEntityById(ward2);
                            
                            // The new ward's own parents, its divisions, also become parents of
                            // the bed, so the bed is scoped by both the ward and the division.
                            var addGrandFatherIds = TraitManager.FindScopers(wardEntity, EISExtensions.GetParentRoleType(newParent));
                            if (addGrandFatherIds != null)
                                foreach (var addGrandFatherId in addGrandFatherIds)
                                {
                                    Place addGrandFather = GetDivision(addGrandFatherId);
                                    IdentifierValuePair addGrandFatherRole = CreateParentRole(place, addGrandFather);
                                    var mntR = addGrandFatherRole.TraitValue as R_MaintainedEntity;
                                    var beds = (place as Bed).CommentList;
                                    // The division's comment is found by a case-insensitive match
                                    // on extension; with no comment, NameFamily becomes null.
                                    BedComment com = (beds == null) ? null : beds.Where(a => a.Division.Id.extension.Equals(addGrandFatherId.extension, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();
                                    mntR.NameFamily = (com == null) ? null : new ST(com.Comment);
                                    addGrandFatherRole.TraitValue = mntR;
                                    // A division role is added only when no trait already in the
                                    // update has a scoper with this exact extension, so two new
                                    // wards under one division add that division once.
                                    if (updateEntity.TraitList.Where(
                                        a => a.TraitValue is R_Base &&
                                             (a.TraitValue as R_Base).Scoper.Identifier == addGrandFatherId.extension)
                                            .FirstOrDefault() == null)
                                        updateEntity.TraitList.Add(CreateParentRole(place, addGrandFather));
                                }
                        }
                    }
                    // The wards to drop are the current ones whose extension is not in the new
                    // list; a missing or empty list drops them all. Example: current W1 and W2
                    // with list W2 nullifies W1 only.
                    IEnumerable<II> oldParentsDelete = null;
                    if (oldParentsId != null && oldParentsId.Count > 0)
                        if (parents != null && parents.Count > 0)
                            oldParentsDelete = oldParentsId.Where(p => !parents.Select(id => id.Id.extension).Contains(p.extension));
                        else
                            oldParentsDelete = oldParentsId;
                    if (oldParentsDelete != null)
                    {
                        // newList collects the extensions of the divisions above every dropped
                        // ward; these are the candidates for nullification.
                        List<string> newList = new List<string>();
                        List<II> addGrandFatherIds = null;
                        foreach (var p in oldParentsDelete)
                        {
                            var parent = new IdentifierValuePair()
                            {
                                TraitIdentifier = EISExtensions.GetParentRoleType(place),
                                TraitValue = EISExtensions.GetParentRole(place, p)
                            };
                            parent.action = Action.nullify;
                            updateEntity.TraitList.Add(parent);

                            Ward ward2 = new Ward();
                            ward2.Id = p;

                            // The dropped ward's stored entity supplies its division scopers, and
                            // GetWard supplies the ward whose role type names them.
                            var wardEntity = GetEntityById(ward2);
                            Ward ward = GetWard(p);

                            addGrandFatherIds = TraitManager.FindScopers(wardEntity, EISExtensions.GetParentRoleType(ward));
                            if (addGrandFatherIds != null)
                                newList.AddRange(addGrandFatherIds.Select(a => a.extension));
                        }

                        if (newList != null && newList.Count > 0)
                        {
                            // Duplicates collapse case-insensitively, so a division shared by two
                            // dropped wards yields one nullify trait at most.
                            newList = newList.Distinct(StringComparer.InvariantCultureIgnoreCase).ToList();
                            // The divisions of the wards in the bed's new list keep their roles.
                            var keptDivisions = parents.Select(a => GetWard(a.Id)).Where(a => a != null && a.DivisionList != null).SelectMany(a => a.DivisionList.Select(b => b.Id.extension)).ToList();
                            foreach (var addGrandFatherId in newList)
                            {
                                // The division id is built from the bed's own root and the
                                // collected extension.
                                Place addGrandFather = GetDivision(new II(place.Id.root, addGrandFatherId));
                                var addGrandFatherNew =
                                    newParentsId.Where(a => a.extension.Equals(addGrandFatherId, StringComparison.InvariantCultureIgnoreCase)).
                                        FirstOrDefault();
                                // The division role is nullified only when that division came from
                                // one of the bed's current wards and no ward in its new list reaches
                                // it. A division that was never reached through a ward is left alone.
                                if (addGrandFatherNew != null && !keptDivisions.Contains(addGrandFatherId, StringComparer.InvariantCultureIgnoreCase))
                                {
                                    // Example: a bed leaves W1 under division D1 for W2 under D2.
                                    // D1 is in newList and in newParentsId but not kept, so it is
                                    // nullified; D2 was added above. If W2 were also under D1, D1
                                    // would be kept.
                                    IdentifierValuePair addGrandFatherRole = CreateParentRole(place, addGrandFather);
                                    addGrandFatherRole.action = Action.nullify;
                                    updateEntity.TraitList.Add(addGrandFatherRole);
                                }
                            }
                        }
                    }
                }else if(place is Ward)
                {
                    
                }
                else
                {
                    // FindScoper reads the single current parent from the stored entity and
                    // GetParent gives the requested one; role traits are added only when the two
                    // differ.
                    var oldId = TraitManager.FindScoper(entity, EISExtensions.GetParentRoleType(place));
                    var newParent = EISExtensions.GetParent(place);
                    II newId = (newParent == null)? null : newParent.Id;
                    if (!TraitManager.Equals(oldId, newId))
                    {
                        if (newId != null)
                        {
                            IdentifierValuePair parent = new IdentifierValuePair()
                            {
                                TraitIdentifier = EISExtensions.GetParentRoleType(place),
                                TraitValue = EISExtensions.GetParentRole(place, newId)
                            };
                            updateEntity.TraitList.Add(parent);
                        }
                        // This is the same append and nullify pair that UpdateParentRole builds,
                        // but made from ids instead of Place objects.
                        if (oldId != null)
                        {
                            IdentifierValuePair parent = new IdentifierValuePair()
                            {
                                TraitIdentifier = EISExtensions.GetParentRoleType(place),
                                TraitValue = EISExtensions.GetParentRole(place, oldId)
                            };
                            parent.action = Action.nullify;
                            updateEntity.TraitList.Add(parent);
                        }
                    }
                }
                // The update is sent for every place kind; for a ward it carries only the
                // translated fields.
                EntityClient.UpdateTraitValues(updateEntity);
            }
            finally
            {
                if (IWTrace.IsExitEnabled)
                    IWTrace.Exit(MethodInfo.GetCurrentMethod(), DateTime.UtcNow, _start);
            }
        }

        /// <summary>
        /// create new Entity and copy id to it
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        private Entity CopyEntityId(Entity entity)
        {
            DateTime _start = DateTime.UtcNow;
            if (IWTrace.IsEntryEnabled)
                IWTrace.Entry(MethodInfo.GetCurrentMethod(), _start);
            try
            {
                // Only the three identity fields are copied, so none of the source entity's traits
                // enter the update.
                return new Entity()
                {
                    EntityTypeIdentifier = entity.EntityTypeIdentifier,
                    DomainIdentifier = entity.DomainIdentifier,
                    Identifier = entity.Identifier
                };
            }
            finally
            {
                if (IWTrace.IsExitEnabled)
                    IWTrace.Exit(MethodInfo.GetCurrentMethod(), DateTime.UtcNow, _start);
            }
        }

        /// <summary>
        /// Searches for entities matching both the code and the place type. It returns the first
        /// match, or null when there is none; any other matches are ignored.
        /// </summary>
        private Entity GetEntityByCode(Place place, string code)
        {
            DateTime _start = DateTime.UtcNow;
            if (IWTrace.IsEntryEnabled)
                IWTrace.Entry(MethodInfo.GetCurrentMethod(), _start);
            try
            {
                TraitList traitList = new TraitList();
                traitList.Add(TraitManager.CreateTraitPairForCode(code));
                traitList.Add(TraitManager.CreateTraitPairForPlaceType(EISExtensions.GetPlaceType(place)));

                List<Entity> entityList = new List<Entity>();
                try
                {
                    // This uses the same semaphore as the paging search in GetBasePlaces and
                    // releases it in finally.
                    eisSemaphore.WaitOne();
                    entityList = QueryClient.FindEntitiesByTrait(traitList, EISExtensions.GetOutputTraits(place),
                                                                 Utils.EISConstants.EIS_DOMAIN_ID_LIST,
                                                                 new List<string> {EISExtensions.GetEntityType(place)});
                }
                finally
                {
                    eisSemaphore.Release();
                }
                return (entityList.Count == 0) ? null : entityList[0];
            }
            finally
            {
                if (IWTrace.IsExitEnabled)
                    IWTrace.Exit(MethodInfo.GetCurrentMethod(), DateTime.UtcNow, _start);
            }
        }

        /// <summary>
        /// Fetches the entity using the place id's root as domain and its extension as identifier,
        /// with the entity type taken from the place; place.Id must be set. No semaphore is taken
        /// here.
        /// </summary>
        public Entity GetEntityById(Place place)
        {
            DateTime _start = DateTime.UtcNow;
            if (IWTrace.IsEntryEnabled)
                IWTrace.Entry(MethodInfo.GetCurrentMethod(), _start);
            try
            {
                return QueryClient.GetInformationForEntity(place.Id.root, EISExtensions.GetEntityType(place),
                                                           place.Id.extension);
            }
            finally
            {
                if (IWTrace.IsExitEnabled)
                    IWTrace.Exit(MethodInfo.GetCurrentMethod(), DateTime.UtcNow, _start);
            }
        }

        /// <summary>
        /// The person overload uses the fixed person entity type instead of deriving one from the
        /// argument.
        /// </summary>
        private Entity GetEntityById(Person person)
        {
            DateTime _start = DateTime.UtcNow;
            if (IWTrace.IsEntryEnabled)
                IWTrace.Entry(MethodInfo.GetCurrentMethod(), _start);
            try
            {
                return QueryClient.GetInformationForEntity(person.Id.root, Utils.EISConstants.EIS_PERSON_TYPE, person.Id.extension);
            }
            finally
            {
                if (IWTrace.IsExitEnabled)
                    IWTrace.Exit(MethodInfo.GetCurrentMethod(), DateTime.UtcNow, _start);
            }
        }

        /// <summary>
        /// Sets the active flag by clearing the caller's entity traits and sending IS_ACTIVE alone
        /// as "TRUE" or "FALSE". The entity given in keeps only that trait afterwards.
        /// </summary>
        private void SetEntityStatus(Entity entity, bool active)
        {
            DateTime _start = DateTime.UtcNow;
            if (IWTrace.IsEntryEnabled)
                IWTrace.Entry(MethodInfo.GetCurrentMethod(), _start);
            try
            {
                entity.TraitList.Clear();
                entity.TraitList.Add(new IdentifierValuePair
                {
                    TraitIdentifier = "IS_ACTIVE",
                    TraitValue = new ST { text = active ? "TRUE" : "FALSE" }
                });
                EntityClient.UpdateTraitValues(entity);
            }
            finally
            {
                if (IWTrace.IsExitEnabled)
                    IWTrace.Exit(MethodInfo.GetCurrentMethod(), DateTime.UtcNow, _start);
            }
        }
    }
}
