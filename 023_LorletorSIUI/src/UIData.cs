/*
 * Keeps the per-user values as plain properties with defaults from the constructor, and overrides
 * the copy, equality, hash and new-instance hooks of the SettingsAppData base. Each of the twelve
 * properties is handled in xCopyFrom, xEquals and xHashCode, so a property added later must go
 * into all three to be copied and compared. AddOpened maintains the recent list, and
 * ApplyToDefines is the one step here that passes values on to Defines.
 */
using System;
using System.Windows.Forms;
using Lorletor.SI.Common;
using Lorletor.Utils;
using Lorletor.Utils.XML;

namespace Lorletor.SI.UI
{
	/// <summary>
	/// The Site Installer's own settings, kept per user (settings.xml in the application data
	/// folder): serial port, culture, device cell size, recent files, window placement and the
	/// licence state.
	/// </summary>
	public class UIData : SettingsAppData
	{
		public string CommPort { get; set; }
		public string LastCulture { get; set; }
		public int DeviceCellSize { get; set; }
		public SettingsStructList<string> RecentOpened { get; set; }
		public FormWindowState GuiWindowState { get; set; }
		public int GuiLeft { get; set; }
		public int GuiTop { get; set; }
		public int GuiWidth { get; set; }
		public int GuiHeight { get; set; }
		public string DecryptedLicense { get; set; }
		public string LicenseLanguageID { get; set; }
		public DateTime LicenseLastRun { get; set; }

		public UIData()
		{
			CommPort = string.Empty;
			LastCulture = "en-GB";
			DeviceCellSize = 0;
			RecentOpened = new SettingsStructList<string>();
			GuiWindowState = FormWindowState.Maximized;
			DecryptedLicense = string.Empty;
			LicenseLanguageID = string.Empty;
			LicenseLastRun = DateTime.MinValue;
		}

		/// <summary>
		/// Moves path to the front of the recent files, drops case-insensitive duplicates and
		/// keeps at most five.
		/// </summary>
		public void AddOpened(string path)
		{
			// Builds a new list instead of editing the old one. Old [b, a, c] with path "A" gives
			// [A, b, c], since "a" drops as a case-insensitive match. Old [b, c, d, e, f] gives
			// [A, b, c, d, e], with f falling past the cap of five.
			var old = RecentOpened;
			RecentOpened = new SettingsStructList<string>();
			RecentOpened.Add(path);
			foreach (var s in old)
				if (!s.Equals(path, StringComparison.InvariantCultureIgnoreCase) && RecentOpened.Count < 5)
					RecentOpened.Add(s);
		}

		/// <summary>
		/// Hands the port and the device cell size to the program-wide Defines the units read.
		/// </summary>
		public void ApplyToDefines()
		{
			Defines.CommPort = CommPort;
			Defines.DeviceCellSize = DeviceCellSize;
		}

		protected override void xCopyFrom(Settings obj)
		{
			base.xCopyFrom(obj);
			var rhs = obj as UIData;
			// A settings object of another type is an error here and throws, whereas xEquals only
			// reports it as unequal.
			if (rhs == null) { throw new InvalidCastException(); }

			CommPort = rhs.CommPort;
			LastCulture = rhs.LastCulture;
			DeviceCellSize = rhs.DeviceCellSize;
			RecentOpened = sSafeCopy(rhs.RecentOpened);
			GuiWindowState = rhs.GuiWindowState;
			GuiLeft = rhs.GuiLeft;
			GuiTop = rhs.GuiTop;
			GuiWidth = rhs.GuiWidth;
			GuiHeight = rhs.GuiHeight;
			DecryptedLicense = rhs.DecryptedLicense;
			LicenseLanguageID = rhs.LicenseLanguageID;
			LicenseLastRun = rhs.LicenseLastRun;
		}

		protected override bool xEquals(Settings obj)
		{
			if (!base.xEquals(obj)) { return false; }
			var rhs = obj as UIData;
			if (rhs == null) { return xRetNotEqual(); }

			// The static Equals treats two null strings as equal and does not throw when either is
			// null.
			if (!Equals(CommPort, rhs.CommPort) ||
				!Equals(LastCulture, rhs.LastCulture) ||
				DeviceCellSize != rhs.DeviceCellSize ||
				!Collections.AllEquals(RecentOpened, rhs.RecentOpened) ||
				GuiWindowState != rhs.GuiWindowState ||
				GuiLeft != rhs.GuiLeft ||
				GuiTop != rhs.GuiTop ||
				GuiWidth != rhs.GuiWidth ||
				GuiHeight != rhs.GuiHeight ||
				!Equals(DecryptedLicense, rhs.DecryptedLicense) ||
				!Equals(LicenseLanguageID, rhs.LicenseLanguageID) ||
				LicenseLastRun != rhs.LicenseLastRun)
			{ return xRetNotEqual(); }

			return xRetEqual();
		}

		protected override int xHashCode()
		{
			// XOR lets equal parts cancel. GuiLeft and GuiTop both 100 give 100 ^ 100 = 0, the
			// same as both 0, so such objects share a hash and only xEquals tells them apart.
			return base.xHashCode() ^
				sSafeHash(CommPort) ^
				sSafeHash(LastCulture) ^
				DeviceCellSize.GetHashCode() ^
				Collections.GetHashCode(RecentOpened) ^
				GuiWindowState.GetHashCode() ^
				GuiLeft.GetHashCode() ^ GuiTop.GetHashCode() ^ GuiWidth.GetHashCode() ^ GuiHeight.GetHashCode() ^
				sSafeHash(DecryptedLicense) ^
				sSafeHash(LicenseLanguageID) ^
				LicenseLastRun.GetHashCode();
		}

		protected override ISettings xNew()
		{ return new UIData(); }
	}
}
