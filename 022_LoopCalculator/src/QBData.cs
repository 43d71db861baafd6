/*
 * Holds the application's persisted settings: window placement, culture, default product set and a
 * recently opened list, stored as settings.xml under the user's application data folder.
 */
using System;

using System.Windows.Forms;
using Lorletor.Utils.XML;

namespace LoopCalculator
{
	public class QBData : AppDataBasic
	{
		public FormWindowState GuiWindowState = FormWindowState.Maximized;
		public int GuiLeft;
		public int GuiTop;
		public int GuiWidth;
		public int GuiHeight;

		public string LastCulture = "en-GB"; //default to the "United Kingdom with (UX date)"
		public string DefaultProductSet = "Fire";

		public SettingsStructList<string> RecentOpened = new SettingsStructList<string>();


		public virtual string AppDataPath
		{
			get { return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + System.IO.Path.DirectorySeparatorChar + "Dallatia" + System.IO.Path.DirectorySeparatorChar + "LoopCalculator Builder"; }
		}
		public override string FilePath
		{
			get { return AppDataPath + System.IO.Path.DirectorySeparatorChar + "settings.xml"; }
		}


		/// <summary>
		/// Rebuilds the list with path first, drops earlier case-insensitive matches of it, and
		/// caps it at five; for example, adding b to [a, B, c] gives [b, a, c].
		/// </summary>
		public void AddOpened(string path)
		{
			// keep in the MRU list
			var es = RecentOpened;
			RecentOpened = new SettingsStructList<string>();
			RecentOpened.Add(path);
			foreach (var o in es)
				if (!o.Equals(path, StringComparison.InvariantCultureIgnoreCase) && RecentOpened.Count < 5)
					RecentOpened.Add(o);
		}
	}
}
