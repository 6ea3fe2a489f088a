using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using EVSInterfacer = BMS.ServicesWrapper.EVS.EVSFactory;
using EISInterfacer = BMS.ServicesWrapper.EIS.EISFactory;
using BMS.ServicesWrapper.EIS;
using BMS.ServicesWrapper.EVS;
using BMS.Facade.Data;
using BMS.Utils;
using MinoTia.HL7.ITS;

namespace BMS.ServicesWrapper
{
    /// <summary>
    /// This class synchronizes within a process all the thread calls to insert [EVS] and [EIS] data
    /// </summary>
    public class EIS_EVSLockWrapper
    {

        /// <summary>
        /// This dictionary provides objects used to lock down EIS concept code calls
        /// </summary>
        static ConcurrentDictionary<string, object> _eisSyncLocks = new ConcurrentDictionary<string, object>();
        /// <summary>
        /// This dictionary provides objects used to lock down EVS concept code calls
        /// </summary>
        static ConcurrentDictionary<string, object> _evsSyncLocks = new ConcurrentDictionary<string, object>();


        /// <summary>
        /// Inserts a single Bed object into [EIS]
        /// </summary>
        /// <param name="obj">Bed object</param>
        /// <param name="vistaCode">Vista Code Site</param>
        public static void InsertBed(Bed obj, string vistaCode)
        {
            // One lock per site and entity kind. For vistaCode "123" the key is "123_bed", so
            // different sites and kinds never wait on each other.
            string lock_key = vistaCode + "_bed";

            // ContainsKey followed by TryAdd can race, but TryAdd keeps only the first object
            // stored for a key, and the indexer below returns that stored object, so every thread
            // locks the same instance. The same pattern is used in every method here.
            if (!_eisSyncLocks.ContainsKey(lock_key)) _eisSyncLocks.TryAdd(lock_key, new object());

            // Holding the lock across both the lookup and the create makes check-then-create
            // atomic within this process. Without it, two threads could both miss the bed and both
            // create it. Other processes are not covered.
            lock (_eisSyncLocks[lock_key])
            {
                try
                {
                    // The lookup is by IEN and site together, so the same IEN at two sites gives
                    // two separate records.
                    var bedval = EISInterfacer.InstanceWindows.GetBed(obj.Ien, obj.VistaSite.Id);
                    if (bedval == null)
                    {
                        EISInterfacer.InstanceWindows.CreateBed(obj);
                    }
                    else
                    {
                        // IEN is unique for any site, which means that it exists as a key in the [Place] table
                        obj.Id = bedval.Id;
                    }
                }
                catch (Exception e)
                {
                    // Failures are only traced and never rethrown. On failure obj.Id stays unset,
                    // and the caller gets no sign that anything failed.
                    Tracer.TraceException(e);
                }
            }

        }

        /// <summary>
        /// Inserts a single Ward object into [EIS]
        /// </summary>
        /// <param name="obj">Ward object</param>
        /// <param name="vistaCode">Vista Code Site</param>
        public static void InsertWard(Ward obj, string vistaCode)
        {
            string lock_key = vistaCode + "_ward";

            if (!_eisSyncLocks.ContainsKey(lock_key)) _eisSyncLocks.TryAdd(lock_key, new object());

            lock (_eisSyncLocks[lock_key])
            {
                try
                {
                    var wardval = EISInterfacer.InstanceWindows.GetWard(obj.Ien, obj.VistaSite.Id);
                    if (wardval == null)
                    {
                        EISInterfacer.InstanceWindows.CreateWard(obj);
                    }
                    else
                    {
                        obj.Id = wardval.Id;
                    }
                }
                catch (Exception e)
                {
                    Tracer.TraceException(e);
                }
            }
        }

        /// <summary>
        /// Inserts a single Hospital Location object into [EIS]
        /// </summary>
        /// <param name="obj">Hospital Location object</param>
        /// <param name="vistaCode">Vista Code Site</param>
        public static void InsertHospitalLocation(HospitalLocation obj, string vistaCode)
        {
            string lock_key = vistaCode + "_hospital";

            if (!_eisSyncLocks.ContainsKey(lock_key)) _eisSyncLocks.TryAdd(lock_key, new object());

            lock (_eisSyncLocks[lock_key])
            {
                try
                {
                    var hlval = EISInterfacer.InstanceWindows.GetHospitalLocation(obj.Ien, obj.VistaSite.Id);
                    if (hlval == null)
                    {
                        EISInterfacer.InstanceWindows.CreateHospitalLocation(obj);
                    }
                    else
                    {
                        obj.Id = hlval.Id;
                    }
                }
                catch (Exception e)
                {
                    Tracer.TraceException(e);
                }
            }
        }

        /// <summary>
        /// Inserts a single Patient object into [EIS]
        /// </summary>
        /// <param name="obj">Patient object</param>
        /// <param name="vistaCode">Vista Code Site</param>
        public static void InsertPatient(Patient obj, string vistaCode)
        {
            // One process-wide key for every site, because the lookup below is by SSN alone and
            // ignores the site, so two sites sending the same person must not both see "not found"
            // and create two patients.
            string lock_key = "patient";

            if (!_eisSyncLocks.ContainsKey(lock_key)) _eisSyncLocks.TryAdd(lock_key, new object());

            lock (_eisSyncLocks[lock_key])
            {
                try
                {
                    var persval = EISInterfacer.InstanceWindows.GetPatientBySsn(obj.SSN, null);
                    if (persval == null)
                    {
                        EISInterfacer.InstanceWindows.CreatePatient(obj);
                    }
                    else
                    {
                        // Picks this site's identifier from the incoming patient by matching root
                        // against vistaCode, ignoring case. If none matches, ien is null, nothing
                        // is added and the existing record is left unchanged.
                        var ien = obj.IENList.Where(ii => ii.root.Equals(vistaCode, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();
                        // The site identifier is appended and saved only when the exact root and
                        // extension pair is missing, so repeated calls for the same site leave the
                        // list unchanged.
                        if (ien != null && !CheckPatientIen(persval, ien))
                        {
                            // A stored patient may come back with no identifier list at all; one
                            // is created so this site's identifier can be added.
                            if (persval.IENList == null) persval.IENList = new List<II>();
                            persval.IENList.Add(ien);
                            EISInterfacer.InstanceWindows.UpdatePatient(persval);
                        }
                        // The caller's object takes the stored Id whether or not an update was
                        // needed, so later work refers to the existing patient instead of a new
                        // one.
                        obj.Id = persval.Id;
                    }
                }
                catch (Exception e)
                {
                    Tracer.TraceException(e);
                }
            }
        }
        public static void InsertMedicalPerson(BMS.Facade.Data.Person obj, string vistaCode)
        {
            string lock_key = vistaCode + "_person";

            if (!_eisSyncLocks.ContainsKey(lock_key)) _eisSyncLocks.TryAdd(lock_key, new object());

            lock (_eisSyncLocks[lock_key])
            {
                try
                {
                    // The whole VistaSite is passed here, whereas bed, ward and location lookups
                    // pass VistaSite.Id.
                    var persval = EISInterfacer.InstanceWindows.GetMedicalPerson(obj.Ien, obj.VistaSite);
                    if (persval == null)
                    {
                        EISInterfacer.InstanceWindows.CreateMedicalPerson(obj);
                    }
                    else
                    {
                        obj.Id = persval.Id;
                    }
                }
                catch (Exception e)
                {
                    Tracer.TraceException(e);
                }
            }
        }
        /// <summary>
        /// Returns true only when the patient already holds an identifier with the same root,
        /// compared without case, and the same extension, compared exactly. A null or empty list
        /// returns false, which makes the caller add the identifier.
        /// </summary>
        private static bool CheckPatientIen(BMS.Facade.Data.Patient patient, II ien)
        {
            // Null and there was no site found in the patient's tables
            if (patient.IENList == null) return false;
            // Not actually null, but empty? This means that the list needs to be populated
            if (patient.IENList != null && patient.IENList.Count == 0) return false;
            // There is a list of non zero length
            else if (patient.IENList != null && patient.IENList.Count > 0)
            {
                // This site should exist in the tables otherwise we may be checking a new site
                if (patient.IENList.Where(ii => ii.root.Equals(ien.root, StringComparison.InvariantCultureIgnoreCase) && ii.extension.Equals(ien.extension)).FirstOrDefault() != null)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Inserts a singel Orderable Item object
        /// </summary>
        /// <param name="obj">OrderableItem CD</param>
        /// <param name="vistaCode">Vista site code</param>
        public static void InsertOrderableItem(CD obj, string vistaCode)
        {
            // The lock key holds both site and code system, for example "123_" plus the code
            // system name. The existence check, however, uses code and codeSystem only, so calls
            // on different keys that share a code system are not serialized against each other.
            string lock_key = vistaCode + "_" + obj.codeSystemName;

            if (!_evsSyncLocks.ContainsKey(lock_key)) _evsSyncLocks.TryAdd(lock_key, new object());

            lock (_evsSyncLocks[lock_key])
            {
                try
                {
                    // A concept is inserted only when its code is absent from the code system. An
                    // existing concept is left untouched; the Update methods handle changes.
                    if (!EVSInterfacer.InstanceWindows.ConceptCodeExists(obj.code, obj.codeSystem))
                        EVSInterfacer.InstanceWindows.InsertConcept(obj);
                }
                catch (Exception e)
                {
                    Tracer.TraceException(e);
                }
            }
        }


        /// <summary>
        /// Inserts a single Medical Specialty
        /// </summary>
        /// <param name="obj">Specialty object</param>
        /// <param name="vistaCode">Vista site code</param>
        public static void InsertSpecialty(CD obj, string vistaCode)
        {
            // This key uses the code system name only, with no site, so specialty inserts and
            // updates from every site share one lock. vistaCode is not used in this method.
            string lock_key = obj.codeSystemName;

            if (!_evsSyncLocks.ContainsKey(lock_key)) _evsSyncLocks.TryAdd(lock_key, new object());

            lock (_evsSyncLocks[lock_key])
            {
                try
                {
                    if (!EVSInterfacer.InstanceWindows.ConceptCodeExists(obj.code, obj.codeSystem))
                        EVSInterfacer.InstanceWindows.InsertConcept(obj);
                }
                catch (Exception e)
                {
                    Tracer.TraceException(e);
                }
            }
        }

        /// <summary>
        /// Inserts a single Treating Specialty
        /// </summary>
        /// <param name="obj">Treating Specialty object</param>
        /// <param name="vistaCode">Vista site code</param>
        public static void InsertTreatingSpecialty(CD obj, string vistaCode)
        {
            string lock_key = vistaCode + "_" + obj.codeSystemName;

            if (!_evsSyncLocks.ContainsKey(lock_key)) _evsSyncLocks.TryAdd(lock_key, new object());

            lock (_evsSyncLocks[lock_key])
            {
                try
                {
                    if (!EVSInterfacer.InstanceWindows.ConceptCodeExists(obj.code, obj.codeSystem))
                        EVSInterfacer.InstanceWindows.InsertConcept(obj);
                }
                catch (Exception e)
                {
                    Tracer.TraceException(e);
                }
            }
        }

        /// <summary>
        /// Inserts a set of Facility Movement Types
        /// </summary>
        /// <param name="obj">FacilityMovementType object</param>
        /// <param name="vistaCode">Vista site code</param>
        public static void InsertFacilityMovementType(CD obj, string vistaCode)
        {
            string lock_key = vistaCode + "_" + obj.codeSystemName;

            if (!_evsSyncLocks.ContainsKey(lock_key)) _evsSyncLocks.TryAdd(lock_key, new object());

            lock (_evsSyncLocks[lock_key])
            {
                try
                {
                    if (!EVSInterfacer.InstanceWindows.ConceptCodeExists(obj.code, obj.codeSystem))
                        EVSInterfacer.InstanceWindows.InsertConcept(obj);
                }
                catch (Exception e)
                {
                    Tracer.TraceException(e);
                }
            }
        }

        /// <summary>
        /// Inserts a set of Medical Center Divisions
        /// </summary>
        /// <param name="obj">MedicalCenterDivision object</param>
        /// <param name="vistaCode">Vista site code</param>
        public static void InsertMedicalCenterDivision(CD obj, string vistaCode)
        {
            string lock_key = vistaCode + "_" + obj.codeSystemName;

            if (!_evsSyncLocks.ContainsKey(lock_key)) _evsSyncLocks.TryAdd(lock_key, new object());

            lock (_evsSyncLocks[lock_key])
            {
                try
                {
                    if (!EVSInterfacer.InstanceWindows.ConceptCodeExists(obj.code, obj.codeSystem))
                        EVSInterfacer.InstanceWindows.InsertConcept(obj);
                }
                catch (Exception e)
                {
                    Tracer.TraceException(e);
                }
            }
        }


        /// <summary>
        /// Updates a single Orderable Item object
        /// </summary>
        /// <param name="obj">OrderableItem CD</param>
        /// <param name="vistaCode">Vista site code</param>
        public static void UpdateOrderableItem(CD obj, string vistaCode)
        {
            string lock_key = vistaCode + "_" + obj.codeSystemName;

            if (!_evsSyncLocks.ContainsKey(lock_key)) _evsSyncLocks.TryAdd(lock_key, new object());

            lock (_evsSyncLocks[lock_key])
            {
                try
                {
                    // The update runs under the same key as the matching insert, so it cannot
                    // interleave with that insert's check-and-insert step.
                    EVSInterfacer.InstanceWindows.UpdateConcept(obj);
                }
                catch (Exception e)
                {
                    Tracer.TraceException(e);
                }
            }
        }


        /// <summary>
        /// Updates a single Medical Specialty
        /// </summary>
        /// <param name="obj">Specialty object</param>
        /// <param name="vistaCode">Vista site code</param>
        public static void UpdateSpecialty(CD obj, string vistaCode)
        {
            // Keyed on the code system name alone, matching InsertSpecialty, so a specialty update
            // and insert never run at the same time.
            string lock_key = obj.codeSystemName;

            if (!_evsSyncLocks.ContainsKey(lock_key)) _evsSyncLocks.TryAdd(lock_key, new object());

            lock (_evsSyncLocks[lock_key])
            {
                try
                {
                    EVSInterfacer.InstanceWindows.UpdateConcept(obj);
                }
                catch (Exception e)
                {
                    Tracer.TraceException(e);
                }
            }
        }

        /// <summary>
        /// Updates a single Treating Specialty
        /// </summary>
        /// <param name="obj">Treating Specialty object</param>
        /// <param name="vistaCode">Vista site code</param>
        public static void UpdateTreatingSpecialty(CD obj, string vistaCode)
        {
            string lock_key = vistaCode + "_" + obj.codeSystemName;

            if (!_evsSyncLocks.ContainsKey(lock_key)) _evsSyncLocks.TryAdd(lock_key, new object());

            lock (_evsSyncLocks[lock_key])
            {
                try
                {
                    EVSInterfacer.InstanceWindows.UpdateConcept(obj);
                }
                catch (Exception e)
                {
                    Tracer.TraceException(e);
                }
            }
        }

        /// <summary>
        /// Updates a set of Facility Movement Types
        /// </summary>
        /// <param name="obj">FacilityMovementType object</param>
        /// <param name="vistaCode">Vista site code</param>
        public static void UpdateFacilityMovementType(CD obj, string vistaCode)
        {
            string lock_key = vistaCode + "_" + obj.codeSystemName;

            if (!_evsSyncLocks.ContainsKey(lock_key)) _evsSyncLocks.TryAdd(lock_key, new object());

            lock (_evsSyncLocks[lock_key])
            {
                try
                {
                    EVSInterfacer.InstanceWindows.UpdateConcept(obj);
                }
                catch (Exception e)
                {
                    Tracer.TraceException(e);
                }
            }
        }

        /// <summary>
        /// Updates a set of Medical Center Divisions
        /// </summary>
        /// <param name="obj">MedicalCenterDivision object</param>
        /// <param name="vistaCode">Vista site code</param>
        public static void UpdateMedicalCenterDivision(CD obj, string vistaCode)
        {
            string lock_key = vistaCode + "_" + obj.codeSystemName;

            if (!_evsSyncLocks.ContainsKey(lock_key)) _evsSyncLocks.TryAdd(lock_key, new object());

            lock (_evsSyncLocks[lock_key])
            {
                try
                {
                    EVSInterfacer.InstanceWindows.UpdateConcept(obj);
                }
                catch (Exception e)
                {
                    Tracer.TraceException(e);
                }
            }
        }

    }
}
