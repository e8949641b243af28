// Replacement for the Curvy spline add-on, written from this project's callers: a spline is the polyline
// through its CurvySplineSegment children (in child order); TF runs 0..1 in proportion to the distance.
using System.Collections.Generic;
using UnityEngine;

public enum CurvyClamping { Loop, Clamp }

public class CurvySpline : MonoBehaviour
{
	readonly List<CurvySplineSegment> points = new List<CurvySplineSegment>();
	Vector3[] pos = new Vector3[0];
	float[] dist = new float[0];
	bool initialized;

	public bool AutoRefresh { get; set; } = true;
	public bool AutoRefreshLength { get; set; } = true;
	public bool AutoRefreshOrientation { get; set; } = true;

	// Positions are cached here, so queries keep working while the spline is inactive or disabled.
	public void RefreshImmediately(bool controlPoints, bool length, bool orientation)
	{
		points.Clear();
		points.AddRange(GetComponentsInChildren<CurvySplineSegment>(true));
		pos = new Vector3[points.Count];
		dist = new float[points.Count];
		for (int i = 0; i < points.Count; i++)
		{
			points[i].spline = this;
			pos[i] = points[i].transform.position;
			if (i > 0) dist[i] = dist[i - 1] + Vector3.Distance(pos[i - 1], pos[i]);
		}
		initialized = true;
	}

	void Init() { if (!initialized) RefreshImmediately(true, true, true); }

	void Update() { if (AutoRefresh) RefreshImmediately(true, true, true); }

	public bool IsInitialized { get { Init(); return points.Count > 0; } }
	public float Length { get { Init(); return dist.Length > 0 ? dist[dist.Length - 1] : 0f; } }
	public List<CurvySplineSegment> ControlPoints { get { Init(); return points; } }
	public CurvySplineSegment LastVisibleControlPoint { get { Init(); return points.Count > 0 ? points[points.Count - 1] : null; } }

	public float TFToDistance(float tf) => Mathf.Clamp01(tf) * Length;
	public float DistanceToTF(float distance) => Length > 0 ? Mathf.Clamp01(distance / Length) : 0f;

	internal float DistanceOf(CurvySplineSegment s) { Init(); int i = points.IndexOf(s); return i >= 0 ? dist[i] : 0f; }
	internal CurvySplineSegment Neighbour(CurvySplineSegment s, int step)
	{
		Init();
		int i = points.IndexOf(s) + step;
		return i >= 0 && i < points.Count ? points[i] : s;
	}

	// Index of the polyline piece holding distance d (piece i runs from point i to i+1).
	int PieceAt(float d)
	{
		int i = 0;
		while (i < dist.Length - 2 && d > dist[i + 1]) i++;
		return i;
	}

	public Vector3 Interpolate(float tf)
	{
		Init();
		if (pos.Length == 0) return transform.position;
		if (pos.Length == 1) return pos[0];
		float d = TFToDistance(tf);
		int i = PieceAt(d);
		float len = dist[i + 1] - dist[i];
		return Vector3.Lerp(pos[i], pos[i + 1], len > 0 ? (d - dist[i]) / len : 0f);
	}

	public Quaternion GetOrientationFast(float tf)
	{
		Init();
		if (pos.Length < 2) return transform.rotation;
		int i = PieceAt(TFToDistance(tf));
		return Quaternion.LookRotation(pos[i + 1] - pos[i]);
	}

	static float Limit(float tf, CurvyClamping clamping) =>
		clamping == CurvyClamping.Loop ? tf - System.MathF.Floor(tf) : Mathf.Clamp01(tf);

	// distance in world units
	public Vector3 MoveBy(ref float tf, ref int direction, float distance, CurvyClamping clamping)
	{
		float len = Length;
		if (len > 0) tf = Limit(tf + direction * distance / len, clamping);
		return Interpolate(tf);
	}

	public Vector3 MoveByLengthFast(ref float tf, ref int direction, float distance, CurvyClamping clamping) =>
		MoveBy(ref tf, ref direction, distance, clamping);

	// distance in TF
	public Vector3 MoveFast(ref float tf, ref int direction, float distance, CurvyClamping clamping)
	{
		tf = Limit(tf + direction * distance, clamping);
		return Interpolate(tf);
	}
}

public class CurvySplineSegment : MonoBehaviour
{
	internal CurvySpline spline;

	public CurvySpline Spline
	{
		get
		{
			for (Transform t = transform.parent; spline == null && t != null; t = t.parent) spline = t.GetComponent<CurvySpline>();
			return spline;
		}
	}

	public float Distance => Spline.DistanceOf(this);
	// At the ends the neighbour is the point itself.
	public CurvySplineSegment NextSegment => Spline.Neighbour(this, 1);
	public CurvySplineSegment PreviousSegment => Spline.Neighbour(this, -1);
}
