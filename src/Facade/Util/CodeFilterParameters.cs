using System.Collections.Generic;

namespace BMS.Facade.Data.Util
{
    /// <summary>
    /// The parameters of a vocabulary lookup.
    /// </summary>
    public class CodeFilterParameters
    {
        public string VocabularyDomain { get; set; }
        public string MatchText { get; set; }
        public string Language { get; set; }
        public MatchAlgorithm MatchAlgorithm { get; set; }
        public int MaxSelectedCodes { get; set; }
        public EVSProperties MatchProperty { get; set; }
    }

    /// <summary>
    /// The parameters of a vocabulary lookup that also returns the named properties.
    /// </summary>
    public class CodeFilterParametersWithProperty : CodeFilterParameters
    {
        public List<string> Properties { get; set; }
    }

    /// <summary>
    /// The size limits of vocabulary expansions and searches.
    /// </summary>
    public class CTSConstant
    {
        public int MaxExpansionSize { get; set; } = 1000;
        public int MaxSearchSize { get; set; } = 100;
    }
}
