using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Lorletor.Utils.Properties;

namespace Lorletor.Utils.Gfx
{
	/// <summary>
	/// Represents a 2D polygon.
	/// </summary>
	public class Polygon2D:ICloneable
	{
		/// <summary>
		/// Value to shrink lines when doing a line intersect test so they can share a corner without crossing.
		/// </summary>
		public const double LINE_INTERSECT_SHRINK = 0.001;

		/// <summary>
		/// Gets the points that comprise this polygon.
		/// </summary>
		public List<Vector2D> Points { get; private set; }
		/// <summary>
		/// Gets whether this polygon is a triangle.
		/// </summary>
		public bool IsTriangle
		{
			get
			{
				return(this.Points.Count == 3);
			}
		}

		public Polygon2D()
		{
			this.Points = new List<Vector2D>();
		}

		/// <summary>
		/// Maps any index, negative included, into 0..Count-1, e.g. -1 with 4 points gives 3.
		/// Throws DivideByZeroException when there are no points.
		/// </summary>
		public int WrapIndex(int index)
		{
			index %= this.Points.Count;
			if(index < 0)
			{
				index = this.Points.Count + index;
			}

			return(index);
		}
		public Vector2D GetPointByWrappingIndex(int index)
		{
			index = this.WrapIndex(index);

			Vector2D ret = this.Points[index];
			return(ret);
		}

		public object Clone()
		{
			Polygon2D ret = new Polygon2D();
			// Copies each point so changes to the clone leave this polygon unchanged.
			ret.Points = this.Points.Select(r => new Vector2D(r.I, r.J)).ToArray().ToList();
			return(ret);
		}

		/// <summary>
		/// Indicates if the points are in a clockwise rotation.
		/// NOTE: returns true for 0,1 and 2 points.
		/// </summary>
		public bool IsClockwise()
		{
			// Too few points for a turn, so these count as clockwise, as the summary says.
			if(this.Points.Count <= 2)
			{
				return(true);
			}

			int est = 0;
			for(int i = 0; i < this.Points.Count; i++)
			{
				int iNext = this.WrapIndex(i+1);
				int iNext2 = this.WrapIndex(i+2);

				// Cross product of two consecutive edges; its sign shows which way the path turns
				// at the middle point. Collinear corners (s == 0) are counted as the negative
				// turn.
				double s = ((this.Points[iNext].I - this.Points[i].I) * (this.Points[iNext2].J - this.Points[iNext].J)) - ((this.Points[iNext].J - this.Points[i].J) * (this.Points[iNext2].I - this.Points[iNext].I));
				if(s > 0)
				{
					est++;
				}
				else
				{
					est--;
				}
			}

			// Clockwise if the signed area is negative; est only decides when the area is zero:
			double area = this.xPolygonConvexArea();
			return(area != 0 ? area < 0 : est < 0);
		}
		public void OrderPointsAntiClockwise()
		{
			if(this.IsClockwise())
			{
				this.Points.Reverse();
			}
		}
		public void OrderPointsClockwise()
		{
			if(false == this.IsClockwise())
			{
				this.Points.Reverse();
			}
		}

		/// <summary>
		/// Finds an ear, removes it from this polygon and returns it.
		/// </summary>
		/// <returns>The broken off ear or, null if there are no ears left.</returns>
		public Polygon2D BreakOffEar()
		{
			// Need at least 3 to get an ear:
			if(this.Points.Count < 3)
			{
				// No ears from 2 (or less) point polygons:
				return(null);
			}

			// If we only have 3 points then return those:
			if(this.Points.Count == 3)
			{
				// The last triangle is returned as a copy and this polygon ends up empty, which
				// ends the loop in CreateTriangles.
				Polygon2D ret = (Polygon2D)this.Clone();
				this.Points.Clear();
				return(ret);
			}

			for(int i = 0; i < this.Points.Count; i++)
			{
				Polygon2D ear = new Polygon2D();
				// Triangle made of the previous, current and next points, with the current point
				// as the ear tip.
				int[] earIndices = { this.WrapIndex(i-1), i, this.WrapIndex(i+1) };
				foreach(int earIndex in earIndices)
				{
					ear.Points.Add(this.Points[earIndex]);
				}

				// See if our middle point is convex:
				if(ear.xIsCentralPointConvex())
				{
					bool no_intersect = true;

					// Check all the other points in this polygon haven't intersected with the triangle:
					for(int j = 0; j < this.Points.Count && no_intersect; j++)
					{
						// Ignore the ones from the ear:
						if(!earIndices.Contains(j))
						{
							// IsWithinTriangle uses strict inequalities, so a point on an ear edge
							// does not block the ear.
							no_intersect = false == ear.IsWithinTriangle(this.Points[j]);
						}
					}

					// Success! Remove this ear from the polygon:
					if(no_intersect)
					{
						// Only the tip is removed, so its two neighbours become adjacent.
						this.Points.RemoveAt(i);
						return(ear);
					}
				}
			}

			// If we get here then we have non-convex polygons left:
			return(null);
		}

		/// <summary>
		/// Creates triangles from this polygon.
		/// </summary>
		/// <returns>The triangles.</returns>
		public Polygon2D[] CreateTriangles()
		{
			// Make sure we are clockwise:
			Polygon2D clone = (Polygon2D)this.Clone();
			// The clockwise order matches the sign test in xIsCentralPointConvex, so triangulation
			// depends on this step.
			clone.OrderPointsClockwise();

			List<Polygon2D> ret = new List<Polygon2D>();
			Polygon2D tri = null;
			// Stops when no ear is found; anything left, whether a triangle or an unearable
			// remainder, is added as the last piece.
			while((tri = clone.BreakOffEar()) != null)
			{
				ret.Add(tri);
			}

			// Add the last triangle, if there is one:
			if(clone.Points.Count > 0)
			{
				ret.Add(clone);
			}

			return(ret.ToArray());
		}

		public bool IsWithinTriangle(Vector2D pos)
		{
			if(false == this.IsTriangle)
			{
				// The check is needed because the barycentric formula below uses exactly indices
				// 0..2.
				throw(new InvalidOperationException(Resources.PolygonIsNotATriangle));
			}

			IList<Vector2D> points = this.Points;
			try
			{
				// Barycentric weights of pos. A degenerate triangle gives a zero denominator, and
				// floating-point division then gives infinity or NaN, which fails the > 0 test
				// rather than throwing.
				double a = ((points[1].J - points[2].J) * (pos.I - points[2].I) + (points[2].I - points[1].I) * (pos.J - points[2].J)) / ((points[1].J - points[2].J) * (points[0].I - points[2].I) + (points[2].I - points[1].I) * (points[0].J - points[2].J));
				double b = ((points[2].J - points[0].J) * (pos.I - points[2].I) + (points[0].I - points[2].I) * (pos.J - points[2].J)) / ((points[1].J - points[2].J) * (points[0].I - points[2].I) + (points[2].I - points[1].I) * (points[0].J - points[2].J));
				double c = 1 - a - b;
				return(a > 0 && b > 0 && c > 0);
			
			}
			catch(Exception)	//eg: if points[1] == points[2] or something we get division by zero.
			{
				return(false);
			}
		}

		/// <summary>
		/// Gets the lines that comprise this polygon.
		/// </summary>
		public Line2D[] GetLines()
		{
			List<Line2D> ret = new List<Line2D>();

			for(int i = 0; i < this.Points.Count; i++)
			{
				// The last edge closes the polygon from the last point back to the first.
				ret.Add(new Line2D(this.GetPointByWrappingIndex(i), this.GetPointByWrappingIndex(i+1)));
			}

			return(ret.ToArray());
		}
		public bool DoAnyLinesCross()
		{
			Line2D[] lines = this.GetLines();
			foreach(Line2D line in lines)
			{
				// Both ends are trimmed so neighbouring edges that share a corner do not report a
				// crossing.
				line.ShrinkAtStart(LINE_INTERSECT_SHRINK);
				line.ShrinkAtEnd(LINE_INTERSECT_SHRINK);
			}

			for(int i = 0; i < lines.Length; i++)
			{
				// Starting at i+2 skips each edge's direct successor; the first and last edges are
				// still compared, and the trimming keeps their shared corner apart.
				for(int j = i+2; j < lines.Length; j++)
				{
					Vector2D intersect = lines[i].GetIntersection(lines[j]);
					if(intersect != null)
					{
						return(true);
					}
				}
			}

			return(false);
		}

		/// <summary>
		/// Prevents the intersection of the last line (with the part of this polygon that it doesn't touch).
		/// </summary>
		/// <returns>The point on the last line that touches the intersection, null if the intersection didn't touch the last line. The point too will have shrunken a litle.</returns>
		public Vector2D PreventIntersectionOfLast()
		{
			Line2D[] lines = this.GetLines();
			if(lines.Length < 3)
			{
				return(null);
			}

			// Isolate last and the rest of the lines:
			Line2D last = lines[lines.Length-2];
			lines = lines.Take(lines.Length-2).ToArray();
			// The edge that meets last at its start is trimmed so that shared corner is not taken
			// as a crossing.
			lines[lines.Length-1].ShrinkAtEnd(LINE_INTERSECT_SHRINK);

			// Get intersections of others with last:
			Vector2D[] intersections = xGetIntersections(lines, last);
			if(intersections.Length == 0)
			{
				// Didn't intersect, so why did we call this?
				return(null);
			}

			// Get the closest to the last's start:
			double closest = 0;
			Vector2D closestEnd = null;
			foreach(Vector2D intersection in intersections)
			{
				Vector2D startToIntersect = intersection - last.Start;
				double magnitude = startToIntersect.Magnitude;
				// Stops a little short of the crossing so the new end does not touch the other
				// edge; crossings closer than the margin are kept unchanged.
				if(magnitude > LINE_INTERSECT_SHRINK)
				{
					// Shrink a little, so we the last doesn't touch the other anywhere:
					magnitude -= LINE_INTERSECT_SHRINK;
				}

				if(closestEnd == null || magnitude < closest)
				{
					startToIntersect.Magnitude = magnitude;
					closest = magnitude;
					closestEnd = last.Start + startToIntersect;
				}
			}

			// Replace the old end point for the new:
			this.Points[this.Points.Count-1] = closestEnd ?? this.Points[this.Points.Count-1];
			return(closestEnd);
		}

		public Vector2D[] GetIntersections(Line2D line)
		{
			Line2D[] lines = this.GetLines();
			return(this.xGetIntersections(lines, line));
		}

		private Vector2D[] xGetIntersections(Line2D[] lines, Line2D line)
		{
			List<Vector2D> intersections = new List<Vector2D>();
			foreach(Line2D polyLine in lines)
			{
				Vector2D intre = polyLine.GetIntersection(line);
				if(intre != null)
				{
					intersections.Add(intre);
				}
			}
			return(intersections.ToArray());
		}

		public string GetInfo()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine(this.IsClockwise() ? "Clockwise" : "Anticlockwise");
			sb.AppendLine("Points:-");
			foreach(Vector2D point in this.Points)
			{
				sb.AppendLine(point.ToString());
			}
			return(sb.ToString());
		}

		public override string ToString()
		{
			return(this.GetInfo());
		}

		public void Translate(Vector2D vec)
		{
			for(int i = 0; i < this.Points.Count; i++)
			{
				this.Points[i] += vec;
			}
		}

		private bool xIsCentralPointConvex()
		{
			// Signed area of the three-point ear; a negative sign means the tip is a convex corner
			// under the orientation set by CreateTriangles.
			return(this.xPolygonConvexArea() < 0f);
		}
		private double xPolygonConvexArea()
		{
			if(this.Points.Count < 3)
			{
				return(0);
			}

			double area = 0;
			for(int i = 0; i < this.Points.Count; i++)
			{
				// Shoelace formula with wraparound. Example: (0,0),(1,0),(0,1) gives +0.5.
				int j = (i + 1) % this.Points.Count;

				area += this.Points[i].I * this.Points[j].J;
				area -= this.Points[i].J * this.Points[j].I;
			}
			area /= 2;
			return(area);
		}
	}
}
