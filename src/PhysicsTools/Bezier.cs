using System.Collections.Generic;
using UnityEngine;

namespace PhysicsTools
{
    // A smooth track through a list of poses: one cubic Bezier piece between each two neighbouring
    // points, with the inner control points set from the neighbours (Catmull-Rom tangents), so the
    // curve passes through every point. It is sampled once into a polyline with arc lengths, along
    // which getNext walks by length.
    public class Bezier
    {
        const int samplesPerPiece = 8;

        List<Vector3> samplePos = new List<Vector3>();
        List<Quaternion> sampleRot = new List<Quaternion>();
        // Arc length from the start of the track to each sample.
        List<float> sampleLen = new List<float>();

        float walked = 0.0f;
        int cursor = 0;

        public Bezier(List<PosOri> track)
        {
            if (track == null || track.Count == 0)
                return;

            samplePos.Add(track[0].pos);
            sampleRot.Add(track[0].rot);
            sampleLen.Add(0.0f);

            for (int i = 0; i < track.Count - 1; i++)
            {
                Vector3 p0 = track[i].pos;
                Vector3 p3 = track[i + 1].pos;
                Vector3 before = track[Mathf.Max(i - 1, 0)].pos;
                Vector3 after = track[Mathf.Min(i + 2, track.Count - 1)].pos;
                Vector3 p1 = p0 + (p3 - before) / 6.0f;
                Vector3 p2 = p3 - (after - p0) / 6.0f;

                for (int s = 1; s <= samplesPerPiece; s++)
                {
                    float t = (float)s / samplesPerPiece;
                    Vector3 p = getPoint(p0, p1, p2, p3, t);
                    int last = samplePos.Count - 1;
                    sampleLen.Add(sampleLen[last] + Vector3.Distance(samplePos[last], p));
                    samplePos.Add(p);
                    sampleRot.Add(Quaternion.Slerp(track[i].rot, track[i + 1].rot, t));
                }
            }
        }

        static Vector3 getPoint(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
        {
            float u = 1.0f - t;
            return (u * u * u) * p0 + (3.0f * u * u * t) * p1 + (3.0f * u * t * t) * p2 + (t * t * t) * p3;
        }

        public float TotalLength()
        {
            return sampleLen.Count > 0 ? sampleLen[sampleLen.Count - 1] : 0.0f;
        }

        // Moves deltaLen further along the track, never past either end, and returns the pose
        // there.
        public PosOri getNext(float deltaLen)
        {
            if (samplePos.Count == 0)
                return new PosOri(Vector3.zero, Quaternion.identity);

            if (samplePos.Count == 1)
                return new PosOri(samplePos[0], sampleRot[0]);

            walked = Mathf.Clamp(walked + deltaLen, 0.0f, TotalLength());

            while (cursor < sampleLen.Count - 2 && sampleLen[cursor + 1] < walked)
                cursor++;
            while (cursor > 0 && sampleLen[cursor] > walked)
                cursor--;

            float span = sampleLen[cursor + 1] - sampleLen[cursor];
            float f = span > 0.0f ? (walked - sampleLen[cursor]) / span : 0.0f;

            return new PosOri(Vector3.Lerp(samplePos[cursor], samplePos[cursor + 1], f), Quaternion.Slerp(sampleRot[cursor], sampleRot[cursor + 1], f));
        }
    }
}
