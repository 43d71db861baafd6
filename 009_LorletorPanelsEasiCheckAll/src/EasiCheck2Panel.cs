using System;

using Lorletor.Utils.XML;

namespace Lorletor.Panels.EasiCheckAll
{
	/// <summary>
	/// Base class for Easicheck2 Family of panels.
	/// </summary>
	public abstract class EasiCheck2Panel : EasiCheckPanel
	{
		#region Constants

		#endregion

		#region Properties

		/// <summary>
		/// Returns the device type.
		/// </summary>
		public override Type DeviceType { get { return typeof(Devices.EasiCheck.EasiCheck2Device); } }

		/// <summary>
		/// Returns the type description of the panel.
		/// </summary>
		public override string TypeDescription { get { return Properties.Resources.EC2Description; } }

		/// <summary>
		/// Returns whether the device is analogue addressable or conventional.
		/// </summary>
		public override bool IsCurrentMode { get { return false; } }
		#endregion

		#region Methods

		#endregion
	}
}
