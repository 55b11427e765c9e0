// Stand-in for I2 Localization's I2.Loc.LocalizationManager: current language state; no translation tables, so a term translates to itself.
using System;
using System.Collections.Generic;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        // The only language known without the game's translation tables.
        private static readonly List<string> languages = new List<string> { "English" };
        private static readonly List<string> languageCodes = new List<string> { "en" };
        private static int currentIndex = 0;

        public static string CurrentLanguage
        {
            get { return languages[currentIndex]; }
            set
            {
                // A language that is not in the list is ignored, so the current one stays.
                int index = FindLanguage(value, true);
                if (index >= 0)
                {
                    currentIndex = index;
                }
            }
        }

        public static string CurrentLanguageCode
        {
            get { return languageCodes[currentIndex]; }
            set
            {
                int index = languageCodes.IndexOf(value);
                if (index >= 0)
                {
                    currentIndex = index;
                }
            }
        }

        public static List<string> GetAllLanguages(bool skipDisabled = true) { return new List<string>(languages); }

        public static bool HasLanguage(string language, bool allowDiscardingRegion = true, bool initialize = true, bool skipDisabled = true)
        {
            return FindLanguage(language, allowDiscardingRegion) >= 0;
        }

        public static string GetTermTranslation(string term, bool fixForRTL = true, int maxLineLengthForRTL = 0, bool ignoreRTLnumbers = true, bool applyParameters = false, UnityEngine.GameObject localParametersRoot = null, string overrideLanguage = null)
        {
            return term;
        }

        public static TermData GetTermData(string term)
        {
            if (string.IsNullOrEmpty(term))
            {
                return null;
            }
            TermData data = new TermData();
            data.Term = term;
            data.Languages = new string[languages.Count];
            for (int i = 0; i < languages.Count; i++)
            {
                data.Languages[i] = term;
            }
            return data;
        }

        // Matches the full name ("English") or, when allowed, the name without a region
        // ("English (Canada)" -> "English").
        private static int FindLanguage(string language, bool allowDiscardingRegion)
        {
            if (string.IsNullOrEmpty(language))
            {
                return -1;
            }
            int index = languages.FindIndex(l => string.Equals(l, language, StringComparison.OrdinalIgnoreCase));
            if (index < 0 && allowDiscardingRegion)
            {
                int bracket = language.IndexOfAny(new char[] { '(', '[' });
                if (bracket > 0)
                {
                    string name = language.Substring(0, bracket).Trim();
                    index = languages.FindIndex(l => string.Equals(l, name, StringComparison.OrdinalIgnoreCase));
                }
            }
            return index;
        }
    }
}
