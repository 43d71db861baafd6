/*
 * Packages SISettings as a file set: a zipped form with the "zsi" extension or a plain XML form
 * with the "xsi" extension, unpacked into an "unzipped" subdirectory around "settings.xsi".
 * Loading delegates to SISettings.sLoad. DisplayTitle names the file set after its sites.
 */
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Lorletor.Utils;
using Lorletor.Utils.XML;
using EFA = Lorletor.Panels.FireAll;
using EFS = Lorletor.SI.Config;
namespace Lorletor.SI.Config
{
	public class SISettingsZip : SettingsZip<SISettings>
	{
		public const string UNZIPPED_SUB_DIR = "unzipped";

		public const string SISETTINGS_XML = "settings.xsi";

		public const string SISETTINGS_XML_EXT = "xsi";

		public const string SISETTINGS_ZIP_EXT = "zsi";

		public static readonly string[] SISETTINGS_EXTS = new string[2] { "xsi", "zsi" };

		/// <summary>
		/// Joins the non-null names of the fire sites and then the EC sites with ";". It falls back
		/// to the Unnamed resource when there is no configuration or no site has a name.
		/// </summary>
		public override string DisplayTitle
		{
			get
			{
				List<string> list = new List<string>();
				if (base.Configuration != null)
				{
					list.AddRange(from r in base.Configuration.FireSites
						where r.Name != null
						select r.Name);
					list.AddRange(from r in base.Configuration.ECSites
						where r.Name != null
						select r.Name);
				}
				if (list.Count == 0)
				{
					return Properties.Resources.Unnamed;
				}
				return string.Join(";", list);
			}
		}

		/// <summary>
		/// Passes the same literals as UNZIPPED_SUB_DIR, SISETTINGS_XML, SISETTINGS_ZIP_EXT and
		/// SISETTINGS_XML_EXT.
		/// </summary>
		public SISettingsZip(string appDataPath)
			: base(appDataPath, "unzipped", "settings.xsi", "zsi", "xsi")
		{
		}

		/// <summary>
		/// Carries over AppDataPath so that the new instance unpacks into the same location.
		/// </summary>
		protected override ISettings xNew()
		{
			return new SISettingsZip(base.AppDataPath);
		}

		protected override SISettings xLoadConfig(string path, string attachDirPath)
		{
			return SISettings.sLoad(path);
		}

		protected override void xPreSave(string path, bool zipMode)
		{
		}

		protected override void xConfigurationChanged()
		{
		}
	}
}
