// Stand-in for I2 Localization's I2.Loc.LanguageSource: a scene's languages (names and codes, no translations), known to LocalizationManager while the object lives.
using System.Collections.Generic;

namespace I2.Loc
{
    public class LanguageSource : UnityEngine.MonoBehaviour
    {
        public List<LanguageData> mLanguages = new List<LanguageData>();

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
