using System;
using System.ComponentModel;
using System.Reflection;

namespace BMS.Facade.Data.Util
{
    /// <summary>
    /// The kinds of registry entities the central cache is told about.
    /// </summary>
    public enum EISEntities
    {
        Region,
        Visn,
        VistaSite,
        Facility,
        Division,
        Wards,
        Bed,
        HospitalLocation
    }

    /// <summary>
    /// The vocabulary domains.
    /// </summary>
    public enum Vocabulary
    {
        OrderableItem,
        Specialty,
        TreatingSpecialty,
        FacilityMovementType,
        MedicalCenterDivision
    }

    /// <summary>
    /// The vocabulary domains, described by their value set names.
    /// </summary>
    public enum VocabularyCodes
    {
        [Description("Orderable Item")]
        OrderableItem,
        [Description("Medical Specialty")]
        Specialty,
        [Description("Treating Specialty")]
        TreatingSpecialty,
        [Description("Facility Movement Type")]
        FacilityMovementType,
        [Description("Medical Center Division")]
        MedicalCenterDivision
    }

    /// <summary>
    /// What a vocabulary search matches on.
    /// </summary>
    public enum EVSProperties
    {
        Concept,
        Designation
    }

    /// <summary>
    /// The match algorithms of a vocabulary search, by their CTS names.
    /// </summary>
    public enum MatchAlgorithm
    {
        IdenticalIgnoreCase,
        StartsWithIgnoreCase,
        ContainsPhraseIgnoreCase
    }

    /// <summary>
    /// Extensions of enums.
    /// </summary>
    public static class EnumExtensions
    {
        /// <summary>
        /// The text of the value's DescriptionAttribute, else its name.
        /// </summary>
        public static string ToDescription(this Enum value)
        {
            FieldInfo field = value.GetType().GetField(value.ToString());
            DescriptionAttribute attribute = field == null ? null : (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
            return attribute == null ? value.ToString() : attribute.Description;
        }
    }
}
