/*
 * At start, copies the positions of the assigned transforms into a padded spline. Each frame it
 * moves view to the point at t, and in the editor it draws the curve with tangents at steps of
 * 0.1.
 */
using UnityEngine;
using System.Collections.Generic;

public class CRSplineTest : MonoBehaviour {

    public Transform view;
    public float t;
    public List<Transform> points;

    private CRSpline spline = null;

	void Start () {
        List<Vector3> points = new List<Vector3>();
        foreach (Transform t in this.points) {
            points.Add(t.position);
        }
        spline = new CRSpline(points);
	}

    void OnDrawGizmos() {
        if (spline != null) {
            for (float t = 0f; t <= 1f; t += 0.1f) {
                spline.GizmoDraw(t);
            }
        }
    }

    void Update() {
        view.position = spline.Interp(t);
    }
}
