using System.Collections.Generic;

namespace TerrainStitch
{
    // Compares int arrays by their contents, so a grid cell built anew finds the same dictionary
    // entry.
    public class IntArrayComparer : IEqualityComparer<int[]>
    {
        public bool Equals(int[] x, int[] y)
        {
            // The same reference, including both null, is equal.
            if (ReferenceEquals(x, y))
                return true;
            if (x == null || y == null || x.Length != y.Length)
                return false;

            for (int i = 0; i < x.Length; i++)
            {
                if (x[i] != y[i])
                    return false;
            }
            return true;
        }

        public int GetHashCode(int[] obj)
        {
            if (obj == null)
                return 0;

            unchecked
            {
                int hash = 17;
                for (int i = 0; i < obj.Length; i++)
                {
                    // Overflow wraps inside unchecked. For example, {1, 2} gives (17*31+1)*31+2 =
                    // 16370, so equal contents always give equal hashes.
                    hash = hash * 31 + obj[i];
                }
                return hash;
            }
        }
    }
}
