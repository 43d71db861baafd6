/*
 * Acts as the top node of the site tree, turning the site settings held in an SISettingsZip into
 * child units. Site kinds are registered as SupportedSite entries, keyed by their settings type.
 * CreateChildren uses reflection to build one unit per fire site and then per EC site, and wraps
 * any site whose type is unregistered in an UnknownUnit. Adding goes through a dialog that lists
 * the registered kinds, and deleting removes the settings from the matching list; both then
 * request a child refresh. RegisterSiteType must run before children are created, or every site
 * shows up as unknown.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Lorletor.Panels.Common;
using Lorletor.SI.Config;
using Lorletor.Utils;
using Lorletor.Utils.XML;

namespace Lorletor.SI.Common
{
	public class RootUnit : Unit
	{
		#region Construction
		public RootUnit(SISettingsZip settings, 
			ActionHandler handler) : 
			base(null, handler)
		{
			mSettingsZip = settings;
			mSettings = settings.Configuration;
		}

		#endregion // Construction

		#region Site Types
		/// <summary>
		/// Describes one kind of site by pairing the settings class with the unit class that
		/// displays it.
		/// </summary>
		public class SupportedSite : IAddable
		{
			readonly Type mSettingsType;
			readonly Type mUnitType;
			readonly string mName;
			readonly string mDescription;
			readonly Image mIcon16, mIcon32, mIcon64;
			public Type SettingsType { get { return mSettingsType; } }
			public Type UnitType { get { return mUnitType; } }
			public string Name { get { return mName; } }
			public string Description { get { return mDescription; } }
			public Image Icon16 { get { return mIcon16; } }
			public Image Icon32 { get { return mIcon32; } }
			public Image Icon64 { get { return mIcon64; } }
			public SupportedSite(Type settingsType,
				Type unitType,
				string name,
				string desc,
				Image icon16,
				Image icon32,
				Image icon64)
			{
				// Every argument is required, and any null argument throws
				// InvalidOperationException.
				if (settingsType == null ||
					unitType == null ||
					name == null ||
					desc == null ||
					icon16 == null ||
					icon32 == null ||
					icon64 == null) { throw new InvalidOperationException(); }	// Lazy programmer's code for null!

				// Initialize
				mSettingsType = settingsType;
				mUnitType = unitType;
				mName = name;
				mDescription = desc;
				mIcon16 = icon16;
				mIcon32 = icon32;
				mIcon64 = icon64;
			}
			public SISettings.Site CreateSettings()
			{
				// SettingsType needs a public parameterless constructor; without one,
				// GetConstructor returns null and the Invoke call throws.
				return (SISettings.Site)SettingsType.GetConstructor(Type.EmptyTypes).Invoke(null);
			}

			public SiteUnit CreateUnit(Unit parent, SISettings.Site site)
			{
				// The constructor is looked up as (Unit, the site's exact runtime type, bool) and
				// always receives false as its last argument. If the constructed object is not a
				// SiteUnit, the `as` cast yields null.
				return UnitType.GetConstructor(new Type[] { typeof(Unit), site.GetType(), typeof(bool) }).Invoke(new object[] { parent, site, false }) as SiteUnit;
			}
		}
		Dictionary<Type, SupportedSite> mSettingsToUnitMap = new Dictionary<Type, SupportedSite>();

		public void RegisterSiteType(SupportedSite site)
		{
			// Registering a second site with the same settings type replaces the first one.
			mSettingsToUnitMap[site.SettingsType] = site;
		}

		public SiteUnit CreateSiteUnit(SISettings.Site site)
		{
			SupportedSite ss;
			// The lookup matches the exact runtime type, so a subclass of a registered settings
			// type is not found, and the method returns null.
			if (!mSettingsToUnitMap.TryGetValue(site.GetType(), out ss))
			{
				return null;
			}

			return ss.CreateUnit(this, site);
		}

		/// <summary>
		/// Builds a new array on each read, in the dictionary's enumeration order.
		/// </summary>
		public SupportedSite[] SupportedSites
		{
			get
			{
				List<SupportedSite> sites = new List<SupportedSite>();
				foreach (SupportedSite ss in mSettingsToUnitMap.Values)
				{
					sites.Add(ss);
				}

				return sites.ToArray();
			}
		}
		#endregion // Site Types

		#region Icons
		public static readonly Image ICON16 = Properties.Resources.world16;
		public static readonly Image ICON32 = Properties.Resources.world32;
		public static readonly Image ICON64 = Properties.Resources.world64;
		public static readonly Image SITE_ICON16 = Properties.Resources.network16;
		public static readonly Image SITE_ICON32 = Properties.Resources.network32;
		#endregion // Icons

		#region Public Overrides
		public override Image Icon16 { get { return ICON16; } }
		public override Image Icon32 { get { return ICON32; } }
		public override Image Icon64 { get { return ICON64; } }
		public override string Title { get { return Properties.Resources.Sites; } }

		public override ISettingsIdentifiable ID { get { return mSettings; } }
		public override bool SupportsAdd { get { return true; } }
		public override bool SupportsDelete { get { return true; } }
		public override Image DefaultChildIcon16 { get { return SITE_ICON16; } }
		public override Image DefaultChildIcon32 { get { return SITE_ICON32; } }
		public override string AddText { get { return Properties.Resources.AddSite; } }
		public override string DeleteText { get { return Properties.Resources.DeleteSite; } }
		public override bool AutoExpand { get { return true; } }
		public override ISettingsIdentifiable ProcessAddChild(Form parent)
		{
			using (DlgAddItem dlg = new DlgAddItem(SupportedSites, Properties.Resources.Site, Properties.Resources.Sites))
			{
				if (dlg.ShowDialog(parent) == DialogResult.OK)
				{
					// Add the new site
					SISettings.Site site = ((SupportedSite)(object)dlg.ValueItem).CreateSettings();
					site.Name = dlg.ValueName;
					mSettings.AddSite(site);
					// The refresh is requested after the site is added to the settings, so the
					// rebuilt children include it; the new site's settings are returned.
					RefreshChildrenReq();
					return site;
				}
			}

			return null;
		}

		/// <summary>
		/// Only SiteUnit and UnknownUnit children can be deleted; for any other child, the method
		/// returns null and changes nothing.
		/// </summary>
		public override ISettingsIdentifiable ProcessDeleteChild(Form parent, Unit selectedChild)
		{
			SiteUnit su = selectedChild as SiteUnit;
			UnknownUnit uu = null;
			object objToDelete;
			if (su == null)
			{
				uu = selectedChild as UnknownUnit;
				if (uu == null) { return null; }
				objToDelete = uu.Settings;
			}
			else
			{
				objToDelete = su.Settings;
			}

			// The index stays -1 when the settings are neither a FireSite nor an ECSite, or when
			// they are not in their list. In that case nothing is refreshed and null is returned;
			// on success, the root's own ID is returned.
			int indexToDelete = -1;
			if (objToDelete is SISettings.FireSite)
			{
				indexToDelete = mSettings.FireSites.IndexOf(objToDelete as SISettings.FireSite);
				if (indexToDelete >= 0) { mSettings.FireSites.RemoveAt(indexToDelete); }
			}
			else if (objToDelete is SISettings.ECSite)
			{
				indexToDelete = mSettings.ECSites.IndexOf(objToDelete as SISettings.ECSite);
				if (indexToDelete >= 0) { mSettings.ECSites.RemoveAt(indexToDelete); }
			}

			if (indexToDelete >= 0)
			{
				RefreshChildrenReq();
				return ID;
			}

			return null;
		}

		/// <summary>
		/// Create my panel
		/// </summary>
		/// <returns>An instance of the preferred control to display for the unit.</returns>
		public override Control CreatePanel(Form parent, ISettingsIdentifiable subID) 
		{
			return new UCChildList(parent, Title, this, null);
		}

		/// <summary>
		/// Create my children.
		/// </summary>
		/// <returns>The child units, one for each site.</returns>
		public override IEnumerable<Unit> CreateChildren()
		{
			// Fire sites come first and EC sites after them, which sets the order of the children.
			List<Unit> units = new List<Unit>();

			// Do sites
			foreach(SISettings.Site site in mSettings.FireSites)
			{
				Unit su = CreateSiteUnit(site);
				if (su == null) 
				{
					units.Add(new UnknownUnit(this, site, site, Properties.Resources.Site));
				}
				else
				{
					units.Add(su);
				}
			}
			foreach (SISettings.Site site in mSettings.ECSites)
			{
				Unit su = CreateSiteUnit(site);
				if (su == null) 
				{
					units.Add(new UnknownUnit(this, site, site, Properties.Resources.Site));
				}
				else
				{
					units.Add(su);
				}
			}

			// Done!
			return units;
		}
		#endregion // Public Overrides

		#region Data
		/// <summary> Link to settings for me and my children </summary>
		private readonly SISettingsZip mSettingsZip;
		/// <summary> Link to settings for me and my children </summary>
		private readonly SISettings mSettings;

		/// <summary> Get the settings for the unit. Must be overridden by interior nodes of the tree.</summary>
		public virtual SISettings Settings { get { return mSettings; } }
		/// <summary> Get the full settings for the unit. Must be overridden by interior nodes of the tree.</summary>
		public virtual SISettingsZip SettingsFull { get { return mSettingsZip; } }

		#endregion // Data
	}
}
