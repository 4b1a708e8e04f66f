// Stand-in for the RageSpline plug-in: a closed Bezier outline kept as its list of points. Each
// point has a position (in the object's local space) and in and out control handles given relative
// to the point ("point space"). No mesh is built; RefreshMeshInEditor only counts its calls.
using System;
using System.Collections.Generic;
using UnityEngine;

public class RageSpline : MonoBehaviour
{
	[Serializable]
	public class Point
	{
		public Vector3 position;
		/// <summary>The in handle, relative to the point.</summary>
		public Vector3 inCtrl;
		/// <summary>The out handle, relative to the point.</summary>
		public Vector3 outCtrl;

		public Point() { }

		public Point(Vector3 position, Vector3 inCtrl, Vector3 outCtrl)
		{
			this.position = position;
			this.inCtrl = inCtrl;
			this.outCtrl = outCtrl;
		}
	}

	public List<Point> points = new List<Point>();

	/// <summary>How many times RefreshMeshInEditor has been called.</summary>
	public int refreshCount;

	public int GetPointCount()
	{
		return points.Count;
	}

	/// <summary>Sets the point's position and its handles (relative to the point); the index must exist.</summary>
	public void SetPoint(int index, Vector3 position, Vector3 inCtrl, Vector3 outCtrl)
	{
		Point p = points[index];
		p.position = position;
		p.inCtrl = inCtrl;
		p.outCtrl = outCtrl;
	}

	public Vector3 GetPosition(int index)
	{
		return points[index].position;
	}

	/// <summary>The in handle relative to its point.</summary>
	public Vector3 GetInControlPositionPointSpace(int index)
	{
		return points[index].inCtrl;
	}

	/// <summary>The out handle relative to its point.</summary>
	public Vector3 GetOutControlPositionPointSpace(int index)
	{
		return points[index].outCtrl;
	}

	/// <summary>Adds a point at the end of the outline; returns its index.</summary>
	public int AddPoint(Vector3 position, Vector3 inCtrl, Vector3 outCtrl)
	{
		points.Add(new Point(position, inCtrl, outCtrl));
		return points.Count - 1;
	}

	/// <summary>Would rebuild the mesh; here it counts the call.</summary>
	public void RefreshMeshInEditor(bool forceNormals, bool forceFill, bool forceOutline)
	{
		refreshCount++;
	}
}
