// Stand-in for I2 Localization's I2.Loc.LanguageSource: a scene's languages (names and codes) and its terms with a text per language, known to LocalizationManager while the object lives.
using System.Collections.Generic;

namespace I2.Loc
{
    public class LanguageSource : UnityEngine.MonoBehaviour
    {
        public List<LanguageData> mLanguages = new List<LanguageData>();
        // A term's Languages follow mLanguages.
        public List<TermData> mTerms = new List<TermData>();

        private void Awake()
        {
            LocalizationManager.AddSource(this);
        }

        private void OnDestroy()
        {
            LocalizationManager.RemoveSource(this);
        }
    }

    public class LanguageData
    {
        public string Name;
        public string Code;
    }
}
