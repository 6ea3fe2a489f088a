using System;
using System.Collections.Generic;
using System.Linq;

using MinoTia.HL7.ITS;
using MinoTia.HL7.ITS.Extension.EIS;

using BMS.Utils;
using BMS.Facade.Data;

namespace BMS.ServicesWrapper.EIS
{
    /// <summary>
    /// How places map onto registry entities: place types, entity types, parent roles and traits.
    /// </summary>
    internal static class EISExtensions
    {
        public static readonly List<string> BED_OUTPUT_TRAITS = new List<string> { "PLACE_TYPE", "NAME", "UID", "OWN", "SDLOC", "MNT" };
        public static readonly List<string> WARD_OUTPUT_TRAITS = new List<string> { "PLACE_TYPE", "NAME", "UID", "OWN", "SDLOC" };
        public static readonly List<string> DIVISION_OUTPUT_TRAITS = new List<string> { "PLACE_TYPE", "NAME", "MBR" };
        public static readonly List<string> PATIENT_OUTPUT_TRAITS = new List<string> { "NAME_FAMILY", "NAME_GIVEN", "UID", "IEN_LIST", "PAT" };
        public static readonly List<string> MEDICAL_OUTPUT_TRAITS = new List<string> { "NAME_FAMILY", "NAME_GIVEN", "UID", "PROV" };

        /// <summary>
        /// The PLACE_TYPE value of the kind of place.
        /// </summary>
        public static string GetPlaceType(this Place place)
        {
            if (place is Region) return "REGION";
            if (place is Visn) return "VISN";
            if (place is VistaSite) return "VISTA_SITE";
            if (place is Facility) return "FACILITY";
            if (place is Division) return "DIVISION";
            if (place is Ward) return "WARD";
            if (place is Bed) return "BED";
            if (place is HospitalLocation) return "HOSPITAL_LOCATION";
            return null;
        }

        /// <summary>
        /// The traits a search returns for the kind of place.
        /// </summary>
        public static List<string> GetOutputTraits(this Place place)
        {
            if (place is Visn) return new List<string> { "PLACE_TYPE", "NAME", "NUMBER", "MBR" };
            if (place is VistaSite || place is Facility) return new List<string> { "PLACE_TYPE", "NAME", "CODE", "MBR" };
            if (place is Division) return DIVISION_OUTPUT_TRAITS;
            if (place is Ward) return WARD_OUTPUT_TRAITS;
            if (place is Bed) return BED_OUTPUT_TRAITS;
            if (place is HospitalLocation) return new List<string> { "PLACE_TYPE", "NAME", "UID", "OWN" };
            return new List<string> { "PLACE_TYPE", "NAME" };
        }

        /// <summary>
        /// The registry entity type of the kind of place: wards, beds and hospital locations are places,
        /// the others organizations.
        /// </summary>
        public static string GetEntityType(this Place place)
        {
            if (place is Ward || place is Bed || place is HospitalLocation)
                return EISConstants.EIS_PLACE_TYPE;
            return EISConstants.EIS_ORGANIZATION_TYPE;
        }

        /// <summary>
        /// The trait of the role that links the place to its parent: MBR, SDLOC (wards and beds),
        /// OWN (hospital locations); null for a region.
        /// </summary>
        public static string GetParentRoleType(this Place place)
        {
            if (place is Visn || place is VistaSite || place is Facility || place is Division) return "MBR";
            if (place is Ward || place is Bed) return "SDLOC";
            if (place is HospitalLocation) return "OWN";
            return null;
        }

        /// <summary>
        /// The role that links the place, as player, to the parent of the given id, as scoper.
        /// </summary>
        public static R_Base GetParentRole(this Place place, II parentId)
        {
            Place parent = CreateParent(place);
            parent.Id = parentId;
            if (place is HospitalLocation)
                return new R_OwnedEntity { Player = place.GetEntityInRole(), Scoper = parent.GetEntityInRole() };
            return new R_Base { Player = place.GetEntityInRole(), Scoper = parent.GetEntityInRole() };
        }

        /// <summary>
        /// The single parent of the place (region of a VISN, VISN of a site, site of a facility or of a
        /// hospital location, facility of a division); null for the others.
        /// </summary>
        public static Place GetParent(this Place place)
        {
            if (place is Visn) return (place as Visn).Region;
            if (place is VistaSite) return (place as VistaSite).Visn;
            if (place is Facility) return (place as Facility).VistaSite;
            if (place is Division) return (place as Division).Facility;
            if (place is HospitalLocation) return (place as HospitalLocation).VistaSite;
            return null;
        }

        /// <summary>
        /// The place as a role's player or scoper.
        /// </summary>
        public static EntityInRole GetEntityInRole(this Place place)
        {
            return new EntityInRole()
            {
                EntityTypeIdentifier = place.GetEntityType(),
                DomainIdentifier = (place.Id == null) ? null : place.Id.root,
                Identifier = (place.Id == null) ? null : place.Id.extension
            };
        }

        /// <summary>
        /// A new place of the kind of the given one, filled from the entity; null for a null entity.
        /// Parents come as places holding only their Id.
        /// </summary>
        public static Place TranslateFromEntity(this Place place, Entity entity)
        {
            if (entity == null)
                return null;

            Place result = (Place)Activator.CreateInstance(place.GetType());
            result.Id = Translator.ExtractIdentifier(entity);
            result.Name = GetText(entity, "NAME");

            if (result is Visn)
            {
                Visn visn = result as Visn;
                visn.Number = GetText(entity, "NUMBER");
                II regionId = TraitManager.FindScoper(entity, "MBR");
                visn.Region = (regionId == null) ? null : new Region { Id = regionId };
            }
            else if (result is VistaSite)
            {
                VistaSite vistaSite = result as VistaSite;
                vistaSite.Code = GetText(entity, "CODE");
                II visnId = TraitManager.FindScoper(entity, "MBR");
                vistaSite.Visn = (visnId == null) ? null : new Visn { Id = visnId };
            }
            else if (result is Facility)
            {
                Facility facility = result as Facility;
                facility.Code = GetText(entity, "CODE");
                facility.VistaSite = GetVistaSite(entity, "MBR");
            }
            else if (result is Division)
            {
                II facilityId = TraitManager.FindScoper(entity, "MBR");
                (result as Division).Facility = (facilityId == null) ? null : new Facility { Id = facilityId };
            }
            else if (result is Ward)
            {
                Ward ward = result as Ward;
                ward.Ien = GetUidExtension(entity, "IEN");
                ward.VistaSite = GetVistaSite(entity, "OWN");
                ward.DivisionList = TraitManager.FindScopers(entity, "SDLOC").Select(id => new Division { Id = id }).ToList();
            }
            else if (result is Bed)
            {
                Bed bed = result as Bed;
                bed.Ien = GetUidExtension(entity, "IEN");
                bed.VistaSite = GetVistaSite(entity, "OWN");
                bed.WardList = TraitManager.FindScopers(entity, "SDLOC").Select(id => new Ward { Id = id }).ToList();
                bed.CommentList = entity.TraitList
                    .Where(a => a.TraitIdentifier == "MNT" && a.TraitValue is R_MaintainedEntity && (a.TraitValue as R_MaintainedEntity).Scoper != null)
                    .Select(a => a.TraitValue as R_MaintainedEntity)
                    .Select(m => new BedComment
                    {
                        Division = new Division { Id = new II(m.Scoper.DomainIdentifier, m.Scoper.Identifier) },
                        Comment = (m.NameFamily == null) ? null : m.NameFamily.text
                    }).ToList();
            }
            else if (result is HospitalLocation)
            {
                HospitalLocation hospitalLocation = result as HospitalLocation;
                hospitalLocation.Ien = GetUidExtension(entity, "IEN");
                hospitalLocation.VistaSite = GetVistaSite(entity, "OWN");
            }

            return result;
        }

        /// <summary>
        /// Adds the value traits of the place to the entity (PLACE_TYPE, NAME, NUMBER, CODE, UID IEN, the
        /// UID SITE of a bed) and the OWN role of a ward, bed or hospital location. Values not set are
        /// left out. The MBR, SDLOC and MNT parent roles are not added here.
        /// </summary>
        public static void TranslateToEntity(this Place place, Entity entity)
        {
            AddTrait(entity, "PLACE_TYPE", new ST(place.GetPlaceType()));
            if (place.Name != null)
                AddTrait(entity, "NAME", new ST(place.Name));

            string ien = null;
            VistaSite owner = null;
            if (place is Visn && (place as Visn).Number != null)
                AddTrait(entity, "NUMBER", new ST((place as Visn).Number));
            else if (place is VistaSite && (place as VistaSite).Code != null)
                AddTrait(entity, "CODE", new ST((place as VistaSite).Code));
            else if (place is Facility && (place as Facility).Code != null)
                AddTrait(entity, "CODE", new ST((place as Facility).Code));
            else if (place is Ward)
            {
                ien = (place as Ward).Ien;
                owner = (place as Ward).VistaSite;
            }
            else if (place is Bed)
            {
                ien = (place as Bed).Ien;
                owner = (place as Bed).VistaSite;
            }
            else if (place is HospitalLocation)
            {
                ien = (place as HospitalLocation).Ien;
                owner = (place as HospitalLocation).VistaSite;
            }

            if (ien != null)
                AddTrait(entity, "UID", new II("IEN", ien));
            if (owner != null && owner.Id != null)
            {
                AddTrait(entity, "OWN", new R_OwnedEntity { Player = place.GetEntityInRole(), Scoper = owner.GetEntityInRole() });
                if (place is Bed)
                    AddTrait(entity, "UID", new II("SITE", owner.Id.extension));
            }
        }

        /// <summary>
        /// The text of the entity's first ST trait of the given identifier; null when none.
        /// </summary>
        internal static string GetText(Entity entity, string traitId)
        {
            ST value = entity.TraitList.Where(a => a.TraitIdentifier == traitId && a.TraitValue is ST).Select(a => a.TraitValue as ST).FirstOrDefault();
            return (value == null) ? null : value.text;
        }

        /// <summary>
        /// The extension of the entity's UID of the given root; null when none.
        /// </summary>
        internal static string GetUidExtension(Entity entity, string root)
        {
            II value = entity.TraitList
                .Where(a => a.TraitIdentifier == "UID" && a.TraitValue is II && String.Equals((a.TraitValue as II).root, root, StringComparison.InvariantCultureIgnoreCase))
                .Select(a => a.TraitValue as II).FirstOrDefault();
            return (value == null) ? null : value.extension;
        }

        private static VistaSite GetVistaSite(Entity entity, string roleTraitId)
        {
            II vistaSiteId = TraitManager.FindScoper(entity, roleTraitId);
            return (vistaSiteId == null) ? null : new VistaSite { Id = vistaSiteId };
        }

        /// <summary>
        /// Adds a trait value to the entity.
        /// </summary>
        internal static void AddTrait(Entity entity, string traitId, object value)
        {
            entity.TraitList.Add(new IdentifierValuePair { TraitIdentifier = traitId, TraitValue = value });
        }

        /// <summary>
        /// A new place of the kind of the parent the place's parent role points to.
        /// </summary>
        private static Place CreateParent(Place place)
        {
            if (place is Visn) return new Region();
            if (place is VistaSite) return new Visn();
            if (place is Facility) return new VistaSite();
            if (place is Division) return new Facility();
            if (place is Ward) return new Division();
            if (place is Bed) return new Ward();
            if (place is HospitalLocation) return new VistaSite();
            return null;
        }
    }
}
