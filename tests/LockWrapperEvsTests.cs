/*
 * Checks that the EVS lock wrapper writes treating-specialty and medical-center-division concepts
 * through to the EVS store and records an "UpdateEVSCache" notice naming the code and its code
 * system. Each test builds a unique prefixed code and drops it in a finally block, so a failed
 * assertion leaves no concept behind for later runs.
 */
using BMS.ServicesWrapper.EVS;
using MinoTia.HL7.ITS;
using Xunit;

namespace BMS.ServicesWrapper.Tests
{
    [Collection("stand-ins")]
    public class LockWrapperEvsTests
    {
        [Fact]
        public void Job14_InsertIfAbsent_InsertsANewCode_AndLeavesAnExistingOne()
        {
            string code = EvsKit.Fresh("TS-");
            var cd = new CD { code = code, codeSystem = EvsKit.TreatingSpecialtyId, codeSystemName = "TreatingSpecialty", displayName = "Test Ward" };
            try
            {
                EIS_EVSLockWrapper.InsertTreatingSpecialty(cd, "500");
                Assert.True(EVSFactory.InstanceWindows.ConceptCodeExists(code, EvsKit.TreatingSpecialtyId));
                Assert.True(EvsKit.Noticed("UpdateEVSCache", code, "TreatingSpecialty"));

                // Inserting again with a changed display name must leave "Test Ward" in place,
                // which shows the insert skips a code that already exists.
                cd.displayName = "Other Ward";
                EIS_EVSLockWrapper.InsertTreatingSpecialty(cd, "500");
                Assert.Equal("Test Ward", EvsKit.DisplayOf(EVSFactory.Instance.GetCodesDB(EvsKit.Query("TreatingSpecialty")), code));
            }
            finally
            {
                EvsKit.Drop(EvsKit.TreatingSpecialtyId, code);
            }
        }

        [Fact]
        public void Job14_Update_ReplacesTheConcept()
        {
            string code = EvsKit.Fresh("MCD-");
            // Seeds the code with an old display name so the update has an existing concept to
            // replace.
            EvsKit.Put(EvsKit.DivisionId, code, "Old Division");
            try
            {
                var cd = new CD { code = code, codeSystem = EvsKit.DivisionId, codeSystemName = "MedicalCenterDivision", displayName = "New Division" };
                EIS_EVSLockWrapper.UpdateMedicalCenterDivision(cd, "500");
                Assert.Equal("New Division", EvsKit.DisplayOf(EVSFactory.Instance.GetCodesDB(EvsKit.Query("MedicalCenterDivision")), code));
                Assert.True(EvsKit.Noticed("UpdateEVSCache", code, "MedicalCenterDivision"));
            }
            finally
            {
                EvsKit.Drop(EvsKit.DivisionId, code);
            }
        }
    }
}
