using System.Collections.Generic;
using UnityEngine;

// Debug lines asked for during a frame (e.g. the rod bend helpers of FishingRod), drawn as gizmos.
// Each frame starts with an empty list.
public class GizmosDrawer : MonoBehaviour
{
    struct Line
    {
        public Vector3 from;
        public Vector3 to;
        public Color color;
    }

    public static GizmosDrawer Instance;

    List<Line> lines = new List<Line>();
    int linesFrame = -1;

    void Awake()
    {
        Instance = this;
    }

    // width is the wanted line width; gizmo lines are always one pixel wide.
    public void DrawLineAlphaZ(Vector3 from, Vector3 to, Color color, float width)
    {
        if (linesFrame != Time.frameCount)
        {
            lines.Clear();
            linesFrame = Time.frameCount;
        }

        Line line = new Line();
        line.from = from;
        line.to = to;
        line.color = color;
        lines.Add(line);
    }

    void OnDrawGizmos()
    {
        for (int i = 0; i < lines.Count; i++)
        {
            Gizmos.color = lines[i].color;
            Gizmos.DrawLine(lines[i].from, lines[i].to);
        }
    }
}
