using System;
using System.Collections.Generic;
using UnityEngine;



public class GoSplineCatmullRomSolver : AbstractGoSplineSolver
{
	public GoSplineCatmullRomSolver( List<Vector3> nodes )
	{
		_nodes = nodes;
	}


	/// <summary>
	/// Restructures the path points so that when the spine loops the spline generates correctly.
	/// </summary>
	public override void closePath()
	{
		// Removes the first and last nodes, which act only as control nodes for an open path,
		// before new ones are built for the loop.
		_nodes.RemoveAt( 0 );
		_nodes.RemoveAt( _nodes.Count - 1 );

		// does the list contain a duplicate of the first and last pair? If so, do nothing
		if( _nodes[0] != _nodes[_nodes.Count - 1] )
			_nodes.Add( _nodes[0] );

		// The new end control nodes mirror the neighbours across node 0, with their distances
		// swapped, so the curve leaves and re-enters node 0 smoothly.
		var distF = Vector3.Distance( _nodes[0], _nodes[1] );
		var distL = Vector3.Distance( _nodes[0], _nodes[_nodes.Count - 2] );
		var scaleF = distL / Vector3.Distance( _nodes[1], _nodes[0] );
		var scaleL = distF / Vector3.Distance( _nodes[_nodes.Count - 2], _nodes[0] );
		var lastNode = _nodes[0] + ( _nodes[1] - _nodes[0] ) * scaleF;
		var firstNode = _nodes[0] + ( _nodes[_nodes.Count - 2] - _nodes[0] ) * scaleL;

		_nodes.Insert( 0, firstNode );
		_nodes.Add( lastNode );
	}


	/// <summary>
	/// Given a holder value between 0 and 1 where zero is the start of the path and 1 at the end, calculate and
	/// return the point along the spline
	/// </summary>
	public override Vector3 getPoint( float t )
	{
		// Each section needs four nodes, so 6 nodes give 3 sections. At t = 1, currPt is clamped
		// from 3 to 2 and u becomes 1, so the last section is used instead of indexing past the
		// list.
		int numSections = _nodes.Count - 3;
		int currPt = Mathf.Min( Mathf.FloorToInt( t * numSections ), numSections - 1 );
		float u = t * numSections - currPt;

		Vector3 a = _nodes[currPt];
		Vector3 b = _nodes[currPt + 1];
		Vector3 c = _nodes[currPt + 2];
		Vector3 d = _nodes[currPt + 3];

		return 0.5f * ( ( -a + 3f * b - 3f * c + d ) * ( u * u * u ) + ( 2f * a - 5f * b + 4f * c - d ) * ( u * u ) + ( -a + c ) * u + 2f * b );
	}


	public override void drawGizmos()
	{
		if( _nodes.Count < 2 )
			return;

		var color = Gizmos.color;

		Gizmos.color = new Color( 1, 1, 1, 0.3f );
		Gizmos.DrawLine( _nodes[0], _nodes[1] );

		Gizmos.DrawLine( _nodes[_nodes.Count - 1], _nodes[_nodes.Count - 2] );

		Gizmos.color = color;
	}


}
