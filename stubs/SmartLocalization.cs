// Stand-in for Smart Localization: the language manager reads Resources/Language.<code>.txt under
// Application.dataPath, one key=value a line.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace SmartLocalization
{
    public class SmartCultureInfo
    {
        public string englishName;
    }

    public class LanguageManager
    {
        private static LanguageManager instance;
        private readonly Dictionary<string, string> texts = new Dictionary<string, string>();

        public string defaultLanguage = "en";

        public SmartCultureInfo CurrentlyLoadedCulture { get; private set; }

        /// <summary>Made on first use, with the default language loaded.</summary>
        public static LanguageManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LanguageManager();
                    instance.ChangeLanguage(instance.defaultLanguage);
                }
                return instance;
            }
        }

        internal static void ResetInstance()
        {
            instance = null;
        }

        public void ChangeLanguage(string languageCode)
        {
            string file = Path.Combine(Application.dataPath, "Resources", "Language." + languageCode + ".txt");
            texts.Clear();
            foreach (string line in File.ReadAllLines(file))
            {
                int split = line.IndexOf('=');
                if (split > 0)
                    texts[line.Substring(0, split)] = line.Substring(split + 1);
            }
            CurrentlyLoadedCulture = new SmartCultureInfo { englishName = new CultureInfo(languageCode).EnglishName };
        }

        /// <summary>null for a key the language does not hold.</summary>
        public string GetTextValue(string key)
        {
            return texts.TryGetValue(key, out string value) ? value : null;
        }

        /// <summary>The English name of the neutral culture of the current UI culture; "Unknown" for
        /// the invariant culture.</summary>
        public string GetSystemLanguageEnglishName()
        {
            CultureInfo culture = CultureInfo.CurrentUICulture;
            while (!culture.IsNeutralCulture && !culture.Equals(CultureInfo.InvariantCulture))
                culture = culture.Parent;
            return culture.Equals(CultureInfo.InvariantCulture) ? "Unknown" : culture.EnglishName;
        }
    }
}
