// Stand-in for Unity's UnityEngine.Gradient and its keys: a real colour/alpha key gradient with linear blending.
using System;

namespace UnityEngine
{
    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time)
        {
            color = col;
            this.time = time;
        }
    }

    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time)
        {
            this.alpha = alpha;
            this.time = time;
        }
    }

    [Serializable]
    public class Gradient
    {
        private GradientColorKey[] m_ColorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        private GradientAlphaKey[] m_AlphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        public GradientColorKey[] colorKeys
        {
            get { return (GradientColorKey[])m_ColorKeys.Clone(); }
            set { m_ColorKeys = Sorted(value, k => k.time); }
        }

        public GradientAlphaKey[] alphaKeys
        {
            get { return (GradientAlphaKey[])m_AlphaKeys.Clone(); }
            set { m_AlphaKeys = Sorted(value, k => k.time); }
        }

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            this.colorKeys = colorKeys;
            this.alphaKeys = alphaKeys;
        }

        /// <summary>
        /// This always blends linearly between keys. Unity's Fixed blend mode, which holds each
        /// key's colour until the next key, has no counterpart here.
        /// </summary>
        public Color Evaluate(float time)
        {
            Color c = Color.white;
            int n = m_ColorKeys.Length;
            if (n > 0)
            {
                int i = Segment(n, k => m_ColorKeys[k].time, time);
                if (i < 0)
                {
                    c = m_ColorKeys[0].color;
                }
                else if (i >= n - 1)
                {
                    c = m_ColorKeys[n - 1].color;
                }
                else
                {
                    GradientColorKey k0 = m_ColorKeys[i], k1 = m_ColorKeys[i + 1];
                    c = Color.Lerp(k0.color, k1.color, Fraction(k0.time, k1.time, time));
                }
            }
            int m = m_AlphaKeys.Length;
            if (m > 0)
            {
                int i = Segment(m, k => m_AlphaKeys[k].time, time);
                if (i < 0)
                {
                    c.a = m_AlphaKeys[0].alpha;
                }
                else if (i >= m - 1)
                {
                    c.a = m_AlphaKeys[m - 1].alpha;
                }
                else
                {
                    GradientAlphaKey k0 = m_AlphaKeys[i], k1 = m_AlphaKeys[i + 1];
                    c.a = Mathf.Lerp(k0.alpha, k1.alpha, Fraction(k0.time, k1.time, time));
                }
            }
            else
            {
                c.a = 1f;
            }
            return c;
        }

        // Index of the last key at or before 'time' (-1 before the first key).
        private static int Segment(int count, Func<int, float> keyTime, float time)
        {
            int i = -1;
            while (i + 1 < count && keyTime(i + 1) <= time)
            {
                i++;
            }
            return i;
        }

        private static float Fraction(float t0, float t1, float time) => t1 > t0 ? (time - t0) / (t1 - t0) : 1f;

        private static T[] Sorted<T>(T[] keys, Func<T, float> keyTime)
        {
            T[] copy = keys == null ? new T[0] : (T[])keys.Clone();
            Array.Sort(copy, (a, b) => keyTime(a).CompareTo(keyTime(b)));
            return copy;
        }
    }
}
