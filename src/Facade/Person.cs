using System.Collections.Generic;
using MinoTia.HL7.ITS;

namespace BMS.Facade.Data
{
    /// <summary>
    /// A person of the registry, known at a VistA site by an IEN.
    /// </summary>
    public class Person
    {
        public II Id { get; set; }
        public string Ien { get; set; }
        public II VistaSite { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
    }

    /// <summary>
    /// A patient: a person with an SSN and an IEN per site.
    /// </summary>
    public class Patient : Person
    {
        public II SSN { get; set; }
        public List<II> IENList { get; set; }
    }
}
