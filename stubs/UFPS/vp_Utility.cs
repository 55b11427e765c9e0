// Stand-in for UFPS's vp_Utility: RandomizeList shuffles a list in place with UnityEngine.Random.
using System.Collections.Generic;

public static class vp_Utility
{
    public static void RandomizeList<T>(List<T> list)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = UnityEngine.Random.Range(0, i + 1);
            T tmp = list[i];
            list[i] = list[j];
            list[j] = tmp;
        }
    }
}
