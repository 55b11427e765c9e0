// Stand-in for KGF's namespaces KGFUtils, KGFUtils.Settings and KGFMathExt: the game only imports them, so each holds an internal placeholder.
namespace KGFUtils
{
    internal static class KGFUtilsPlaceholder
    {
    }
}

namespace KGFUtils.Settings
{
    internal static class KGFSettingsPlaceholder
    {
    }
}

namespace KGFMathExt
{
    internal static class KGFMathExtPlaceholder
    {
    }
}
