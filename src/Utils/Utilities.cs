namespace BMS.Utils
{
    /// <summary>
    /// Small helpers.
    /// </summary>
    public static class Utilities
    {
        /// <summary>
        /// The base language of a language code: "en-US" gives "en".
        /// </summary>
        public static string GetBaseLanguage(string language)
        {
            if (language == null)
                return null;
            return language.Split('-')[0];
        }
    }
}
