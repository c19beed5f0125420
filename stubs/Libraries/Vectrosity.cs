// Stand-in for the Vectrosity line library: a line keeps its points, width, colour, draw range and
// collider flag (nothing is drawn), with the two pieces of real work the game rests on: Selected
// tells whether a screen point lies on the line, and MakeSpline fills points3 with a curve.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Vectrosity
{
    /// <summary>
    /// Imitates Vectrosity's VectorLine: each line object sits on one shared canvas and keeps its
    /// points and settings, Draw feeds its edge collider, Selected hit-tests screen points, and
    /// MakeSpline fills points3 with a curve.
    /// </summary>
    public enum LineType { Continuous, Discrete, Points }
    public enum Joins { Fill, Weld, None }
    public enum EndCap { Front, Back, Both, Mirror, None }

    public class VectorLine
    {
        static Canvas lineCanvas;
        static readonly Dictionary<string, Texture2D[]> endCaps = new Dictionary<string, Texture2D[]>();

        public string name;
        public List<Vector2> points2;
        public List<Vector3> points3;
        public Texture texture;
        public float lineWidth;
        public LineType lineType;
        public Joins joins;
        public Color color = Color.white;
        public float textureOffset;
        public float textureScale;
        public string endCap;
        public int drawStart;
        int end = -1;
        readonly RectTransform rect;

        /// <summary>The canvas that every line's object sits on.</summary>
        public static Canvas canvas
        {
            get
            {
                if (lineCanvas == null)
                {
                    GameObject go = new GameObject("VectorCanvas");
                    lineCanvas = go.AddComponent<Canvas>();
                }
                return lineCanvas;
            }
        }

        /// <summary>
        /// This stub ignores the cap type and only stores the textures under the name, whereas
        /// Vectrosity uses the type to decide which ends of a line get caps.
        /// </summary>
        public static void SetEndCap(string name, EndCap capType, params Texture2D[] textures) { endCaps[name] = textures; }

        VectorLine(string name, Texture texture, float width, LineType lineType, Joins joins)
        {
            this.name = name;
            this.texture = texture;
            lineWidth = width;
            this.lineType = lineType;
            this.joins = joins;
            GameObject go = new GameObject(name);
            rect = go.AddComponent<RectTransform>();
            rect.SetParent(canvas.transform, false);
            go.AddComponent<EdgeCollider2D>().enabled = false;
        }
        public VectorLine(string name, List<Vector2> points, Texture texture, float width, LineType lineType, Joins joins)
            : this(name, texture, width, lineType, joins) { points2 = points; }
        public VectorLine(string name, List<Vector3> points, Texture texture, float width, LineType lineType)
            : this(name, texture, width, lineType, Joins.None) { points3 = points; }

        public RectTransform rectTransform { get { return rect; } }
        public bool active { get { return rect.gameObject.activeSelf; } set { rect.gameObject.SetActive(value); } }
        public int pointsCount { get { return points2 != null ? points2.Count : points3.Count; } }
        public int drawEnd { get { return end < 0 ? Math.Max(0, pointsCount - 1) : end; } set { end = value; } }

        /// <summary>Whether the line has a collider (its points as an edge, in world units).</summary>
        public bool collider
        {
            get { return rect.gameObject.GetComponent<EdgeCollider2D>().enabled; }
            set { rect.gameObject.GetComponent<EdgeCollider2D>().enabled = value; }
        }

        public void SetColor(Color c) { color = c; }

        /// <summary>Keeps the collider's points in step with the line's.</summary>
        public void Draw()
        {
            // Nothing is rendered here. This stub's Draw only copies the points into the edge
            // collider, turning points2 from screen into world units through the main camera,
            // whereas Vectrosity's Draw builds and shows the line.
            EdgeCollider2D edge = rect.gameObject.GetComponent<EdgeCollider2D>();
            List<Vector2> pts = new List<Vector2>();
            Camera cam = Camera.main;
            if (points2 != null)
                foreach (Vector2 p in points2) pts.Add(cam != null ? (Vector2)cam.ScreenToWorldPoint(p) : p);
            else
                foreach (Vector3 p in points3) pts.Add(p);
            edge.points = pts.ToArray();
        }

        /// <summary>Whether a screen point lies within half the line's width plus extra pixels of a drawn segment; index is that segment's first point.</summary>
        public bool Selected(Vector2 p, int extraDistance, out int index)
        {
            index = -1;
            if (points2 == null || !active) return false;
            float reach = lineWidth / 2 + extraDistance;
            int last = Math.Min(drawEnd, points2.Count - 1);
            if (points2.Count == 1 && drawStart == 0)
            {
                if (Vector2.Distance(points2[0], p) <= reach) { index = 0; return true; }
                return false;
            }
            for (int i = drawStart; i < last; i++)
            {
                if (DistanceToSegment(p, points2[i], points2[i + 1]) <= reach)
                {
                    index = i;
                    return true;
                }
            }
            return false;
        }

        static float DistanceToSegment(Vector2 p, Vector2 a, Vector2 b)
        {
            Vector2 ab = b - a;
            float len2 = ab.x * ab.x + ab.y * ab.y;
            float t = len2 == 0 ? 0 : Mathf.Clamp01(((p.x - a.x) * ab.x + (p.y - a.y) * ab.y) / len2);
            return Vector2.Distance(p, a + ab * t);
        }

        /// <summary>Fills points3 with a Catmull-Rom curve through the points: segments + 1 points.</summary>
        public void MakeSpline(Vector3[] splinePoints, int segments, bool loop)
        {
            int n = splinePoints.Length;
            if (n < 2 || segments < 1) return;
            int spans = loop ? n : n - 1;
            points3.Clear();
            for (int s = 0; s <= segments; s++)
            {
                float f = (float)s / segments * spans;
                int i = Math.Min((int)f, spans - 1);
                float t = f - i;
                Vector3 p0 = Point(splinePoints, i - 1, loop), p1 = Point(splinePoints, i, loop);
                Vector3 p2 = Point(splinePoints, i + 1, loop), p3 = Point(splinePoints, i + 2, loop);
                float t2 = t * t, t3 = t2 * t;
                points3.Add(0.5f * (2 * p1 + (p2 - p0) * t + (2 * p0 - 5 * p1 + 4 * p2 - p3) * t2 + (3 * p1 - p0 - 3 * p2 + p3) * t3));
            }
        }

        static Vector3 Point(Vector3[] pts, int i, bool loop)
        {
            int n = pts.Length;
            if (loop) return pts[((i % n) + n) % n];
            return pts[Math.Max(0, Math.Min(n - 1, i))];
        }
    }
}
