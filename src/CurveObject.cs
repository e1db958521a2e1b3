using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A curve through its control points, kept in order as child objects; curvePath is the rebuilt
/// curve that the MeshRenderer draws with curveMat.
/// </summary>
[RequireComponent(typeof(MeshRenderer))]
public class CurveObject : MonoBehaviour
{
	public Material curveMat;
	public List<GameObject> curveControlPoints = new List<GameObject>();
	public Vector3[] curvePath = new Vector3[0];

	public GameObject AddControlPoint(Vector3 position)
	{
		GameObject point = CreatePoint();
		point.transform.position = position;
		curveControlPoints.Add(point);
		return point;
	}

	/// <summary>
	/// The caller sets the new point's position.
	/// </summary>
	public GameObject InsertControlPoint(int index)
	{
		GameObject point = CreatePoint();
		curveControlPoints.Insert(index, point);
		return point;
	}

	/// <summary>
	/// The index just after the start of the segment nearest to position; with fewer than two points,
	/// the end.
	/// </summary>
	public int GetInsertIndexOnCurve(Vector3 position)
	{
		DropDestroyedPoints();
		int index = curveControlPoints.Count;
		float nearest = Mathf.Infinity;
		for (int i = 0; i + 1 < curveControlPoints.Count; i++)
		{
			float distance = DistanceToSegment(position, curveControlPoints[i].transform.position, curveControlPoints[i + 1].transform.position);
			if (distance < nearest)
			{
				nearest = distance;
				index = i + 1;
			}
		}
		return index;
	}

	public void UpdateCurve()
	{
		DropDestroyedPoints();
		curvePath = new Vector3[curveControlPoints.Count];
		for (int i = 0; i < curvePath.Length; i++)
			curvePath[i] = curveControlPoints[i].transform.position;
		GetComponent<MeshRenderer>().sharedMaterial = curveMat;
	}

	GameObject CreatePoint()
	{
		GameObject point = new GameObject("Curve Control Point");
		point.AddComponent<BoxCollider>();
		point.transform.parent = transform;
		return point;
	}

	void DropDestroyedPoints()
	{
		curveControlPoints.RemoveAll(point => point == null);
	}

	static float DistanceToSegment(Vector3 p, Vector3 a, Vector3 b)
	{
		if (Vector3.Angle(p - a, b - a) >= 90f)
			return Vector3.Distance(p, a);
		if (Vector3.Angle(p - b, a - b) >= 90f)
			return Vector3.Distance(p, b);
		return ((p - a) - Vector3.Project(p - a, b - a)).magnitude;
	}
}
