using System.Collections.Generic;
using System.Linq;

using MinoTia.HL7.ITS;
using MinoTia.HL7.ITS.Extension.EIS;
using MinoTia.HL7.RIM.Extension.COCT_MT050001_QUALIFIED;

using BMS.Facade.Data;

namespace BMS.ServicesWrapper.EIS
{
    /// <summary>
    /// Translates registry entities to places and persons, and persons to entities.
    /// </summary>
    internal static class Translator
    {
        /// <summary>
        /// The region of the entity; null for a null entity.
        /// </summary>
        public static Region TranslateRegion(Entity entity)
        {
            return (Region)EISExtensions.TranslateFromEntity(new Region(), entity);
        }

        /// <summary>
        /// The VISN of the entity; null for a null entity.
        /// </summary>
        public static Visn TranslateVisn(Entity entity)
        {
            return (Visn)EISExtensions.TranslateFromEntity(new Visn(), entity);
        }

        /// <summary>
        /// The VistA site of the entity; null for a null entity.
        /// </summary>
        public static VistaSite TranslateVistaSite(Entity entity)
        {
            return (VistaSite)EISExtensions.TranslateFromEntity(new VistaSite(), entity);
        }

        /// <summary>
        /// The facility of the entity; null for a null entity.
        /// </summary>
        public static Facility TranslateFacility(Entity entity)
        {
            return (Facility)EISExtensions.TranslateFromEntity(new Facility(), entity);
        }

        /// <summary>
        /// The division of the entity; null for a null entity.
        /// </summary>
        public static Division TranslateDivision(Entity entity)
        {
            return (Division)EISExtensions.TranslateFromEntity(new Division(), entity);
        }

        /// <summary>
        /// The ward of the entity; null for a null entity.
        /// </summary>
        public static Ward TranslateWard(Entity entity)
        {
            return (Ward)EISExtensions.TranslateFromEntity(new Ward(), entity);
        }

        /// <summary>
        /// The bed of the entity; null for a null entity.
        /// </summary>
        public static Bed TranslateBed(Entity entity)
        {
            return (Bed)EISExtensions.TranslateFromEntity(new Bed(), entity);
        }

        /// <summary>
        /// The hospital location of the entity; null for a null entity.
        /// </summary>
        public static HospitalLocation TranslateHospitalLocation(Entity entity)
        {
            return (HospitalLocation)EISExtensions.TranslateFromEntity(new HospitalLocation(), entity);
        }

        /// <summary>
        /// The patient of the entity: names, SSN (UID root SSN) and IEN per site (IEN_LIST); null for a
        /// null entity.
        /// </summary>
        public static Patient TranslatePatient(Entity entity)
        {
            if (entity == null)
                return null;

            Patient patient = new Patient();
            patient.Id = ExtractIdentifier(entity);
            patient.FirstName = EISExtensions.GetText(entity, "NAME_GIVEN");
            patient.LastName = EISExtensions.GetText(entity, "NAME_FAMILY");
            string ssn = EISExtensions.GetUidExtension(entity, "SSN");
            patient.SSN = (ssn == null) ? null : new II("SSN", ssn);
            patient.IENList = entity.TraitList.Where(a => a.TraitIdentifier == "IEN_LIST" && a.TraitValue is II).Select(a => a.TraitValue as II).ToList();
            return patient;
        }

        /// <summary>
        /// The medical person of the entity: names, IEN (UID root IEN) and VistA site (UID root SITE,
        /// in the entity's domain); null for a null entity.
        /// </summary>
        public static Person TranslatePerson(Entity entity)
        {
            if (entity == null)
                return null;

            Person person = new Person();
            person.Id = ExtractIdentifier(entity);
            person.FirstName = EISExtensions.GetText(entity, "NAME_GIVEN");
            person.LastName = EISExtensions.GetText(entity, "NAME_FAMILY");
            person.Ien = EISExtensions.GetUidExtension(entity, "IEN");
            string site = EISExtensions.GetUidExtension(entity, "SITE");
            person.VistaSite = (site == null) ? null : new II(entity.DomainIdentifier, site);
            return person;
        }

        /// <summary>
        /// Adds the traits of the person to the entity: names, and for a patient the SSN, the IEN per
        /// site and the PAT role, for a medical person the IEN, the VistA site and the PROV role. Values
        /// not set are left out.
        /// </summary>
        public static void TranslateToEntity(Person person, Entity entity)
        {
            if (person.LastName != null)
                EISExtensions.AddTrait(entity, "NAME_FAMILY", new ST(person.LastName));
            if (person.FirstName != null)
                EISExtensions.AddTrait(entity, "NAME_GIVEN", new ST(person.FirstName));

            EntityInRole player = new EntityInRole
            {
                EntityTypeIdentifier = entity.EntityTypeIdentifier,
                DomainIdentifier = entity.DomainIdentifier,
                Identifier = entity.Identifier
            };
            Patient patient = person as Patient;
            if (patient != null)
            {
                if (patient.SSN != null)
                    EISExtensions.AddTrait(entity, "UID", new II("SSN", patient.SSN.extension));
                if (patient.IENList != null)
                    foreach (II ien in patient.IENList)
                        EISExtensions.AddTrait(entity, "IEN_LIST", ien);
                EISExtensions.AddTrait(entity, "PAT", new R_Patient { Player = player });
            }
            else
            {
                if (person.Ien != null)
                    EISExtensions.AddTrait(entity, "UID", new II("IEN", person.Ien));
                if (person.VistaSite != null)
                    EISExtensions.AddTrait(entity, "UID", new II("SITE", person.VistaSite.extension));
                EISExtensions.AddTrait(entity, "PROV", new R_HealthCareProvider { Player = player });
            }
        }

        /// <summary>
        /// The id of the entity: root = its domain, extension = its identifier.
        /// </summary>
        public static II ExtractIdentifier(Entity entity)
        {
            return new II(entity.DomainIdentifier, entity.Identifier);
        }
    }
}
