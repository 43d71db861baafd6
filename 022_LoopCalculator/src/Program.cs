/*
 * Starts the application and holds the loaded product catalogue as shared static state. xMain
 * loads branding and config, reads the command-line switches, may run a CSV-to-XML conversion and
 * exit, restores settings and culture, and then loads product sets. It activates one set, shows
 * the splash dialog and then the main dialog. sLoadProductSets fills ProductSets, and
 * sImportProductFile, sActivateProductSet and the startup selection all read ProductSets, so
 * sLoadProductSets must run first. sLoadProducts then fills the per-set lookups from one chosen
 * set.
 */
using Lorletor.Utils;
using System;
using System.Windows.Forms;
using System.Threading;
using Lorletor.SI.LoopCalculator;
using LoopCalculator.Properties;
using System.IO;
using Lorletor.Utils.XML;
using System.Linq;
using Lorletor.Panels.FireAll;
using Lorletor.Panels.Common;
using System.Collections.Generic;
using Lorletor.Devices.Common;
using System.Globalization;
using System.Reflection;
using Panel = Lorletor.Panels.Common.Panel;
using Device = Lorletor.Devices.Common.Device;

namespace LoopCalculator
{
	static class Program
	{

		/// <summary>
		/// Folder for copies of imported product-set XML files. xMain sets it before anything reads
		/// it.
		/// </summary>
		public static string ImportedXMLDataPath;

		#region Public Fields

		/// <summary>
		/// Successful panels imported from XML for the current set
		/// </summary>		
		public static OrderProducts Products = null;
		/// <summary>
		/// Holds one set per ID, the highest version found, sorted by ID.
		/// </summary>
		public static OrderProducts[] ProductSets = null;
		/// <summary>
		/// These four lookups are rebuilt by sLoadProducts from Products each time a set is
		/// activated.
		/// </summary>
		public static OrderProduct[] Panels = null;
		public static OrderProduct[] AddressableDevices = null;
		public static OrderProduct[] PureProducts = null;
		public static Dictionary<string, OrderProduct> ProductsByID = null;
		/// <summary>
		/// Maps each panel's TypeID to one instance of that panel. If two panel types report the
		/// same TypeID, the later one replaces the earlier.
		/// </summary>
		public static Dictionary<int, Panel> PanelTypes = null;
		public static ProductBranding sBranding = new LoopCalculatorBranding.Default();
		public static Lorletor.Utils.XML.AppConfig sAppConfig = new AppConfig() { Branding = "Default" };

		public static readonly UCResults.GenerateSettingsCache DeviceGen = new UCResults.GenerateSettingsCache();

		/// <summary>
		/// Shared between callers; sGetDevice locks on this instance for every lookup.
		/// </summary>
		private static DeviceCache msDeviceCache = new DeviceCache(Device.FAILACTION.THROW);

		#endregion

		#region Main

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		private static void Main(string[] args)
		{
			Lorletor.Utils.Threads.ThreadWatchdog.sRunMain(args, null, xMain);
		}
		private static void xMain(string[] args)
		{
			// If loading fails, sAppConfig and sBranding keep their field defaults. A null
			// branding result also keeps the previous branding.
			try
			{
				sAppConfig = Lorletor.Utils.XML.Settings.sLoad<AppConfig>("appconfig.xml");
				sBranding = ProductBranding.sLoad(sAppConfig.Branding) ?? sBranding;
				Lorletor.Panels.Common.Panel.sMutator = new Mutator(sBranding.CreatePanelMutations());
			}
			catch (Exception)
			{
			}
			ImportedXMLDataPath = AppSettingsBasic<QBData>.Default.AppDataPath + Path.DirectorySeparatorChar.ToString() + "Imported";
			if (!Directory.Exists(ImportedXMLDataPath))
			{
				Directory.CreateDirectory(ImportedXMLDataPath);
			}
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);



			string xmlpath = null;
			string productset = null;
			string generateXMLPath = null;
			bool licensed = false;
			// Switches are matched without regard to case, and "/skipargs" stops parsing. Any
			// other argument becomes xmlpath, so the last one wins. Substring(12) removes the 12
			// characters of "/productset:", so "/productset:ABC" gives "ABC".
			for (int loopTo = args.Length - 1, i = 0; i <= loopTo; i += 1)
			{
				if (args[i].Equals("/skipargs", StringComparison.InvariantCultureIgnoreCase))
					break;
				else if (args[i].Equals("/licensefree", StringComparison.InvariantCultureIgnoreCase))
					licensed = true;
				else if (args[i].Equals("/licensed", StringComparison.InvariantCultureIgnoreCase))
					licensed = true;
				else if (args[i].StartsWith("/generatexml:", StringComparison.InvariantCultureIgnoreCase))
					generateXMLPath = args[i].Substring(13);
				else if (args[i].StartsWith("/productset:", StringComparison.InvariantCultureIgnoreCase))
					productset = args[i].Substring(12);
				else
					xmlpath = args[i];
			}

			// Either license switch makes xMain return before any window opens.
			if (licensed)
				return;

			// Runs in conversion-only mode when both an output path and an input path are given.
			if (!string.IsNullOrEmpty(generateXMLPath) && !string.IsNullOrEmpty(xmlpath))
			{
				new ProductCSVToXML().GenerateXML(null, xmlpath, generateXMLPath);
				return;
			}

			try
			{
				// A product set given on the command line replaces the saved default; a failure to
				// load settings is ignored.
				AppSettingsBasic<QBData>.Load();
				if (productset != null)
				{
					AppSettingsBasic<QBData>.Default.DefaultProductSet = productset;
				}
			}
			catch
			{
			}

			try
			{
				// The saved culture is applied only when a satellite exists for it. An invalid
				// culture name throws, and the exception is swallowed.
				var c = new CultureInfo(AppSettingsBasic<QBData>.Default.LastCulture);
				if (Cultures.WeHaveASatelliteForCulture(c))
				{
					Thread.CurrentThread.CurrentCulture = c;
					Thread.CurrentThread.CurrentUICulture = c;
				}
			}
			catch
			{
			}

			sLoadProductSets(null);
			// The set is chosen from, in order: the saved default ID, the config's
			// DefaultLoopCalcFile, and the first set by ID. IDs are compared without regard to
			// case.
			if (ProductSets.Length > 0)
			{
				//Activate default ProductSet
				var product = ProductSets.FirstOrDefault(
					r => (r.ID ?? "").EqualsI(AppSettingsBasic<QBData>.Default.DefaultProductSet))
					?? ProductSets.FirstOrDefault(
					r => (r.ID ?? "").EqualsI(sAppConfig.DefaultLoopCalcFile))
					?? ProductSets[0]
					;
				if (product != null)
				{
					sLoadProducts(null, product);
					AppSettingsBasic<QBData>.Default.DefaultProductSet = product.ID;
				}
			}

			DlgMain main;
			// Application.Run blocks until the splash closes. Only then is DlgMain built with the
			// XML path from the command line.
			using (var dlg = new DlgSplash())
			{
				dlg.Show();
				dlg.Refresh();
				Application.Run(dlg);
				main = new DlgMain(xmlpath);
			}
			Application.Run(main);
		}

		#endregion

		/// <summary>
		/// Deletes every imported XML file and skips any file that fails to delete. The sets are
		/// reloaded, and true is returned, only when at least one file was removed.
		/// </summary>
		public static bool sDeleteImportedProducts(Form parent)
		{
			try
			{
				bool deleted = false;
				foreach (var file in new DirectoryInfo(ImportedXMLDataPath).EnumerateFiles("*.xml"))
				{
					try
					{
						file.Delete();
						deleted = true;
					}
					catch
					{
					}
				}
				if (deleted)
				{
					sLoadProductSets(parent);
					return true;
				}
			}
			catch
			{
			}
			return false;
		}
		public static bool sImportProductFile(Form parent, string path)
		{
			var name = Path.GetFileNameWithoutExtension(path);
			var ext = Path.GetExtension(path);
			var dir = Path.GetDirectoryName(path);
			// The extension check is case-sensitive, so ".XML" is rejected.
			if (!ext.Equals(".xml"))
				throw new Exception(Resources.InvalidFileFormat);

			// The GUID suffix stops one import from overwriting another import with the same file
			// name.
			var outpath = Path.Combine(ImportedXMLDataPath, name + "-" + Guid.NewGuid().ToString() + ".xml");

			OrderProducts prod = OrderProducts.sLoad(path);

			// The import is refused only when a loaded set with the same ID has a strictly higher
			// version; an equal version is accepted. The warning shows the newest such set's
			// create date.
			var existing =
				ProductSets.Where(
					r => (r.ID ?? "").EqualsI(prod.ID) && r.Version > prod.Version)
					.OrderByDescending(r => r.CreateDate)
				;
			var existingfirst = existing.FirstOrDefault();
			if (existingfirst != null)
			{
				MessageBox.Show(parent,
					string.Format(Resources.ImportSetOldMsgTextText,
						existingfirst.CreateDate.ToString("dd MMM yyyy HH:mm:ss"),
						prod.CreateDate.ToString("dd MMM yyyy HH:mm:ss")),
						Resources.ImportSetOldTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}

			// After the copy, sLoadProductSets works out which version wins and deletes losing
			// imported files. The new set is then activated by ID.
			System.IO.File.Copy(path, outpath, true);
			sLoadProductSets(parent);
			sActivateProductSet(parent, prod.ID);
			return true;
		}

		/// <summary>
		/// The selection is saved to settings only after sLoadProducts succeeds.
		/// </summary>
		public static void sActivateProductSet(Form parent, string id)
		{
			var product = ProductSets.FirstOrDefault(
				r => (r.ID ?? "").EqualsI(id));
			if (product == null)
			{
				DlgMain.sPrintError(parent, Resources.ProductSetNotFound);
				return;
			}

			if (!sLoadProducts(parent, product))
				return;
			AppSettingsBasic<QBData>.Default.DefaultProductSet = id;
			AppSettingsBasic<QBData>.Save();
		}


		/// <summary>
		/// Category entries are left out of PureProducts and ProductsByID. On duplicate IDs,
		/// ProductsByID keeps the first. Panels and AddressableDevices are filtered from the full
		/// list, so they keep duplicates.
		/// </summary>
		public static bool sLoadProducts(Form parent, OrderProducts products)
		{
			try
			{
				Products = products;
				List<OrderProduct> prods = new List<OrderProduct>();
				ProductsByID = new Dictionary<string, OrderProduct>();
				foreach (OrderProduct prod in Products.Products)
				{
					if (prod.Type == OrderProduct.TYPE.Category)
						continue;

					if (!ProductsByID.ContainsKey(prod.ID))
						ProductsByID.Add(prod.ID, prod);

					prods.Add(prod);
				}
				Panels = Products.Products.Where(r => r.Type == OrderProduct.TYPE.Panel).ToArray();
				AddressableDevices = Products.Products.Where(r => r.Type == OrderProduct.TYPE.AddressableDevice).ToArray();
				PureProducts = prods.ToArray();
				PanelTypes = new Dictionary<int, Panel>();
				// Makes one instance of each implementor of FirePanel through its parameterless
				// constructor. Types that throw, or that are not a Panel, are skipped.
				foreach (var type in Reflection.ImplementorsOf(new Type[] { typeof(FirePanel) }))
				{
					try
					{
						var panel = type.GetConstructor(new Type[] { }).Invoke(null) as Panel;
						if (panel != null)
							PanelTypes[panel.TypeID] = panel;
					}
					catch
					{
					}
				}
				return true;
			}
			catch (Exception ex)
			{
				DlgMain.sPrintError(parent, ex);
				return false;
			}
		}

		/// <summary>
		/// Bundled sets come from a Products folder next to the executable. For a duplicate ID, the
		/// higher version is kept; on an equal version, the file read later replaces the earlier
		/// one. Files that fail to load are skipped.
		/// </summary>
		public static bool sLoadProductSets(Form parent)
		{
			string exedir = new FileInfo(Assembly.GetEntryAssembly().Location).DirectoryName;
			try
			{
				List<OrderProducts> sets = new List<OrderProducts>();

				var di = new DirectoryInfo(Path.Combine(exedir, "Products"));
				foreach (var fi in di.EnumerateFiles("*.xml"))
				{
					try
					{
						var prod = OrderProducts.sLoad(fi.FullName);
						prod.RemoveDisabled();
						prod.PerformTranslations();
						var set = sets.FirstOrDefault(r => (r.ID ?? "").EqualsI(prod.ID));
						if (set != null)
						{
							if (set.Version > prod.Version)
								continue;
							sets.Remove(set);
						}
						sets.Add(prod);
					}
					catch
					{
					}
				}

				di = new DirectoryInfo(ImportedXMLDataPath);
				// Imported files are read oldest write first. Example: a bundled set A is version
				// 3. An imported A at version 2 is deleted from disk. An imported A at version 3
				// replaces the bundled set, and the bundled file stays, because only files under
				// ImportedXMLDataPath are deleted.
				foreach (var fi in di.EnumerateFiles("*.xml").OrderBy(r => r.LastWriteTimeUtc))
				{
					try
					{
						var prod = OrderProducts.sLoad(fi.FullName);
						prod.RemoveDisabled();
						prod.PerformTranslations();
						var set = sets.FirstOrDefault(r => (r.ID ?? "").EqualsI(prod.ID));
						if (set != null)
						{
							if (prod.Version >= set.Version)
							{
								//delete existing file
								try
								{
									if (set.LoadedFrom.StartsWithI(ImportedXMLDataPath))
										File.Delete(set.LoadedFrom);
								}
								catch
								{
								}
								sets.Remove(set);
							}
							//Delete new one if old
							else
							{
								try
								{
									File.Delete(prod.LoadedFrom);
								}
								catch
								{
								}
								continue;
							}
						}
						sets.Add(prod);
					}
					catch
					{
					}
				}
				ProductSets = sets.OrderBy(r => r.ID).ToArray();
				return true;
			}
			catch (Exception ex)
			{
				DlgMain.sPrintError(parent, ex);
				return false;
			}
		}

		/// <summary>
		/// Note the argument order: GetDevice takes the device type first and the numeric type
		/// second.
		/// </summary>
		public static Lorletor.Devices.Common.Device sGetDevice(int type, System.Type deviceType)
		{
			lock (msDeviceCache)
			{
				return msDeviceCache.GetDevice(deviceType, type);
			}
		}

		/// <summary>
		/// Returns null when no panel has that TypeID. PanelTypes must already have been filled by
		/// sLoadProducts.
		/// </summary>
		public static Panel sGetPanel(int type)
		{
			Panel panel;
			Program.PanelTypes.TryGetValue(type, out panel);
			return panel;
		}
	}
}
