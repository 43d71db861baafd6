/*
 * Stores one value per integer size and, when a requested size is missing, hands back the nearest
 * stored neighbour, preferring larger sizes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lorletor.Utils.Gfx
{
	public class ScalingImage<T>
	{
		private SortedDictionary<int, T> mSizes = new SortedDictionary<int, T>();

		public T Image16
		{
			get
			{
				return(this[16]);
			}
			set
			{
				this[16] = value;
			}
		}
		public T Image32
		{
			get
			{
				return(this[32]);
			}
			set
			{
				this[32] = value;
			}
		}
		public T Image64
		{
			get
			{
				return(this[64]);
			}
			set
			{
				this[64] = value;
			}
		}
		public T Image128
		{
			get
			{
				return(this[128]);
			}
			set
			{
				this[128] = value;
			}
		}
		public T Image256
		{
			get
			{
				return(this[256]);
			}
			set
			{
				this[256] = value;
			}
		}
		
		public T this[int size]
		{
			get
			{
				T ret;
				
				if(mSizes.TryGetValue(size, out ret))
				{
					return(ret);
				}
				
				// Example: with 16 and 64 stored, 32 yields 64 and 128 yields 64; default(T) comes
				// back only when nothing is stored.
				foreach(KeyValuePair<int, T> r in mSizes.Where(r => r.Key > size))
				{
					return(r.Value);
				}
				
				foreach(KeyValuePair<int, T> r in mSizes.Reverse().Where(r => r.Key <	size))
				{
					return(r.Value);
				}
				
				return(default(T));
			}
			set
			{
				mSizes[size] = value;
			}
		}
		
		public T ImageBiggest
		{
			get
			{
				// No key exceeds int.MaxValue, so the fallback returns the largest stored size.
				return(this[int.MaxValue]);
			}
		}

		public T ImageSmallest
		{
			get
			{
				// Asks for 1, so the smallest key above 1 wins unless 1 itself is stored.
				return(this[1]);
			}
		}
	}
}
