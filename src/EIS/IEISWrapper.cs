using System.Collections.Generic;

using MinoTia.HL7.ITS;
using MinoTia.HL7.ITS.Extension.EIS;

using BMS.Facade.Data;
using BMS.ServicesWrapper.Proxy.EIS;

namespace BMS.ServicesWrapper.EIS
{
    /// <summary>
    /// The registry of places and persons, with its cache.
    /// </summary>
    public interface IEISWrapper
    {
        /// <summary>
        /// An entity management client, Windows-authenticated when the wrapper is.
        /// </summary>
        EntityManagementClient EntityClient { get; }

        /// <summary>
        /// The wards of a division, from the cache or else the registry.
        /// </summary>
        IList<Ward> GetWards(II divisionId);

        /// <summary>
        /// The wards of the given ids, cached ones first, the rest from the registry.
        /// </summary>
        IList<Ward> GetWards(List<II> wardIds);

        /// <summary>
        /// The wards owned by a VistA site, from the cache or else the registry.
        /// </summary>
        IList<Ward> GetWardsByVistaSiteId(II vistaSiteId);

        /// <summary>
        /// A ward by id, from the cache or else the registry.
        /// </summary>
        Ward GetWard(II id);

        /// <summary>
        /// A ward by IEN and VistA site, from the cache or else the registry; null when none.
        /// </summary>
        Ward GetWard(string ien, II vistaSiteId);

        /// <summary>
        /// Creates a ward in the registry, sets its Id, and refreshes the caches.
        /// </summary>
        void CreateWard(Ward ward);

        /// <summary>
        /// Updates a ward in the registry and refreshes the caches.
        /// </summary>
        void UpdateWard(Ward ward);

        /// <summary>
        /// All facilities, from the cache or else the registry.
        /// </summary>
        IList<Facility> GetFacilities();

        /// <summary>
        /// All facilities, from the cache or else the registry through the Windows-authenticated client.
        /// </summary>
        IList<Facility> GetFacilitiesUsingWindowsAuthentication();

        /// <summary>
        /// The facilities of a VistA site, by name.
        /// </summary>
        IList<Facility> GetFacilities(II vistaSiteId);

        /// <summary>
        /// A facility by id, from the cache or else the registry.
        /// </summary>
        Facility GetFacility(II id);

        /// <summary>
        /// The facilities of the divisions of a ward.
        /// </summary>
        IList<Facility> GetFacilityIdsForWard(II wardId);

        /// <summary>
        /// Updates a facility in the registry and refreshes the caches.
        /// </summary>
        void UpdateFacility(Facility facility);

        /// <summary>
        /// The facility of a division; null when none.
        /// </summary>
        Facility GetFacilityByDivisionId(II divisionId);

        /// <summary>
        /// All VISNs, from the cache or else the registry through the Windows-authenticated client.
        /// </summary>
        IList<Visn> GetVisnsUsingWindowsAuthentication();

        /// <summary>
        /// The VISNs of a region, from the cache or else the registry.
        /// </summary>
        IList<Visn> GetVisns(II regionId);

        /// <summary>
        /// A VISN by id, from the cache or else the registry.
        /// </summary>
        Visn GetVisn(II id);

        /// <summary>
        /// A VISN by number, from the cache or else the registry.
        /// </summary>
        Visn GetVisnByNumber(string number);

        /// <summary>
        /// The VistA sites of a VISN, from the cache or else the registry.
        /// </summary>
        IList<VistaSite> GetVistaSites(II visnId);

        /// <summary>
        /// All VistA sites, from the cache or else the registry through the Windows-authenticated client.
        /// </summary>
        IList<VistaSite> GetVistaSitesUsingWindowsAuthentication();

        /// <summary>
        /// A VistA site by id, from the cache or else the registry.
        /// </summary>
        VistaSite GetVistaSite(II id);

        /// <summary>
        /// A VistA site by code, from the cache or else the registry.
        /// </summary>
        VistaSite GetVistaSiteByCode(string code);

        /// <summary>
        /// The hospital locations of a VistA site, from the cache or else the registry.
        /// </summary>
        IList<HospitalLocation> GetHospitalLocations(II vistaSiteId);

        /// <summary>
        /// The hospital locations of a VistA site, from the registry.
        /// </summary>
        IList<HospitalLocation> GetHospitalLocationsByVistaDB(II vistaSiteId);

        /// <summary>
        /// A hospital location by IEN and VistA site, from the cache or else the registry; null when none.
        /// </summary>
        HospitalLocation GetHospitalLocation(string ien, II vistaSiteId);

        /// <summary>
        /// Creates a hospital location in the registry, sets its Id, and refreshes the caches.
        /// </summary>
        void CreateHospitalLocation(HospitalLocation hospitalLocation);

        /// <summary>
        /// A bed by IEN and VistA site, from the cache or else the registry; null when none.
        /// </summary>
        Bed GetBed(string ien, II vistaSiteId);

        /// <summary>
        /// Creates a bed in the registry with its wards and divisions, sets its Id, and refreshes the caches.
        /// </summary>
        void CreateBed(Bed bed);

        /// <summary>
        /// Updates a bed in the registry, its wards and comments included, and refreshes the caches.
        /// </summary>
        void UpdateBed(Bed bed);

        /// <summary>
        /// Inactivates a bed in the registry and removes it from the caches.
        /// </summary>
        void DeleteBed(II id);

        /// <summary>
        /// Removes the link between a bed and a division.
        /// </summary>
        void DeleteAssociationBetweenBedAndDivision(Bed bed, Division division);

        /// <summary>
        /// Moves the bed from the old division to the new division.
        /// </summary>
        void UpdateAssociationBetweenBedAndDivision(Bed bed, Division oldDivision, Division newDivision);

        /// <summary>
        /// The beds of the given ids, cached ones first, the rest from the registry.
        /// </summary>
        IList<Bed> GetBeds(List<II> bedIds, II vistaSiteId);

        /// <summary>
        /// The beds of a VistA site, from the registry.
        /// </summary>
        List<Bed> GetBedsByVistaTrait(II vistaSiteId);

        /// <summary>
        /// A patient by id, kept only when it has an IEN at the given site (when a site is given).
        /// </summary>
        Patient GetPatientById(II id, string vistaCode);

        /// <summary>
        /// The patients of the given ids, kept only when they have an IEN at the given site (when a site is given).
        /// </summary>
        IList<Patient> GetPatientsByIds(IList<II> ids, string vistaCode);

        /// <summary>
        /// A patient by SSN, at the given site when a site is given; null when none.
        /// </summary>
        Patient GetPatientBySsn(II ssn, string vistaCode);

        /// <summary>
        /// The patients whose last name starts with the given text, at the given site when a site is given.
        /// </summary>
        IList<Patient> GetPatientsByLastName(string lastName, string vistaCode);

        /// <summary>
        /// The patients by last-name initial and the last digits of the SSN, at the given site when a site is given.
        /// </summary>
        IList<Patient> GetPatientsByLastNameInitialAndLastFourSSN(string filter, string vistaCode);

        /// <summary>
        /// Creates a patient in the current domain and sets its Id.
        /// </summary>
        void CreatePatient(Patient patient);

        /// <summary>
        /// Updates a patient in the registry.
        /// </summary>
        void UpdatePatient(Patient patient);

        /// <summary>
        /// Inactivates a patient in the registry.
        /// </summary>
        void DeletePatient(II id);

        /// <summary>
        /// A medical person by IEN and VistA site; null when none.
        /// </summary>
        Person GetMedicalPerson(string ien, II vistaSiteId);

        /// <summary>
        /// Creates a medical person in the current domain and sets its Id.
        /// </summary>
        void CreateMedicalPerson(Person person);

        /// <summary>
        /// Updates a medical person in the registry.
        /// </summary>
        void UpdateMedicalPerson(Person person);

        /// <summary>
        /// The places of the kind of the given place, from the registry.
        /// </summary>
        IList<Place> GetPlaces(Place metadata);

        /// <summary>
        /// The places of the kind of the given place under the given parent, from the registry.
        /// </summary>
        IList<Place> GetPlaces(Place metadata, II parentId);

        /// <summary>
        /// The registry entity of a place, with all its traits; null when none.
        /// </summary>
        Entity GetEntityById(Place place);

        /// <summary>
        /// The domains of the registry.
        /// </summary>
        IList<string> GetDomains();

        /// <summary>
        /// Fills the registry cache with the place hierarchy.
        /// </summary>
        void FillCache();

        /// <summary>
        /// Empties the registry cache.
        /// </summary>
        void FlushCache();
    }
}
