/*
 * Evaluates a uniform Catmull-Rom curve whose parameter t runs from 0 to 1 across all sections.
 * Interp gives positions, Velocity gives tangents, and GizmoDraw samples both to draw the curve.
 * The constructor can pad the ends so the curve reaches the first and last given points.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CRSpline {

    public Vector3[] pts;

    public CRSpline(List<Vector3> pts, bool addControlPoints = true) {

        // Mirrors the second point about the first and the penultimate point about the last. For
        // example, (0,0,0),(1,0,0),(2,0,0) gains (-1,0,0) in front and (3,0,0) at the end. The
        // list passed in is itself changed.
        if (addControlPoints && pts.Count >= 3) {
            Vector3 p1 = pts[0];
            Vector3 p2 = pts[1];
            Vector3 pen = pts[pts.Count - 2];
            Vector3 last = pts[pts.Count - 1];

            Vector3 ctrlPt1 = p1 + (p1 - p2);
            Vector3 ctrlPt2 = last + (last - pen);

            pts.Insert(0, ctrlPt1);
            pts.Add(ctrlPt2);
        }

        this.pts = pts.ToArray();
    }

    public Vector3 Interp(float t) {
        t = Mathf.Clamp(t, 0f, 1f);

        // Each section uses four consecutive points, so 5 points give 2 sections. With 2 sections,
        // t=0.75 maps to section 1 with u=0.5, and t=1 stays in the last section with u=1.
        int numSections = pts.Length - 3;
        int currPt = Mathf.Min(Mathf.FloorToInt(t * numSections), numSections - 1);
        float u = t * numSections - currPt;

        Vector3 a = pts[currPt];
        Vector3 b = pts[currPt + 1];
        Vector3 c = pts[currPt + 2];
        Vector3 d = pts[currPt + 3];

        return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u)
            + (2f * a - 5f * b + 4f * c - d) * (u * u)
            + (-a + c) * u
            + 2f * b);
    }

    /// <summary>
    /// Returns the derivative of Interp's cubic with respect to the section-local u; multiply by
    /// numSections to get the rate per unit of t.
    /// </summary>
    public Vector3 Velocity(float t) {
        int numSections = pts.Length - 3;
        int currPt = Mathf.Min(Mathf.FloorToInt(t * numSections), numSections - 1);
        float u = t * numSections - currPt;

        Vector3 a = pts[currPt];
        Vector3 b = pts[currPt + 1];
        Vector3 c = pts[currPt + 2];
        Vector3 d = pts[currPt + 3];

        return 1.5f * (-a + 3f * b - 3f * c + d) * (u * u)
            + (2f * a - 5f * b + 4f * c - d) * u
            + .5f * c - .5f * a;
    }

    public void GizmoDraw(float t) {
        Gizmos.color = Color.white;
        Vector3 p = Interp(0);
        for (int i = 1; i <= 20; i += 1) {
            float j = i / 20f;
            Vector3 np = Interp(j);
            Gizmos.DrawLine(np, p);
            p = np;
        }

        Gizmos.color = Color.blue;
        Vector3 pos = Interp(t);
        Gizmos.DrawLine(pos, pos + Velocity(t));
    }
}
