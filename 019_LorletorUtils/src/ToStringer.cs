/*
 * Pairs a value with a conversion to text, so ToString shows the converted value and turns a null
 * result into an empty string.
 */
using System;

namespace Lorletor.Utils
{
	public class ToStringer<T>
	{
		private readonly Func<T, String> mConvertToString;

		public ToStringer(T value, Func<T, String> convertToString)
		{
			this.Value = value;

			// Default uses the value's own ToString, giving null for a null value.
			this.mConvertToString = convertToString ?? ((T v) => v?.ToString());
		}

		public override string ToString() => this.mConvertToString(this.Value) ?? String.Empty;

		public T Value { get; private set; }
	}
}
