namespace BMS.Facade.Data
{
    /// <summary>
    /// An operation allowed on a resource.
    /// </summary>
    public class Permission
    {
        public string Operation { get; set; }
        public string ResourceExtension { get; set; }
    }

    /// <summary>
    /// The read and write access to a facility.
    /// </summary>
    public class PermissionFacility
    {
        public Facility Facility { get; set; }
        public bool ReadAccess { get; set; }
        public bool WriteAccess { get; set; }
    }
}
