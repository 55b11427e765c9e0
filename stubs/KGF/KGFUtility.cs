// Stand-in for KGF's KGFUtility helpers: array to List (static and as a global extension) and joining items into one string.
using System.Collections.Generic;

public static class KGFUtility
{
    public static List<T> ToDynList<T>(this T[] theArray)
    {
        return theArray == null ? new List<T>() : new List<T>(theArray);
    }

    public static string JoinToString<T>(IEnumerable<T> theList, string theSeparator)
    {
        return string.Join(theSeparator, theList);
    }
}
