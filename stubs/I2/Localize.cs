// Stand-in for I2 Localization's I2.Loc.Localize component: holds its term and writes the term's text into a Text on the same object.
namespace I2.Loc
{
    public class Localize : UnityEngine.MonoBehaviour
    {
        public string mTerm = string.Empty;

        private void OnEnable()
        {
            OnLocalize();
        }

        public void SetTerm(string primary)
        {
            mTerm = primary;
            OnLocalize();
        }

        public void OnLocalize()
        {
            UnityEngine.UI.Text text = GetComponent<UnityEngine.UI.Text>();
            if (text != null && !string.IsNullOrEmpty(mTerm))
            {
                text.text = LocalizationManager.GetTermTranslation(mTerm);
            }
        }
    }
}
