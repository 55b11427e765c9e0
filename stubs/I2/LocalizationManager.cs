// Stand-in for I2 Localization's I2.Loc.LocalizationManager: the languages and terms of the live sources and the current language; a term with no text in it reads as itself.
using System;
using System.Collections.Generic;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        private static readonly List<LanguageSource> sources = new List<LanguageSource>();
        private static string currentLanguage;

        public static void AddSource(LanguageSource source)
        {
            if (!sources.Contains(source))
            {
                sources.Add(source);
            }
        }

        public static void RemoveSource(LanguageSource source)
        {
            sources.Remove(source);
            if (sources.Count == 0)
            {
                currentLanguage = null;
            }
        }

        // Without a language chosen (or once it is gone), the first language of the sources.
        public static string CurrentLanguage
        {
            get
            {
                List<LanguageData> languages = AllLanguageData();
                int index = FindLanguage(currentLanguage, false);
                return index >= 0 ? languages[index].Name : languages.Count > 0 ? languages[0].Name : string.Empty;
            }
            set
            {
                // A language that is not in the list is ignored, so the current one stays.
                int index = FindLanguage(value, true);
                if (index >= 0)
                {
                    SetLanguage(AllLanguageData()[index].Name);
                }
            }
        }

        public static string CurrentLanguageCode
        {
            get
            {
                LanguageData data = AllLanguageData().Find(l => l.Name == CurrentLanguage);
                return data != null ? data.Code : string.Empty;
            }
            set
            {
                LanguageData data = AllLanguageData().Find(l => l.Code == value);
                if (data != null)
                {
                    SetLanguage(data.Name);
                }
            }
        }

        public static List<string> GetAllLanguages(bool skipDisabled = true)
        {
            return AllLanguageData().ConvertAll(l => l.Name);
        }

        public static bool HasLanguage(string language, bool allowDiscardingRegion = true, bool initialize = true, bool skipDisabled = true)
        {
            return FindLanguage(language, allowDiscardingRegion) >= 0;
        }

        // The term's text in the current language from the first source that has one; else the term itself.
        public static string GetTermTranslation(string term, bool fixForRTL = true, int maxLineLengthForRTL = 0, bool ignoreRTLnumbers = true, bool applyParameters = false, UnityEngine.GameObject localParametersRoot = null, string overrideLanguage = null)
        {
            string language = CurrentLanguage;
            foreach (LanguageSource source in sources)
            {
                TermData data = source.mTerms.Find(t => t.Term == term);
                int index = source.mLanguages.FindIndex(l => l.Name == language);
                if (data != null && index >= 0 && index < data.Languages.Length && !string.IsNullOrEmpty(data.Languages[index]))
                {
                    return data.Languages[index];
                }
            }
            return term;
        }

        // The term as the first source that holds it has it; null when none does.
        public static TermData GetTermData(string term)
        {
            foreach (LanguageSource source in sources)
            {
                TermData data = source.mTerms.Find(t => t.Term == term);
                if (data != null)
                {
                    return data;
                }
            }
            return null;
        }

        // As the plug-in, a change of language localizes the active Localize texts again; the
        // others take it when they are enabled.
        private static void SetLanguage(string language)
        {
            currentLanguage = language;
            foreach (Localize localize in UnityEngine.Object.FindObjectsOfType<Localize>())
            {
                localize.OnLocalize();
            }
        }

        // Matches the full name ("English") or, when allowed, the name without a region
        // ("English (Canada)" -> "English").
        private static int FindLanguage(string language, bool allowDiscardingRegion)
        {
            if (string.IsNullOrEmpty(language))
            {
                return -1;
            }
            List<LanguageData> languages = AllLanguageData();
            int index = languages.FindIndex(l => string.Equals(l.Name, language, StringComparison.OrdinalIgnoreCase));
            if (index < 0 && allowDiscardingRegion)
            {
                int bracket = language.IndexOfAny(new char[] { '(', '[' });
                if (bracket > 0)
                {
                    string name = language.Substring(0, bracket).Trim();
                    index = languages.FindIndex(l => string.Equals(l.Name, name, StringComparison.OrdinalIgnoreCase));
                }
            }
            return index;
        }

        // Each language once, in the order of the sources.
        private static List<LanguageData> AllLanguageData()
        {
            List<LanguageData> languages = new List<LanguageData>();
            foreach (LanguageSource source in sources)
            {
                foreach (LanguageData language in source.mLanguages)
                {
                    if (!languages.Exists(l => l.Name == language.Name))
                    {
                        languages.Add(language);
                    }
                }
            }
            return languages;
        }
    }
}
