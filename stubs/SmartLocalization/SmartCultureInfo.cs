// Stand-in for the SmartLocalization plug-in (not the plug-in's code): SmartCultureInfo, one language.
namespace SmartLocalization
{
    /// <summary>
    /// One language the game can show, named by its code (the name of its language file).
    /// </summary>
    public class SmartCultureInfo
    {
        /// <summary>
        /// The language code, for example "en" or "ru".
        /// </summary>
        public string languageCode;

        public SmartCultureInfo(string languageCode)
        {
            this.languageCode = languageCode;
        }
    }
}
