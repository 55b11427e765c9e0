using System;
using System.Collections.Generic;
using UnityEngine;

namespace PhysicsTools
{
    // Geometry helpers of the rope.
    public static class Utility
    {
        // The rotation that turns the local Y axis (the axis of a segment) onto dir.
        public static Quaternion createOrientation(Vector3 dir)
        {
            if (dir.sqrMagnitude < 1e-12f)
                return Quaternion.identity;

            return Quaternion.FromToRotation(Vector3.up, dir.normalized);
        }

        // count + 1 points (at least 2), evenly spaced by arc length, on a rope of the given length
        // hanging under gravity (-Y) from a to b: a catenary y = k cosh((x - x0) / k) + c over the
        // horizontal distance. k is found numerically from the length. A rope no longer than the
        // straight distance is a straight line; one with both ends above each other hangs down as
        // two vertical legs.
        public static List<Vector3> getCatenaryPts(Vector3 a, Vector3 b, float length, int count)
        {
            int pieces = Mathf.Max(count, 1);
            List<Vector3> pts = new List<Vector3>(pieces + 1);

            double dx = b.x - a.x;
            double dz = b.z - a.z;
            double h = Math.Sqrt(dx * dx + dz * dz);
            double v = b.y - a.y;
            double chord = Math.Sqrt(h * h + v * v);
            double len = length;

            if (len <= chord + 1e-6 || chord < 1e-9)
            {
                for (int i = 0; i <= pieces; i++)
                {
                    pts.Add(Vector3.Lerp(a, b, (float)i / pieces));
                }
                return pts;
            }

            if (h < 1e-4 * chord)
            {
                double bottom = Math.Min(a.y, b.y) - (len - Math.Abs(v)) * 0.5;
                double firstLeg = a.y - bottom;
                for (int i = 0; i <= pieces; i++)
                {
                    double s = len * i / pieces;
                    double y = s <= firstLeg ? a.y - s : bottom + (s - firstLeg);
                    double f = s / len;
                    pts.Add(new Vector3((float)(a.x + dx * f), (float)y, (float)(a.z + dz * f)));
                }
                pts[pieces] = b;
                return pts;
            }

            // With z = h / (2k) the length gives sinh(z) / z = sqrt(len^2 - v^2) / h (> 1); the left
            // side grows with z, so z is found by bisection.
            double ratio = Math.Sqrt(len * len - v * v) / h;
            double lo = 0.0;
            double hi = 1.0;
            while (Math.Sinh(hi) / hi < ratio && hi < 700.0)
            {
                lo = hi;
                hi *= 2.0;
            }
            for (int i = 0; i < 100; i++)
            {
                double mid = (lo + hi) * 0.5;
                if (Math.Sinh(mid) / mid < ratio)
                    lo = mid;
                else
                    hi = mid;
            }
            double z = (lo + hi) * 0.5;
            double k = h / (2.0 * z);
            // x0 is the horizontal place of the lowest point, c puts the curve through a.
            double x0 = h * 0.5 - k * Math.Atanh(v / len);
            double c = a.y - k * Math.Cosh(x0 / k);
            double startSinh = Math.Sinh(-x0 / k);

            for (int i = 0; i <= pieces; i++)
            {
                // Arc length from a: s(x) = k (sinh((x - x0) / k) - sinh(-x0 / k)), solved for x.
                double s = len * i / pieces;
                double x = x0 + k * Math.Asinh(s / k + startSinh);
                double y = k * Math.Cosh((x - x0) / k) + c;
                double f = x / h;
                pts.Add(new Vector3((float)(a.x + dx * f), (float)y, (float)(a.z + dz * f)));
            }
            pts[0] = a;
            pts[pieces] = b;
            return pts;
        }
    }
}
