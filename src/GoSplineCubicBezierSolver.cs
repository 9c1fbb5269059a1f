/*
 * Evaluates one cubic Bezier segment from four control nodes; closePath does nothing, and gizmos
 * draw the two handle lines.
 */
using System.Collections.Generic;
using UnityEngine;



public class GoSplineCubicBezierSolver : AbstractGoSplineSolver
{


	public GoSplineCubicBezierSolver( List<Vector3> nodes )
	{
		this._nodes = nodes;
	}

	public override void closePath()
	{}


	public override Vector3 getPoint( float t )
	{
		var u = 1 - t;
		// Bernstein form: t=0 yields _nodes[0] and t=1 yields _nodes[3].
		return u * u * u * _nodes[0] + 3 * u * u * t * _nodes[1] + 3 * u * t * t * _nodes[2] + t * t * t * _nodes[3];
	}


	public override void drawGizmos()
	{
		var color = Gizmos.color;

		Gizmos.color = Color.red;
		Gizmos.DrawLine( _nodes[0], _nodes[1] );
		Gizmos.DrawLine( _nodes[2], _nodes[3] );

		Gizmos.color = color;
	}

}
