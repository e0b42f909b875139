// Stand-in for the SmartLocalization plug-in (not the plug-in's code): LanguageManager, reading the game's language files.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace SmartLocalization
{
    /// <summary>
    /// Holds the texts of the current language and switches languages.
    /// Each language is one UTF-8 file "&lt;code&gt;.txt" in <see cref="LanguageFolder"/> (en.txt, ru.txt).
    /// A file holds "Key=Value" lines; blank lines and lines starting with '#' are skipped. The key is
    /// trimmed, the value is taken as written after the first '=', with "\n" read as a line break and
    /// "\\" as a backslash.
    /// </summary>
    public class LanguageManager
    {
        private const string DefaultLanguageCode = "en";
        private const string FileExtension = ".txt";

        private static LanguageManager instance;

        private Dictionary<string, string> texts = new Dictionary<string, string>();

        /// <summary>
        /// The folder of the language files; by default Assets/Resources/Localization next to the
        /// program, where the game's build copies them. Tests may point it elsewhere.
        /// </summary>
        public static string LanguageFolder { get; set; } =
            Path.Combine(AppContext.BaseDirectory, "Assets", "Resources", "Localization");

        /// <summary>
        /// The manager, created on first use with English (or else the first language found) loaded.
        /// </summary>
        public static LanguageManager Instance
        {
            get
            {
                if (instance == null)
                    instance = new LanguageManager();
                return instance;
            }
        }

        public static bool HasInstance
        {
            get { return instance != null; }
        }

        /// <summary>
        /// Raised after every successful ChangeLanguage, with the manager.
        /// </summary>
        public event Action<LanguageManager> OnChangeLanguage;

        public SmartCultureInfo CurrentlyLoadedCulture { get; private set; }

        private LanguageManager()
        {
            var languages = GetSupportedLanguages();
            if (languages.Count == 0)
                throw new FileNotFoundException("No language files (*" + FileExtension + ") in " + LanguageFolder);
            Load(languages[0]);
        }

        /// <summary>
        /// Makes sure the manager exists. It is a plain object, so a scene change never removes it.
        /// </summary>
        public static void SetDontDestroyOnLoad()
        {
            var manager = Instance;
        }

        /// <summary>
        /// The text of the key in the current language, or null when the language has no such key.
        /// </summary>
        public string GetTextValue(string key)
        {
            string value;
            if (key != null && texts.TryGetValue(key, out value))
                return value;
            return null;
        }

        /// <summary>
        /// Loads the language with this code (case ignored) and raises OnChangeLanguage. A code with
        /// no language file changes nothing and raises nothing.
        /// </summary>
        public void ChangeLanguage(string languageCode)
        {
            var culture = FindSupported(languageCode);
            if (culture == null)
                return;
            Load(culture);
            if (OnChangeLanguage != null)
                OnChangeLanguage(this);
        }

        public void ChangeLanguage(SmartCultureInfo cultureInfo)
        {
            if (cultureInfo != null)
                ChangeLanguage(cultureInfo.languageCode);
        }

        /// <summary>
        /// The language of CultureInfo.CurrentUICulture ("ru-RU", else "ru") if it has a file, else null.
        /// </summary>
        public SmartCultureInfo GetDeviceCultureIfSupported()
        {
            var culture = CultureInfo.CurrentUICulture;
            return FindSupported(culture.Name) ?? FindSupported(culture.TwoLetterISOLanguageName);
        }

        /// <summary>
        /// A new list with one entry per language file: English first, then the others by code.
        /// </summary>
        public List<SmartCultureInfo> GetSupportedLanguages()
        {
            var codes = new List<string>();
            if (Directory.Exists(LanguageFolder))
            {
                foreach (var path in Directory.GetFiles(LanguageFolder, "*" + FileExtension))
                    codes.Add(Path.GetFileNameWithoutExtension(path));
            }
            codes.Sort((a, b) =>
            {
                bool aDefault = a == DefaultLanguageCode, bDefault = b == DefaultLanguageCode;
                if (aDefault != bDefault)
                    return aDefault ? -1 : 1;
                return string.CompareOrdinal(a, b);
            });
            return codes.ConvertAll(code => new SmartCultureInfo(code));
        }

        private SmartCultureInfo FindSupported(string languageCode)
        {
            if (string.IsNullOrEmpty(languageCode))
                return null;
            return GetSupportedLanguages().Find(
                language => string.Equals(language.languageCode, languageCode, StringComparison.OrdinalIgnoreCase));
        }

        private void Load(SmartCultureInfo culture)
        {
            var path = Path.Combine(LanguageFolder, culture.languageCode + FileExtension);
            var loaded = new Dictionary<string, string>();
            var lines = File.ReadAllLines(path, Encoding.UTF8);
            for (int i = 0; i < lines.Length; i++)
            {
                var line = lines[i];
                var trimmed = line.Trim();
                if (trimmed.Length == 0 || trimmed[0] == '#')
                    continue;

                int equals = line.IndexOf('=');
                var key = equals < 0 ? "" : line.Substring(0, equals).Trim();
                if (key.Length == 0)
                    throw new InvalidDataException(path + ":" + (i + 1) + ": expected Key=Value");
                if (loaded.ContainsKey(key))
                    throw new InvalidDataException(path + ":" + (i + 1) + ": key " + key + " is given twice");
                loaded.Add(key, Unescape(line.Substring(equals + 1)));
            }

            texts = loaded;
            CurrentlyLoadedCulture = culture;
        }

        private static string Unescape(string value)
        {
            if (value.IndexOf('\\') < 0)
                return value;

            var builder = new StringBuilder(value.Length);
            for (int i = 0; i < value.Length; i++)
            {
                char c = value[i];
                if (c == '\\' && i + 1 < value.Length && (value[i + 1] == 'n' || value[i + 1] == '\\'))
                {
                    i++;
                    builder.Append(value[i] == 'n' ? '\n' : '\\');
                }
                else
                {
                    builder.Append(c);
                }
            }
            return builder.ToString();
        }
    }
}
