namespace BMS.Facade.Data
{
    /// <summary>
    /// A comment on a bed, given by a division.
    /// </summary>
    public class BedComment
    {
        public Division Division { get; set; }
        public string Comment { get; set; }
    }
}
