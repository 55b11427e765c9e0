// Stand-in for I2 Localization's I2.Loc.TermData: a term and its text per language.
namespace I2.Loc
{
    public class TermData
    {
        public string Term = string.Empty;
        public string[] Languages = new string[0];
    }
}
