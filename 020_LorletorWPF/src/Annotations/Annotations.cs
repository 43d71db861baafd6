using System;

namespace Lorletor.WPF.Annotations
{
	/// <summary>
	/// Marks a method that raises PropertyChanged for the property named by its argument.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class NotifyPropertyChangedInvocatorAttribute : Attribute
	{
	}

	/// <summary>
	/// The marked element never holds or accepts null.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property |
		AttributeTargets.Delegate | AttributeTargets.Field | AttributeTargets.Event)]
	public sealed class NotNullAttribute : Attribute
	{
	}
}
