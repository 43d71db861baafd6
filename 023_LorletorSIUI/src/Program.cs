using Lorletor.SI.Common;
using static Lorletor.SI.Common.RootUnit;
using static Lorletor.SI.Common.SiteUnit;
using Lorletor.Utils;
using Lorletor.Utils.Threads;
using Lorletor.Utils.XML;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Lorletor.Devices.Fire;
using Lorletor.Panels.Common;

namespace Lorletor.SI.UI
{
	static class Program
	{
		/// <summary>
		/// contains concrete list of model class for root unit. 
		/// it is created out of list by model class from Discovery step in root bootup
		/// </summary>
		public static List<SupportedSite> sSites = new List<SupportedSite>();
		public static List<SupportedSiteGenerator> sSiteGenerators = new List<SupportedSiteGenerator>();

		public static void sLoadDefault()
		{
			try
			{
				SettingsApp<UIData>.sLoad();
			}
			catch { }
		}

		/// <summary>
		/// save settings, ignore any errors
		/// </summary>
		public static void sSaveDefault()
		{
			int lRetry = 0;
			// At most four attempts, one second apart; after the fourth failure the settings are
			// silently left unsaved.
			while (lRetry++ < 4)
			{
				try
				{
					SettingsApp<UIData>.sSave();
				}
				catch
				{
					Thread.Sleep(1000);
					continue;
				}
				// Reached only when the save succeeded, ending the retries.
				break;
			}
		}

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			//to avoid (not so?) occasionally deadlocks we need a watching thread to dump us alive threads
			ThreadWatchdog.sRunMain(args, null, xMain);
		}

		private static void xMain(string[] args)
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			//
			SettingsApp<UIData>.sInit("Dallatia", "Site Installer", false);
			// 
			// global settings - not culture dependent, if still needed - set correct culture again
			//
			sLoadDefault();
			//
			bool lNothingIsRunning = Applications.sGetExistingProcesses().Count() == 0;
			//
			try
			{
				//since it has no defaults look into defaults folder zip contents only
				Defines.AppConfig = Settings.sLoad<AppConfig>("appconfig.xml");
				// just below is redundant, but it makes Defines instance available in debugger
				Defines.Branding = ProductBranding.sLoad(Defines.AppConfig.Branding) ?? Defines.Branding;
				// Runs only if appconfig.xml and branding loaded; on failure the exception is just
				// written to debug output and startup continues without these mutators.
				Lorletor.Panels.Common.Panel.sMutator = new Mutator(Defines.Branding.CreatePanelMutations());
				Repeater.sMutator = new Mutator(Defines.Branding.CreateRepeaterMutations());
			}
			catch (Exception ex)
			{
				Debug.WriteLine(ex.Message);
			}
			//
			bool lShowLicenseOnly = false;
			string lCommandLineDocPath = null;
			//
			for (int i = 0; i < args.Length; i++)
			{
				// An empty argument would throw here, since indexing the first character of an
				// empty string is out of range.
				if (args[i][0] == '/')
				{
					if (args[i].Equals("/licensefree", StringComparison.InvariantCultureIgnoreCase))
					{
						DlgLicense.TLicenseSecurity.SetLicenseFree();
						lShowLicenseOnly = true;
					}
					else if (args[i].Equals("/licensed", StringComparison.InvariantCultureIgnoreCase))
					{
						DlgLicense.TLicenseSecurity.SetLicensed();
						lShowLicenseOnly = true;
					}
					else if (args[i].Equals("/techmode", StringComparison.InvariantCultureIgnoreCase))
						Defines.AppConfig.TechMode = true;
					else if (args[i].Equals("/de-zones", StringComparison.InvariantCultureIgnoreCase)
						|| args[i].Equals("/de", StringComparison.InvariantCultureIgnoreCase))
						Defines.AppConfig.GermanMode = true;
					else if (args[i].Equals("/debug", StringComparison.InvariantCultureIgnoreCase))
						Defines.AppConfig.DebugMode = true;
					else if (args[i].Equals("/ignoreerrors", StringComparison.InvariantCultureIgnoreCase))
						Defines.IgnoreErrors = true;
					else if (args[i].Equals("/rf", StringComparison.InvariantCultureIgnoreCase))
						Defines.AppConfig.RFMode = true;
					else if (args[i].StartsWith("/productsxml:", StringComparison.InvariantCultureIgnoreCase))
						Defines.AppConfig.DefaultLoopCalcFile = args[i].Substring(13);
					else if (args[i].StartsWith("/sounderlimit", StringComparison.InvariantCultureIgnoreCase))
					{
						// The limit is the following argument, so it is consumed here; a trailing
						// /sounderlimit with nothing after it is ignored, and a non-numeric value
						// leaves the limit unchanged.
						if (++i < args.Length)
						{
							int value;

							if (int.TryParse(args[i], out value))//tryparse fails for .low and .high
								Defines.SounderLimit = value;
						}
					}
				}
				else
				{
					// Any argument not starting with '/' is taken as the document to open; if
					// several are given, the last one wins.
					lCommandLineDocPath = args[i];
				}
			}
			//
			if (lShowLicenseOnly)
				return;
			//
			Defines.AppVersion = Assembly.GetExecutingAssembly().GetName().Version;
			Defines.CommPort = SettingsApp<UIData>.sDefault.CommPort;// !! yes loading & saving of settings uses this default var
			//
			Defines.AppConfig.GermanMode |= Application.CurrentCulture.Name == "de-DE";//english version in germany, sigh
			Defines.AppZipDataDir = SettingsApp<UIData>.sGetAppPath();
			//
			try
			{
				//since stored cultrure is not compatible I have to reload it manually here
				var lCulture = new System.Globalization.CultureInfo(SettingsApp<UIData>.sDefault.LastCulture);
				// The saved culture is applied only when a satellite resource assembly exists for
				// it; an invalid or unknown culture name leaves the thread culture unchanged.
				if (Lorletor.Utils.Cultures.WeHaveASatelliteForCulture(lCulture))
				{
					Thread.CurrentThread.CurrentCulture = lCulture;// this would read user default, not vendor (dotnet bug)
					Thread.CurrentThread.CurrentUICulture = lCulture;// dto.
				}
			}
			catch {}
			//
			Defines.LoadTranslations();
			//
			var lCultureName = Thread.CurrentThread.CurrentCulture.Name;
			// Computed after the saved culture has been applied, so it reflects the restored
			// language.
			Defines.EnglishMode = lCultureName.Equals("en-GB", StringComparison.InvariantCultureIgnoreCase)
				|| lCultureName.Equals("en-US", StringComparison.InvariantCultureIgnoreCase);
			//
			bool lLicenseOk = DlgLicense.sProcessLicense(true);

			if (!lLicenseOk)
				return;
			//
			DlgMain lDlg;
			using (var lSplash = new DlgSplash())
			{
				lSplash.Show();
				lSplash.Refresh();

				// Blocks until the splash form closes; the main dialog is created only afterwards,
				// still inside the using block before the splash is disposed.
				Application.Run(lSplash);

				lDlg = new DlgMain(lCommandLineDocPath, lNothingIsRunning);
			}
			//
			Application.Run(lDlg);
		}
	}
}
