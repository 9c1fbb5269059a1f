/*
 * Evaluates a quadratic Bezier curve from three nodes, offers a closed-form length estimate, and
 * draws the control polygon in red; closing the path does nothing.
 */
using System.Collections.Generic;
using UnityEngine;



public class GoSplineQuadraticBezierSolver : AbstractGoSplineSolver
{


	public GoSplineQuadraticBezierSolver( List<Vector3> nodes )
	{
		this._nodes = nodes;
	}


	/// <summary>
	/// returns an approximation of the length of the quadratic Bezier curve.
	/// </summary>
	protected float quadBezierLength( Vector3 startPoint, Vector3 controlPoint, Vector3 endPoint )
	{
		Vector3[] a = new Vector3[2];
		a[0] = controlPoint - startPoint;
		// a[1] is the second difference P0-2P1+P2; it is zero only when P1 is the midpoint of P0
		// and P2, so the curve is a straight segment and the formula below would divide by A=0.
		a[1] = startPoint - 2 * controlPoint + endPoint;
		float length;
		if( a[1] != Vector3.zero )
		{
			float A = 4 * Vector3.Dot( a[1], a[1] );
			float B = 8 * Vector3.Dot( a[0], a[1] );
			float C = 4 * Vector3.Dot( a[0], a[0] );
			float C_a = 4 * C * A - B * B;
			float B_A = 2 * A + B;
			float A_B_C = A + B + C;
			length = 0.25f / A * ( B_A * Mathf.Sqrt( A_B_C ) - B * Mathf.Sqrt( C ) ) + C_a / ( 8 * Mathf.Pow( A, 1.5f ) ) * ( Mathf.Log( 2 * Mathf.Sqrt( A * A_B_C ) + B_A ) - Mathf.Log( 2 * Mathf.Sqrt( A * C ) + B ) );
		}
		else
		{
			// Straight case: the length is |P2-P0| = 2|P1-P0|; for example, P0=(0,0,0) and
			// P1=(1,0,0) give 2.
			length = 2 * a[0].magnitude;
		}

		return length;
	}


	public override void closePath()
	{}


	public override Vector3 getPoint( float t )
	{
		var u = 1 - t;
		return u * u * _nodes[0] + 2 * u * t * _nodes[1] + t * t * _nodes[2];
	}


	public override void drawGizmos()
	{
		var color = Gizmos.color;

		Gizmos.color = Color.red;
		Gizmos.DrawLine( _nodes[0], _nodes[1] );
		Gizmos.DrawLine( _nodes[1], _nodes[2] );

		Gizmos.color = color;
	}

}
