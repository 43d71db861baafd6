using System;

using Lorletor.Utils.Properties;

namespace Lorletor.Utils.Gfx
{
	/// <summary>
	/// Represents a 2D vector with standard functionality.
	/// </summary>
	public class Vector2D
	{
		/// <summary>
		/// Gets the width component.
		/// </summary>
		public double I { get; set; }
		/// <summary>
		/// Gets the height component.
		/// </summary>
		public double J { get; set; }
		/// <summary>
		/// Gets the length.
		/// </summary>
		public double Magnitude
		{
			// Example: (3,4) gives 5.
			get
			{
				return(Math.Sqrt((this.I * this.I) + (this.J * this.J)));
			}
			// Scales both components by value/current; a zero-length vector is left as it is
			// because it has no direction to scale.
			set
			{
				// Ignore empty:
				double cur = this.Magnitude;
				if(DoubleEx.sEqualsZeroInAcc(cur))
				{
					return;
				}

				// Example: setting 10 on (3,4) multiplies by 2 to give (6,8).
				cur = value/this.Magnitude;
				this.I *= cur;
				this.J *= cur;
			}
		}

		public static Vector2D operator -(Vector2D lhs, Vector2D rhs)
		{
			return(new Vector2D(lhs.I - rhs.I, lhs.J - rhs.J));
		}

		public static Vector2D operator -(Vector2D lhs, double rhs)
		{
			return(new Vector2D(lhs.I - rhs, lhs.J - rhs));
		}

		public static Vector2D operator +(Vector2D lhs, Vector2D rhs)
		{
			return(new Vector2D(lhs.I + rhs.I, lhs.J + rhs.J));
		}

		public static Vector2D operator +(Vector2D lhs, double rhs)
		{
			return(new Vector2D(lhs.I + rhs, lhs.J + rhs));
		}

		public static Vector2D operator *(Vector2D lhs, Vector2D rhs)
		{
			return(new Vector2D(lhs.I * rhs.I, lhs.J * rhs.J));
		}

		public static Vector2D operator *(Vector2D lhs, double rhs)
		{
			return(new Vector2D(lhs.I*rhs, lhs.J*rhs));
		}

		public static Vector2D operator /(Vector2D lhs, Vector2D rhs)
		{
			return(new Vector2D(lhs.I / rhs.I, lhs.J / rhs.J));
		}

		public static Vector2D operator /(Vector2D lhs, double rhs)
		{
			return(new Vector2D(lhs.I / rhs, lhs.J / rhs));
		}

		public Vector2D()
		{
			this.I = this.J = 0;
		}
		public Vector2D(double i, double j)
		{
			this.I = i;
			this.J = j;
		}
		public Vector2D(Vector2D rhs)
		{
			this.I = rhs.I;
			this.J = rhs.J;
		}
		
		/// <summary>
		/// Uses exact double comparison with no tolerance, so values that differ only by rounding
		/// are not equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			if(false == (obj is Vector2D))
			{
				return(false);
			}
			
			Vector2D v2d = (Vector2D)obj;
			if(this.I.Equals(v2d.I))
			{
				if(this.J.Equals(v2d.J))
				{
					return(true);
				}
			}
			
			return(false);
		}
		
		public override int GetHashCode()
		{
			// Symmetric XOR, so (a,b) and (b,a) hash the same; equal vectors still give equal
			// hashes.
			return( this.I.GetHashCode() ^ this.J.GetHashCode() );
		}

		/// <summary>
		/// Scales the vector so its Normal has a magnitude of 1. Not possible if the vector has a magnitude of 0.
		/// </summary>
		public void Normalise()
		{
			this.Magnitude = 1.0f;
		}

		/// <summary>
		/// Rotates the I along the J axis.
		/// </summary>
		/// <param name="angle">The angle, in degrees.</param>
		public void RotateI(double angle)
		{
			double j = this.J;
			angle *= Math.PI / 180.0;
			this.J =  j * Math.Cos(angle);
		}

		/// <summary>
		/// Rotates the J along the I axis.
		/// </summary>
		/// <param name="angle">The angle, in degrees.</param>
		public void RotateJ(double angle)
		{
			double i = this.I;
			angle *= -(Math.PI / 180.0);
			this.I =  i * Math.Cos(angle);
		}



		/// <summary>
		/// Gets the dot product.
		/// </summary>
		/// <param name="rhs">The right-hand-side vector.</param>
		/// <returns>The dot product.</returns>
		public double GetDot(Vector2D rhs)
		{
			return((this.I * rhs.I) + (this.J * rhs.J));
		}

		/// <summary>
		/// Gets the angle.
		/// </summary>
		/// <param name="rhs">The right-hand-side vector.</param>
		/// <returns>The angle between.</returns>
		public double GetAngle(Vector2D rhs)
		{
			double this_mag = this.Magnitude;
			double rhs_mag = rhs.Magnitude;
			// Angle is reported as 0 when either vector has zero length.
			if(DoubleEx.sEqualsZeroInAcc(this_mag) || DoubleEx.sEqualsZeroInAcc(rhs_mag))
			{
				return(0.0);
			}

			double this_div_rhs_mag_mul = this_mag * rhs_mag;
			double val = (this.GetDot(rhs) / this_div_rhs_mag_mul);
			// A ratio at or near 1 can round just above 1, where Acos returns NaN; those cases
			// give 0 instead.
			if(DoubleEx.sEqualsInAcc(val, 1.0))
			{
				return(0.0);
			}

			double rad = Math.Acos(val);
			// Converts radians to degrees, within 0 to 180.
			double angle = rad/(Math.PI / 180.0);
			return(angle);
		}

		/// <summary>
		/// Applies the scaling and scales this vector with it.
		/// </summary>
		/// <param name="i">The I scaling.</param>
		/// <param name="j">The J scaling.</param>
		public void Scale(double i, double j)
		{
			this.I *= i;
			this.J *= j;
		}

		/// <summary>
		/// Reverses this vector.
		/// </summary>
		public void Reverse()
		{
			this.I *= -1;
			this.J *= -1;
		}

		public double GetEndPointDistance(Vector2D rhs)
		{
			// The vector is temporary, so setting Magnitude on it would leave this vector
			// unchanged.
			Vector2D delta = new Vector2D(this - rhs);
			return(delta.Magnitude);
		}

		/// <summary>
		/// Gets the info on this vector.
		/// </summary>
		public override string ToString()
		{
			return(string.Format("{0:F3},{1:F3}", this.I, this.J));
		}
	}
}//Lorletor.Utils.Gfx
