/*
 * Holds process-wide settings and limits in static fields behind properties, and switches one
 * panel-terminology translation on or off. Every setter writes through Interlocked.Exchange, so
 * each write swaps the stored value in one atomic step. Boolean flags are kept as int fields
 * holding 1 or 0, because Interlocked.Exchange has no bool overload. LoadTranslations reads the
 * current AppConfig, so it should be called again after AppConfig is replaced for the change to
 * reach the translation list.
 */
using Lorletor.Utils;
using Lorletor.Utils.XML;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;

namespace Lorletor.SI.Common
{
	/// <summary>
	/// Defines constants, enumerations, etc.
	/// </summary>
	public static class Defines
	{
		#region Defaults

		public static readonly Color BACKGROUND = Color.FromArgb(0xdb, 0xd6, 0xbf);

		#endregion // Defaults

		#region Program Variables

		/// <summary>
		/// The getter treats any nonzero field value as true, while the setter only ever stores 1
		/// or 0.
		/// </summary>
		public static bool IgnoreErrors { get { return msIgnoreErrors != 0; } set { Interlocked.Exchange(ref msIgnoreErrors, value ? 1 : 0); } }
		public static bool EnglishMode { get { return msEnglishMode != 0; } set { Interlocked.Exchange(ref msEnglishMode, value ? 1 : 0); } }
		public static Version AppVersion { get { return msAppVersion; } set { Interlocked.Exchange(ref msAppVersion, value); } }

		/// <summary>
		/// Controls the delay in the device details popup (in seconds)
		/// 
		/// This only controls the POP POP POP rate for popusp. Form popups, ala Cgar Corner
		/// do not use this.
		/// </summary>
		public static int DetailsPopupDelaySecs { get { return msDetailsPopupDelaySecs; } set { Interlocked.Exchange(ref msDetailsPopupDelaySecs, value); } }
		public static int DeviceCellSize { get { return msDeviceCellSize; } set { Interlocked.Exchange(ref msDeviceCellSize, value); } }
		public static bool UseZoneViewBlocking { get { return msUseZoneViewBlocking!=0; } set { Interlocked.Exchange(ref msUseZoneViewBlocking, value ? 1 : 0); } }


		public static string AppZipDataDir { get { return msAppZipDataDir; } set { Interlocked.Exchange(ref msAppZipDataDir, value); } }
		public static ProductBranding Branding { get { return msBranding; } set { Interlocked.Exchange(ref msBranding, value); } }
		public static AppConfig AppConfig { get { return msAppConfig; } set { Interlocked.Exchange(ref msAppConfig, value); } }
		#region Limits...


		/// <summary>
		/// Functions for determining device limits in the GEM-3000, CAMEO, AM2020
		/// panels...
		/// </summary>
		public static int SounderLimit { get { return msSounderLimit; } set { Interlocked.Exchange(ref msSounderLimit, value); } }
		/// <summary>
		/// Compares against the literal 60, which matches the initial msSounderLimit value, so the
		/// two must change together. For example, setting SounderLimit to 80 makes this true, and
		/// setting it back to 60 makes it false again.
		/// </summary>
		public static bool SounderLimitIsModified { get { return msSounderLimit != 60; } }
		public static int IOLimit { get { return msIOLimit; } set { Interlocked.Exchange(ref msIOLimit, value); } }
		public static int SounderAndIOLimit { get { return msSounderAndIOLimit; } set { Interlocked.Exchange(ref msSounderAndIOLimit, value); } }
		public static int ZoneGroupLimit { get { return msZoneGroupLimit; } set { Interlocked.Exchange(ref msZoneGroupLimit, value); } }

		#endregion
		#region Com settings...
		public static string CommPort { get { return msCommPort; } set { Interlocked.Exchange(ref msCommPort, value); } }
		#endregion
		#endregion // Program Variables

		#region Data

		#region Program Properties
		private static int msIgnoreErrors = 0;
		/// <summary>
		/// Starts at 1, so EnglishMode reads true until something sets it otherwise.
		/// </summary>
		private static int msEnglishMode = 1;
		private static int msDetailsPopupDelaySecs = 0;
		private static int msDeviceCellSize = 0;

		//
		// Device Counter Limits
		//
		private static int msSounderLimit = 60;
		private static int msIOLimit = 20;
		private static int msSounderAndIOLimit = 80;
		private static int msZoneGroupLimit = 32;
		private static int msUseZoneViewBlocking = 0;

		/// <summary>
		/// A parameterless Version is 0.0, which is the value AppVersion reports until it is
		/// assigned.
		/// </summary>
		private static Version msAppVersion = new Version();
		private static string msCommPort = string.Empty;
		private static string msCompanyTitle = string.Empty;
		private static string msProductTitle = string.Empty;
		private static string msAppZipDataDir = string.Empty;
		private static ProductBranding msBranding = new SiteInstallerBranding.Default();
		private static AppConfig msAppConfig = new AppConfig { Branding = "Default" };

		#endregion // Program Properties

		#endregion // Data

		#region Translations

		/// <summary>
		/// The panel-to-CU translation is built lazily on the first LoadTranslations call rather
		/// than when the class initializes.
		/// </summary>
		private static ThreadValue<Translation> mPanelToCUTrans = new ThreadValue<Translation>();

		/// <summary>Loads translations specific to the adaptive evacuation mode of this application</summary>
		public static void LoadTranslations()
		{
			// The translation is created only while Value is null, so repeated calls pass the same
			// object to both Add and Remove instead of a new one each time.
			if (mPanelToCUTrans.Value == null)
			{
				mPanelToCUTrans.Value = new Translation(Properties.Resources.AddressablePanelTerm, Properties.Resources.CU);
			}

			// With adaptive evacuation mode on, the addressable-panel term is mapped to CU; with
			// it off, the mapping is withdrawn.
			if (AppConfig.AdaptiveEvacMode)
			{
				Translations.Add(mPanelToCUTrans.Value);
			}
			else
			{
				Translations.Remove(mPanelToCUTrans.Value);
			}
		}

		#endregion // Translations
	}
}
