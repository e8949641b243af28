using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This script is used to find the next path among the given value;
/// </summary>
public class TrafficPointInfo : MonoBehaviour {

	public List<CurvySplineSegment> nextSegments=new List<CurvySplineSegment>();

	/// <summary>
	/// Picks an outgoing segment at random and returns its spline. The list must be non-empty and
	/// free of nulls.
	/// </summary>
	public CurvySpline GetNextPath()
	{
		return nextSegments[Random.Range(0,nextSegments.Count)].Spline;
	}

	void OnDrawGizmos()
	{
		Gizmos.color=new Color(0,1f,0,0.5f);
		for(int i=0;i<nextSegments.Count;i++)
		{
			if(nextSegments[i]!=null)
				Gizmos.DrawLine(transform.position,nextSegments[i].transform.position);
		}
	}
}
