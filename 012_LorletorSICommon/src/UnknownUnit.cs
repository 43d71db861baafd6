using System.Drawing;
using Lorletor.SI.Common.Properties;
using Lorletor.Utils.XML;

namespace Lorletor.SI.Common
{
	/// <summary>
	/// Represents unknown/unusable unit.
	/// </summary>
	public class UnknownUnit : Unit
	{
		#region Fields

		private ISettingsIdentifiable mID;
		private string mName;
		private object mSettings;

		#endregion

		#region Properties

		/// <summary>
		/// Icon (16x16)
		/// </summary>
		public override Image Icon16 { get { return Resources.noentry16; } }

		/// <summary>
		/// Icon (32x32)
		/// </summary>
		public override Image Icon32 { get { return Resources.noentry32; } }

		/// <summary>
		/// Icon (64x64)
		/// </summary>
		public override Image Icon64 { get { return Resources.noentry64; } }
		
		/// <summary>
		/// Title.
		/// </summary>
		public override string Title { get { return string.Format(Resources.UnknownTextFound, mName); } }

		/// <summary>
		/// ID.
		/// </summary>
		public override ISettingsIdentifiable ID { get { return mID; } }

		/// <summary>
		/// The settings are kept untyped and returned exactly as given to the constructor.
		/// </summary>
		public virtual object Settings { get { return mSettings; } }

		#endregion

		#region Construction

		/// <summary>
		/// Create new instance.
		/// </summary>
		/// <param name="parent">Parent.</param>
		/// <param name="id">ID.</param>
		public UnknownUnit(Unit parent, ISettingsIdentifiable id, object settings, string name)
			: base(parent)
		{
			// A parent is required, as the base constructor throws on null. No Supports flag is
			// overridden, so this unit never offers add, delete, retrieve or send itself.
			// string.Format treats a null name as an empty string in the title.
			this.mID = id;
			this.mName = name;
			this.mSettings = settings;
		}

		#endregion
	}
}
