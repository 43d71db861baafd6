/*
 * Represents a segment between two mutable end points, finds where two segments cross, and
 * shortens a segment from either end. The shrink methods assign a new vector to Start or End
 * rather than altering the existing one, so points shared with other objects stay unchanged.
 */
using System;
using System.Linq;

namespace Lorletor.Utils.Gfx
{
	public class Line2D
	{
		public Vector2D Start { get; set; }
		public Vector2D End { get; set; }

		public Line2D()
		{
			this.Start = new Vector2D();
			this.End = new Vector2D();
		}
		public Line2D(Vector2D start, Vector2D end)
		{
			this.Start = start;
			this.End = end;
		}

		/// <summary>
		/// Example: (0,0)-(2,2) against (0,2)-(2,0) gives P=2, Q=-2, R=0, P2=-2, Q2=-2, R2=-4,
		/// det=-8, so i=1 and j=1.
		/// </summary>
		public Vector2D GetIntersection(Line2D rhs)
		{
			// See:
			// http://mathworld.wolfram.com/Line-LineIntersection.html

			// Store as general coefficients:
			// Px + Qy = R
			double P = this.End.J - this.Start.J;
			double Q = this.Start.I - this.End.I;
			double R = (P * this.Start.I) + (Q * this.Start.J);
			double P2 = rhs.End.J - rhs.Start.J;
			double Q2 = rhs.Start.I - rhs.End.I;
			double R2 = (P2 * rhs.Start.I) + (Q2 * rhs.Start.J);

			// See if lines are parallel:
			double det = (P * Q2) - (P2 * Q);
			if (DoubleEx.sEqualsZeroInAcc(det))
			{
				return(null);
			}

			// Get intersection and check it is in our area:
			double i = ((Q2 * R) - (Q * R2)) / det;
			double j = ((P * R2) - (P2 * R)) / det;
			// Bounds are inclusive, so a crossing exactly at an end point of either segment still
			// counts.
			if (i < Math.Min(this.Start.I, this.End.I) || i > Math.Max(this.Start.I, this.End.I))
			{
				return(null);
			}
			if (j < Math.Min(this.Start.J, this.End.J) || j > Math.Max(this.Start.J, this.End.J))
			{
				return(null);
			}
			if (i < Math.Min(rhs.Start.I, rhs.End.I) || i > Math.Max(rhs.Start.I, rhs.End.I))
			{
				return(null);
			}
			if (j < Math.Min(rhs.Start.J, rhs.End.J) || j > Math.Max(rhs.Start.J, rhs.End.J))
			{
				return(null);
			}

			return(new Vector2D(i, j));
		}

		public void ShrinkAtStart(double shrinkLength)
		{
			Vector2D s2e = this.Start - this.End;
			s2e.Magnitude -= shrinkLength;
			this.Start = this.End + s2e;
		}
		public void ShrinkAtEnd(double shrinkLength)
		{
			Vector2D e2s = this.End - this.Start;
			e2s.Magnitude -= shrinkLength;
			this.End = this.Start + e2s;
		}

		public Vector2D GetStartToEnd()
		{
			return(this.End - this.Start);
		}
	}
}
