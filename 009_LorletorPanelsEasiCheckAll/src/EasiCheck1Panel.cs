using System;

using Lorletor.Utils.XML;

namespace Lorletor.Panels.EasiCheckAll
{
	/// <summary>
	/// Base class for Easicheck1 Family of panels.
	/// </summary>
	public abstract class EasiCheck1Panel : EasiCheckPanel
	{
		#region Constants

		#endregion

		#region Properties

		/// <summary>
		/// Returns the device type.
		/// </summary>
		public override Type DeviceType { get { return typeof(Devices.EasiCheck.EasiCheck1Device); } }

		/// <summary>
		/// Returns the type description of the panel.
		/// </summary>
		public override string TypeDescription { get { return Properties.Resources.EC1Description; } }

		/// <summary>
		/// Returns whether the device is analogue addressable or conventional.
		/// </summary>
		public override bool IsCurrentMode { get { return true; } }
		#endregion

		#region Methods

		#endregion
	}
}
