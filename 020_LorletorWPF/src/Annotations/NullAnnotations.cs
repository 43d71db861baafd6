using System;

namespace Lorletor.WPF
{
	/// <summary>
	/// How a value treats null: OK accepts null, Maybe may hold or return null.
	/// </summary>
	public enum Null
	{
		OK,
		Maybe
	}

	/// <summary>
	/// Short null annotation: [__(Null.OK)].
	/// </summary>
	[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.ReturnValue | AttributeTargets.Method)]
	public sealed class __Attribute : Attribute
	{
		public Null Null { get; }

		public __Attribute(Null nullMode)
		{
			Null = nullMode;
		}
	}

	/// <summary>
	/// The lowest value a number may take: [RangeMin(MIN = 0)].
	/// </summary>
	[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Field)]
	public sealed class RangeMinAttribute : Attribute
	{
		public int MIN;
	}
}
