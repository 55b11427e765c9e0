// Stand-in for PygmyMonkey Advanced Builder's AppParameters: the build's version values (plain constants, no build pipeline here).
namespace PygmyMonkey.AdvancedBuilder
{
    public class AppParameters
    {
        static readonly AppParameters instance = new AppParameters();

        public static AppParameters Get
        {
            get { return instance; }
        }

        public int buildNumber
        {
            get { return 1; }
        }

        public string bundleVersion
        {
            get { return "1.0"; }
        }
    }
}
