using System.Collections.Generic;
using MinoTia.HL7.ITS;

namespace BMS.Facade.Data
{
    /// <summary>
    /// A place of the registry.
    /// </summary>
    public class Place
    {
        public II Id { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// A region.
    /// </summary>
    public class Region : Place
    {
    }

    /// <summary>
    /// A VISN, within a region.
    /// </summary>
    public class Visn : Place
    {
        public string Number { get; set; }
        public Region Region { get; set; }
    }

    /// <summary>
    /// A VistA site, within a VISN.
    /// </summary>
    public class VistaSite : Place
    {
        public string Code { get; set; }
        public Visn Visn { get; set; }
    }

    /// <summary>
    /// A facility, within a VistA site.
    /// </summary>
    public class Facility : Place
    {
        public string Code { get; set; }
        public VistaSite VistaSite { get; set; }
    }

    /// <summary>
    /// A division, within a facility.
    /// </summary>
    public class Division : Place
    {
        public Facility Facility { get; set; }
    }

    /// <summary>
    /// A ward of a VistA site, in one or more divisions.
    /// </summary>
    public class Ward : Place
    {
        public string Ien { get; set; }
        public VistaSite VistaSite { get; set; }
        public List<Division> DivisionList { get; set; }
    }

    /// <summary>
    /// A bed of a VistA site, in one or more wards, with its comments per division.
    /// </summary>
    public class Bed : Place
    {
        public string Ien { get; set; }
        public VistaSite VistaSite { get; set; }
        public List<Ward> WardList { get; set; }
        public List<BedComment> CommentList { get; set; }
    }

    /// <summary>
    /// A hospital location of a VistA site.
    /// </summary>
    public class HospitalLocation : Place
    {
        public string Ien { get; set; }
        public VistaSite VistaSite { get; set; }
    }
}
