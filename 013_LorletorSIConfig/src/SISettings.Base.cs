/*
 * Holds the configuration model that nests sites, panels, loops, devices and zones, plus the
 * floor-view elements and the AllocatedEntry coordinates that place an item by panel, loop,
 * address, zone and sub-address numbers. Every type overrides the same settings hooks (xCopyFrom,
 * xEquals, xHashCode, xEnumerateSubSettings, and xNew where concrete) by calling the base version
 * first, casting the argument to its own type, and then handling its own fields, so a derived
 * chain copies, compares, hashes and enumerates every level. Lookups run downward: Site.FindDevice
 * goes through FindPanel, Panel.FindLoop and Loop.FindDevice, each built on an abstract Enumerate
 * method that a concrete subclass such as ECSite supplies. Site.FindLocation walks the same tree
 * upward from an identity and returns an AllocatedEntry in which zero marks an unused coordinate.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

using Lorletor.Devices.Common;
// device types added as needed
using Lorletor.Devices.Fire;
using Lorletor.Panels.Common;
// panel types added as needed
using Lorletor.Panels.FireAll;
using Lorletor.Panels.EasiCheckAll;
using Lorletor.SI.Config.Properties;
using Lorletor.Utils;
using Lorletor.Utils.XML;

namespace Lorletor.SI.Config
{
	public partial class SISettings : SettingsIdentifiable
	{
		public partial class FloorViewSection : FloorViewElement, IFloorDevices
		{
			#region Overrides of Settings

			/// <summary>
			/// Runs the base copy first so inherited fields are set before Devices; the cast throws
			/// if the source is another settings type, so copies only go between FloorViewSection
			/// instances.
			/// </summary>
			protected override void xCopyFrom( Settings obj )
			{
				base.xCopyFrom( obj );
				FloorViewSection view = obj as FloorViewSection;
				if( view == null )
					throw new InvalidCastException();
				Devices = sSafeCopy( view.Devices );
			}

			protected override bool xEquals( Settings obj )
			{
				if( !base.xEquals( obj ) )
					return xRetNotEqual();
				FloorViewSection view = obj as FloorViewSection;
				if( view == null )
					return xRetNotEqual();
				// Collections.AllEquals compares the two device collections, so a section only
				// equals another one that holds equal devices.
				if( !Collections.AllEquals( Devices, view.Devices ) )
					return xRetNotEqual();
				return true;
			}

			protected override int xHashCode()
			{
				return base.xHashCode()
				       ^ Collections.GetHashCode( Devices );
			}

			/// <summary>
			/// Yields the base class's sub-settings first and then each device, so anything walking
			/// the tree sees the section's devices as its children.
			/// </summary>
			protected override IEnumerable<ISettings> xEnumerateSubSettings()
			{
				foreach( ISettings subs in base.xEnumerateSubSettings() )
					yield return subs;
				foreach( var sub in sSafeEnumerate( Devices ) )
					yield return sub;
			}

			#endregion
		}

		/// <summary>
		/// A floor-view leaf that points at one item in the site through its Location entry; it
		/// implements IFloorElement but has no sub elements of its own.
		/// </summary>
		public class FloorViewDevice : FloorViewElement, IFloorElement
		{
			public AllocatedEntry Location { get; set; }

			#region Overrides of Settings

			protected override ISettings xNew()
			{
				return new FloorViewDevice();
			}

			protected override void xCopyFrom( Settings obj )
			{
				base.xCopyFrom( obj );
				var view = obj as FloorViewDevice;
				if( view == null )
					throw new InvalidCastException();
				// sSafeCopy is used so the new device gets its own Location object instead of
				// sharing the source's entry.
				Location = sSafeCopy( view.Location );
			}

			protected override bool xEquals( Settings obj )
			{
				if( !base.xEquals( obj ) )
					return xRetNotEqual();
				var view = obj as FloorViewDevice;
				if( view == null )
					return xRetNotEqual();
				// Uses the static object.Equals, which handles a null Location on either side
				// before calling AllocatedEntry's equality.
				if( !Equals( Location, view.Location ) )
					return xRetNotEqual();
				return true;
			}

			protected override int xHashCode()
			{
				return base.xHashCode()
				       ^ sSafeHash( Location );
			}

			protected override IEnumerable<ISettings> xEnumerateSubSettings()
			{
				foreach( ISettings subs in base.xEnumerateSubSettings() )
					yield return subs;
				// Location is skipped when null, so a cleared device reports no sub-settings
				// beyond the base ones.
				if( Location != null )
					yield return Location;
			}

			#endregion

			/// <summary>
			/// A device always reports an empty array of sub elements, so code that walks the floor
			/// tree stops at devices.
			/// </summary>
			[XmlIgnore]
			public IEnumerable<IFloorElement> AllSubElements
			{
				get
				{
					return new IFloorElement[ 0 ];
				}
			}

			[XmlIgnore]
			public string Description
			{
				get
				{
					return Resources.Device;
				}
			}

			[XmlIgnore]
			public string ChildDescription
			{
				// Null tells callers that a device has no child kind to describe.
				get { return null; }
			}

			/// <summary>
			/// Starts every device with an all-zero Location, which matches none of the IsPanel,
			/// IsLoop, IsDevice or zone checks until numbers are filled in.
			/// </summary>
			public FloorViewDevice() : base()
			{
				Location = new AllocatedEntry();
			}

			/// <summary>
			/// A device cannot take children, so this returns null and callers have to handle a
			/// null result.
			/// </summary>
			public IFloorElement AddSub()
			{
				return null;
			}

			/// <summary>
			/// Removing a sub element from a device has no effect because there are none.
			/// </summary>
			public void RemoveSub( IFloorElement sub )
			{
			}
		}

		/// <summary>
		/// A coordinate that places an item in the site; each field that does not apply is left at
		/// zero, and the Is* properties classify the entry by which fields are non-zero.
		/// </summary>
		public class AllocatedEntry : Settings
		{
			public const int DELAY_ADDRESS = 251;
			public int Panel { get; set; }
			public int Loop { get; set; }
			public int Address { get; set; }
			public int Zone { get; set; }
			public int AddressSub { get; set; }

			/// <summary>
			/// Description is not written to XML and is left out of equality and hashing, but
			/// xCopyFrom still copies it and ToString prefers it.
			/// </summary>
			[XmlIgnore]
			public string Description { get; set; }

			[XmlIgnore]
			public bool IsPanel
			{
				get
				{
					// Example: Panel 2 with every other field 0 is a panel entry; setting Loop to
					// 1 as well makes IsPanel false and IsLoop true.
					return Panel != 0 && Loop == 0 && Address == 0 && Zone == 0 && AddressSub == 0;
				}
			}

			[XmlIgnore]
			public bool IsLoop
			{
				get
				{
					return Panel != 0 && Loop != 0 && Address == 0 && Zone == 0 && AddressSub == 0;
				}
			}

			[XmlIgnore]
			public bool IsDevice
			{
				get
				{
					// A device entry needs Zone to be 0, which is why FindLocation builds device
					// entries with a zero zone.
					return Panel != 0 && Loop != 0 && Address != 0 && Zone == 0 && AddressSub == 0;
				}
			}

			[XmlIgnore]
			public bool IsGlobalZone
			{
				get
				{
					// A global zone has no panel, while a panel zone on the next property has both
					// Panel and Zone set; both need Loop, Address and AddressSub to be 0.
					return Panel == 0 && Loop == 0 && Address == 0 && Zone != 0 && AddressSub == 0;
				}
			}

			[XmlIgnore]
			public bool IsPanelZone
			{
				get
				{
					return Panel != 0 && Loop == 0 && Address == 0 && Zone != 0 && AddressSub == 0;
				}
			}

			#region Overrides of Settings

			protected override ISettings xNew()
			{
				return new AllocatedEntry();
			}

			protected override void xCopyFrom( Settings obj )
			{
				base.xCopyFrom( obj );
				AllocatedEntry entry = obj as AllocatedEntry;
				if( entry == null )
					throw new InvalidCastException();
				Panel              = entry.Panel;
				Loop               = entry.Loop;
				Address            = entry.Address;
				Zone               = entry.Zone;
				AddressSub         = entry.AddressSub;
				Description        = entry.Description;
			}

			protected override bool xEquals( Settings obj )
			{
				if( !base.xEquals( obj ) )
					return xRetNotEqual();
				AllocatedEntry entry = obj as AllocatedEntry;
				if( entry == null )
					return xRetNotEqual();
				// Compares only the five numbers, so two entries that differ only in Description
				// count as equal, which keeps this consistent with xHashCode.
				if( !Panel.Equals( entry.Panel ) || !Loop.Equals( entry.Loop ) || !Address.Equals( entry.Address ) ||
					!Zone.Equals( entry.Zone ) || !AddressSub.Equals( entry.AddressSub ) )
					return xRetNotEqual();
				return true;
			}

			protected override int xHashCode()
			{
				// Because this is an XOR of the field hashes, entries whose numbers are swapped
				// between fields, such as Panel 1 Loop 2 and Panel 2 Loop 1, share a hash but
				// still compare unequal.
				return base.xHashCode()
				       ^ Panel.GetHashCode()
				       ^ Loop.GetHashCode()
				       ^ Address.GetHashCode()
				       ^ Zone.GetHashCode()
				       ^ AddressSub.GetHashCode();
			}

			#endregion

			public int CalcSum()
			{
				// Plain sum of the five numbers; for example Panel 1, Loop 2, Address 3 and no
				// zone or sub-address gives 6.
				return Panel
				     + Loop
				     + Address
				     + Zone
				     + AddressSub;
			}

			#region Overrides of Object

			public override string ToString()
			{
				// Falls back to the numbers in Panel, Loop, Address, Zone, AddressSub order, for
				// example "1,2,3,0,0", when no Description is set.
				return Description ?? string.Format( "{0},{1},{2},{3},{4}", Panel, Loop, Address, Zone, AddressSub );
			}

			#endregion

			public bool IsSameAddress( int panel, int loop, int address )
			{
				// Matches on panel, loop and address only, so Zone and AddressSub are ignored
				// here.
				if( Panel.Equals( panel ) )
					if( Loop.Equals( loop ) )
						if( Address.Equals( address ) )
							return true;
				return false;
			}
			public bool IsSameLoop( int panel, int loop )
			{
				if( Panel.Equals( panel ) )
					if( Loop.Equals( loop ) )
						return true;
				return false;
			}
			public bool IsSamePanel( int panel )
			{
				if( Panel.Equals( panel ) )
					return true;
				return false;
			}
			public bool IsSameZone( int zone )
			{
				// Compares the zone number alone, so zones with the same number on different
				// panels all match; the overload below also checks the panel.
				if( Zone.Equals( zone ) )
					return true;
				return false;
			}
			public bool IsSameZone( int panel, int zone )
			{
				if( Panel.Equals( panel ) )
					if( Zone.Equals( zone ) )
						return true;
				return false;
			}
			/// <summary>
			/// The strictest match: all four numbers must be equal, while Zone is still not
			/// compared.
			/// </summary>
			public bool IsSameSubAddress( int panel, int loop, int address, int addressSub )
			{
				if( Panel.Equals( panel ) )
					if( Loop.Equals( loop ) )
						if( Address.Equals( address ) )
							if( AddressSub.Equals( addressSub ) )
								return true;
				return false;
			}

			public AllocatedEntry() : base()
			{
				Panel      = 0;
				Loop       = 0;
				Address    = 0;
				Zone       = 0;
				AddressSub = 0;
			}

			/// <summary>
			/// The parameter order puts zone before address, which differs from the order ToString
			/// prints; for example (1, 2, 0, 5) gives Panel 1, Loop 2, Zone 0, Address 5.
			/// </summary>
			public AllocatedEntry( int panel, int loop, int zone, int address, int addressSub ) : this()
			{
				Panel      = panel;
				Loop       = loop;
				Zone       = zone;
				Address    = address;
				AddressSub = addressSub;
			}

			public AllocatedEntry( int panel, int loop, int zone, int address )
				: this()
			{
				Panel      = panel;
				Loop       = loop;
				Zone       = zone;
				Address    = address;
				// The four-argument form always leaves the sub-address at zero.
				AddressSub = 0;
			}
		}

		/// <summary>
		/// Base for a site record that holds contact text fields, a floor view and a set of panels
		/// supplied by subclasses through the abstract members.
		/// </summary>
		public abstract class Site : SettingsIdentifiable
		{
			public string Name { get; set; }
			public string Address1 { get; set; }
			public string Address2 { get; set; }
			public string Address3 { get; set; }
			public string PostCode { get; set; }
			public string Country { get; set; }
			public string Telephone { get; set; }
			public string Fax { get; set; }
			public string Email { get; set; }

			[XmlIgnore]
			public string Comments { get; set; }

			/// <summary>
			/// The value serialized as the "Comments" element; line breaks are escaped on write and
			/// restored on read, so Comments itself stays out of the XML.
			/// </summary>
			[XmlElement( "Comments" )]
			public string _RawComments
			{
				get
				{
					return Formatters.EscapeLineBreaks( Comments );
				}
				set
				{
					Comments = Formatters.DeEscapeLineBreaks( value );
				}
			}

			/// <summary>
			/// Written to XML so the comment text is available unescaped; the setter discards any
			/// value, so on load Comments comes only from the escaped element.
			/// </summary>
			[XmlElement( "CommentsReport" )]
			public string CommentsReport
			{
				get
				{
					return Comments;
				}
				set
				{
				}
			}

			public FloorView Floors { get; set; }

			public Site()
			{
				Name       = string.Empty;
				Address1   = string.Empty;
				Address2   = string.Empty;
				Address3   = string.Empty;
				PostCode   = string.Empty;
				Country    = string.Empty;
				Telephone  = string.Empty;
				Fax        = string.Empty;
				Email      = string.Empty;
				Comments   = string.Empty;
				Floors     = new FloorView();
			}

			/// <summary>
			/// These three virtual hooks pass straight through to the loop; the panel argument is
			/// there for subclasses that override them.
			/// </summary>
			public virtual void DeleteDevices( Panel panel, Loop loop, List<int> addresses)
			{
				loop.DeleteDevices( addresses );
			}

			public virtual void InsertDevices( Panel panel, Loop loop, int address, int maxAddress, int count )
			{
				loop.InsertDevices( address, maxAddress, count );
			}

			public virtual void RemoveAddresses( Panel panel, Loop loop, List<int> addresses )
			{
				loop.RemoveAddresses( addresses );
			}

			public abstract void SortAndRemoveDuplicates();
			public abstract IEnumerable<Panel> EnumeratePanels( bool sort );
			public abstract void DeletePanel( Panel panel  );

			public abstract string GenerateDescription();
			public abstract Panel AddPanel( int address, string text, Lorletor.Panels.Common.Panel panel, int panelTypeID);

			/// <summary>
			/// Returns the panel associated with the specified address
			/// </summary>
			/// <param name="address"></param>
			/// <returns></returns>
			public Panel FindPanel( int address )
			{
				// Searches the unsorted sequence and returns the first panel whose address
				// matches, or null when none does, so if two panels share an address only the
				// first in list order is ever found.
				return EnumeratePanels( false ).FirstOrDefault( r => r.Address == address );
			}

			/// <summary>
			/// Returns the device with the specified address in the specified loop of the specified panel
			/// </summary>
			/// <param name="panelAddress"></param>
			/// <param name="loopNumber"></param>
			/// <param name="address"></param>
			/// <returns></returns>
			public Device FindDevice( int panelAddress, int loopNumber, int address )
			{
				// Each step returns null as soon as a level is missing, so callers get null both
				// for an unknown panel and for an unknown loop or address.
				Panel p = FindPanel( panelAddress );
				if( p == null )
					return null;
				Loop loop = p.FindLoop( loopNumber );
				if( loop == null )
					return null;
				return loop.FindDevice( address );
			}

			/// <summary>
			/// Returns an entry describing the address allocation information of the specified object within the site,
			/// or null if the device is not found.
			/// </summary>
			/// <param name="id"></param>
			/// <returns></returns>
			public AllocatedEntry FindLocation( ISettingsIdentifiable id )
			{
				// Checks go panel first, then each loop and the devices on it, then the panel's
				// zones, and the first identity match wins; floor views are not searched.
				if( id == null )
					return null;
				// shortcut!
				foreach( Panel panel in EnumeratePanels( false ) )
				{
					if( panel.IsSameID( id ) )
						return new AllocatedEntry { Panel = panel.Address };
					foreach( Loop loop in panel.EnumerateLoops( false ) )
					{
						if( loop.IsSameID( id ) )
							return new AllocatedEntry { Panel = panel.Address, Loop = loop.Number };
						// Device matches leave Zone at 0 even though the device has a ZoneNumber,
						// so the result satisfies IsDevice rather than any zone check.
						Device device = loop.EnumerateDevices( false ).FirstOrDefault( r => r.IsSameID( id ) );
						if( device != null && device.IsSameID( id ) )
							return new AllocatedEntry( panel.Address, loop.Number, 0, device.Address );
					}
					Zone z = panel.EnumerateZones( false ).FirstOrDefault( r => r.IsSameID( id ) );
					if( z != null )
						return new AllocatedEntry { Panel = panel.Address, Zone = z.Number };
				}
				// Null here means the identity is in no panel, loop, device or zone of this site.
				return null;
			}

			public override string ToString()
			{
				// Name is set to an empty string by the constructor, so this resource text is only
				// used once Name has been set to null.
				return Name ?? Resources.Site;
			}

			#region Overrides of Settings

			protected override void xCopyFrom( Settings obj )
			{
				base.xCopyFrom( obj );
				Site site = obj as Site;
				if( site == null )
					throw new InvalidCastException();
				Name     = site.Name;
				Address1 = site.Address1;
				Address2 = site.Address2;
				Address3 = site.Address3;
				PostCode = site.PostCode;
				Country  = site.Country;
				Telephone = site.Telephone;
				Fax = site.Fax;
				Email = site.Email;
				Comments = site.Comments;
				// Floors is deep-copied, while the string fields are simply assigned.
				Floors = sSafeCopy( site.Floors );
			}

			protected override bool xEquals( Settings obj )
			{
				if( !base.xEquals( obj ) )
					return xRetNotEqual();
				Site site = obj as Site;
				if( site == null )
					return xRetNotEqual();
				if( !Equals( Name, site.Name ) )
					return xRetNotEqual();
				if( !Equals( Address1, site.Address1 ) )
					return xRetNotEqual();
				if( !Equals( Address2, site.Address2 ) )
					return xRetNotEqual();
				if( !Equals( Address3, site.Address3 ) )
					return xRetNotEqual();
				if( !Equals( PostCode, site.PostCode ) )
					return xRetNotEqual();
				if( !Equals( Country, site.Country ) )
					return xRetNotEqual();
				if( !Equals( Telephone, site.Telephone ) )
					return xRetNotEqual();
				if( !Equals( Fax, site.Fax ) )
					return xRetNotEqual();
				if( !Equals( Email, site.Email ) )
					return xRetNotEqual();
				if( !Equals( Comments, site.Comments ) )
					return xRetNotEqual();
				if( !Equals( Floors, site.Floors ) )
					return xRetNotEqual();
				return true;
			}

			protected override int xHashCode()
			{
				return base.xHashCode()
				       ^ sSafeHash( Name )
				       ^ sSafeHash( Address1 )
				       ^ sSafeHash( Address2 )
				       ^ sSafeHash( Address3 )
				       ^ sSafeHash( PostCode )
				       ^ sSafeHash( Country )
				       ^ sSafeHash( Telephone )
				       ^ sSafeHash( Fax )
				       ^ sSafeHash( Email )
				       ^ sSafeHash( Comments )
				       ^ sSafeHash( Floors );
			}
			/// <summary>
			/// After loading, a missing floor view is replaced with an empty one, so code that
			/// reads Floors after a load does not need a null check.
			/// </summary>
			protected override void xPostLoadProcessing()
			{
				base.xPostLoadProcessing();
				if( Floors == null )
					Floors = new FloorView();
			}

			protected override IEnumerable<ISettings> xEnumerateSubSettings()
			{
				foreach( ISettings subs in base.xEnumerateSubSettings() )
					yield return subs;
				if( Floors != null )
					yield return Floors;
			}

			#endregion
		}

		/// <summary>
		/// Site whose panels are ECPanel instances kept in a settings list.
		/// </summary>
		public class ECSite : Site
		{
			private SettingsList<ECPanel> mPanels;

			public SettingsList<ECPanel> Panels
			{
				get
				{
					return mPanels;
				}
				set
				{
					// The setter goes through xAssignAndRegCollection instead of assigning the
					// field directly, so replacing the list, including from the constructor and
					// xCopyFrom, goes through that call.
					xAssignAndRegCollection( ref mPanels, value );
				}
			}
			public ECSite():base()
			{
				Panels = new SettingsList<ECPanel>();
			}

			#region Overrides of Site
			/// <summary>
			/// Delegates to each panel; this method itself does not remove panels that share an
			/// address.
			/// </summary>
			public override void SortAndRemoveDuplicates()
			{
				foreach (ECPanel p in Panels)
				{
					p.SortAndRemoveDuplicates();
				}
			}
			/// <summary>
			/// Gives the same first-match result as Site.FindPanel but typed as ECPanel; because it
			/// is not an override, a call made through a Site reference runs the base version.
			/// </summary>
			public ECPanel FindPanel(int address)
			{
				//shortcut!
				foreach (ECPanel panel in Panels)
				{
					if (panel.Address == address)
						return panel;
				}
				return null;
			}
			public override IEnumerable<Panel> EnumeratePanels( bool sort )
			{
				return EnumerateECPanels(sort);
			}

			public IEnumerable<ECPanel> EnumerateECPanels(bool sort)
			{
				// Sorting is by address using OrderBy, which keeps list order among panels with
				// equal addresses; unsorted enumeration follows list order.
				if (sort)
				{
					foreach (ECPanel panel in Panels.OrderBy(r => r.Address))
						yield return panel;
				}
				else
				{
					foreach (ECPanel panel in Panels)
						yield return panel;
				}
			}

			public override void DeletePanel( Panel panel )
			{
				var oPanel = panel as ECPanel;
				// Panels of any other type are ignored without error.
				if( oPanel == null )
					return;
				
				Panels.RemoveByRef(oPanel);
			}


			public override string GenerateDescription()
			{
				// The resource text is passed through Translations.Format first and then filled
				// with the site name, or an empty string, and the panel count.
				return string.Format(Translations.Format(Resources.EasiCheckSiteDesc), Name ?? string.Empty, Panels.Count );
			}
			public override Panel AddPanel( int address, string text, Lorletor.Panels.Common.Panel panel, int panelTypeID )
			{
				// Only text, address and type ID are taken from the arguments; nothing here checks
				// whether a panel with the same address already exists, and the new panel is
				// appended to the end of the list.
				var easiCheck = new ECPanel
				{
					Text = text,
					Address = address,
					TypeID = panelTypeID

				};
				Panels.Add( easiCheck );
				return easiCheck;
			}

			#endregion
			#region Overrides of Settings

			protected override ISettings xNew()
			{
				return new ECSite();
			}

			protected override void xCopyFrom( Settings obj )
			{
				base.xCopyFrom( obj );
				var site = obj as ECSite;
				if( site == null )
					throw new InvalidCastException();
				// Copies the whole panel list, so the new site does not share panel objects with
				// the source.
				Panels = sSafeCopy(site.Panels);
			}

			protected override bool xEquals( Settings obj )
			{
				if (!base.xEquals(obj))
					return xRetNotEqual();
				var site = obj as ECSite;
				if( site == null )
					return xRetNotEqual();
				if (!Collections.AllEquals(Panels, site.Panels))
					return xRetNotEqual();
				return true;
			}

			protected override int xHashCode()
			{
				return base.xHashCode() ^ Collections.GetHashCode(Panels);
			}

			protected override IEnumerable<ISettings> xEnumerateSubSettings()
			{
				foreach (ISettings subs in base.xEnumerateSubSettings())
					yield return subs;
				foreach (ISettings sub in sSafeEnumerate(Panels))
					yield return sub;
				
			}

			#endregion
		}

		/// <summary>
		/// abstract class representing a panel containing devices and zones
		/// </summary>
		public abstract class Panel : SettingsIdentifiable
		{
			/// <summary>
			/// Panels start at address 1 with type ID 0 and empty text.
			/// </summary>
			public int Address { get; set; }
			public int TypeID { get; set; }
			public string Text { get; set; }

			public Panel()
			{
				Address    = 1;
				TypeID     = 0;
				Text       = string.Empty;
			}

			/// <summary>
			/// Copies only the address and type ID from the common panel definition; Text keeps its
			/// current value.
			/// </summary>
			public virtual void CopyConfigFrom( Lorletor.Panels.Common.Panel panel )
			{
				Address    = panel.Address;
				TypeID     = panel.TypeID;
			}

			public abstract void SortAndRemoveDuplicates();
			public abstract IEnumerable<Loop> EnumerateLoops(bool sort);
			public abstract IEnumerable<Zone> EnumerateZones(bool sort);

			public abstract Loop CreateNewLoop( int number );
			public abstract Zone CreateNewZone( int number );

			public abstract void AddLoop( Loop loop );
			public abstract void AddZone( Zone zone );

			public abstract Type GetPanelBaseType();

			/// <summary>
			/// returns the loop with the specified number
			/// </summary>
			/// <param name="number"></param>
			/// <returns></returns>
			public Loop FindLoop( int number )
			{
				// Returns the first loop whose number matches, or null when the panel has no such
				// loop.
				return EnumerateLoops( false ).FirstOrDefault( r => r.Number == number );
			}

			#region Overrides of Object

			public override string ToString()
			{
				return string.Format( Resources.AddressNumberText, Address, Text );
			}

			#endregion

			#region Overrides of Settings

			protected override void xCopyFrom( Settings obj )
			{
				base.xCopyFrom( obj );
				Panel panel = obj as Panel;
				if( panel == null )
					throw new InvalidCastException();
				Address    = panel.Address;
				TypeID     = panel.TypeID;
				Text       = panel.Text;
			}

			protected override bool xEquals( Settings obj )
			{
				if( !base.xEquals( obj ) )
					return xRetNotEqual();
				Panel panel = obj as Panel;
				if( panel == null )
					return xRetNotEqual();
				// Panels are equal only when address, type ID and text all match, in addition to
				// the base comparison.
				if( !Address.Equals( panel.Address ) || !Equals( Text, panel.Text ) || !TypeID.Equals( panel.TypeID ) )
					return xRetNotEqual();
				return true;
			}

			protected override int xHashCode()
			{
				return base.xHashCode()
				       ^ Address.GetHashCode()
				       ^ TypeID.GetHashCode()
				       ^ sSafeHash( Text );
			}

			#endregion
		}

		/// <summary>
		/// an abstract class representing a loop containing devices
		/// </summary>
		public abstract class Loop : SettingsIdentifiable
		{
			/// <summary>
			/// Base for a loop, identified by its number, that starts at 1; subclasses own the
			/// device storage behind the abstract members.
			/// </summary>
			public int Number { get; set; }

			public Loop()
			{
				Number     = 1;
			}
			/// <summary>
			/// Only the type ID is taken from the target device; other fields of the device are
			/// left as they are.
			/// </summary>
			public virtual void ChangeDeviceType( Device device, Lorletor.Devices.Common.Device toDevice )
			{
				device.TypeID = toDevice.TypeID;
			}

			public abstract void SortAndRemoveDuplicates();
			public abstract IEnumerable<Device> EnumerateDevices(bool sort);
			public abstract Device AddDevice( int address, int zone, string text, Lorletor.Devices.Common.Device device, int deviceTypeID );

			public abstract void DeleteDevices( List<int> addresses );
			public abstract void DeleteAllDevices();
			public abstract void InsertDevices( int address, int maxAddress, int count );
			public abstract void MoveToZone( List<int> addresses, int zone );
			public abstract void RemoveAddresses( List<int> addresses );

			public abstract int CountDevices();
			public abstract int CountZones();

			#region Overrides of Object

			public override string ToString()
			{
				return string.Format( Resources.LoopNumber, Number );
			}

			#endregion

			/// <summary>
			/// Returns the device on this loop with the largest address
			/// </summary>
			/// <returns></returns>
			public virtual Device GetLastAddress()
			{
				// Returns null for a loop with no devices; because the comparison is strict, the
				// first device seen keeps the spot when two share the highest address, for example
				// addresses 3, 7, 7 return the first 7.
				Device maxAddress = null;
				foreach( Device device in EnumerateDevices( false ) )
					if( maxAddress == null || device.Address > maxAddress.Address )
						maxAddress = device;
				return maxAddress;
			}

			/// <summary>
			/// returns the device with the specified address
			/// </summary>
			/// <param name="addrss"></param>
			/// <returns></returns>
			public Device FindDevice( int addrss )
			{
				// First device with that address in unsorted order, or null when none is there.
				return EnumerateDevices( false ).FirstOrDefault( r => r.Address == addrss );
			}

			#region Overrides of Settings

			protected override void xCopyFrom( Settings obj )
			{
				base.xCopyFrom( obj );
				Loop loop = obj as Loop;
				if( loop == null )
					throw new InvalidCastException();
				Number = loop.Number;
			}

			protected override bool xEquals( Settings obj )
			{
				if( !base.xEquals( obj ) )
					return xRetNotEqual();
				Loop loop = obj as Loop;
				if( loop == null )
					return xRetNotEqual();
				if( !Number.Equals( loop.Number ) )
					return xRetNotEqual();
				return true;
			}

			protected override int xHashCode()
			{
				return base.xHashCode()
				       ^ Number.GetHashCode();
			}
			#endregion
		}
		/// <summary>
		/// represents a device loop zone
		/// </summary>
		public abstract class Zone : SettingsIdentifiable
		{
			/// <summary>
			/// Numbered, named zone that starts as zone 1 with empty text; equality and hashing use
			/// both the number and the text.
			/// </summary>
			public int Number { get; set; }
			public string Text { get; set; }

			public Zone()
			{
				Number = 1;
				Text   = string.Empty;
			}

			#region Overrides of Object

			public override string ToString()
			{
				return string.Format( Resources.ZoneNumberText, Number, Text );
			}

			#endregion

			#region Overrides of Settings

			protected override void xCopyFrom( Settings obj )
			{
				base.xCopyFrom( obj );
				Zone zone = obj as Zone;
				if( zone == null )
					throw new InvalidCastException();

				Number = zone.Number;
				Text   = zone.Text;
			}

			protected override bool xEquals( Settings obj )
			{
				if( !base.xEquals( obj ) )
					return xRetNotEqual();
				Zone zone = obj as Zone;
				if( zone == null )
					return xRetNotEqual();
				if( !Number.Equals( zone.Number ) || !Equals( Text, zone.Text ) )
					return xRetNotEqual();
				return true;
			}

			protected override int xHashCode()
			{
				return base.xHashCode()
				       ^ Number.GetHashCode()
				       ^ sSafeHash( Text );
			}

			#endregion
		}

		/// <summary>
		/// an abstract device loop zone that does not have a name, used for the global zone allocation
		/// </summary>
		public abstract class LoopZone : SettingsIdentifiable
		{
			/// <summary>
			/// Like Zone but with no text, so only the number takes part in copying, equality and
			/// hashing.
			/// </summary>
			public int Number { get; set; }

			public LoopZone()
			{
				Number = 1;
			}
			#region Overrides of Settings

			protected override void xCopyFrom( Settings obj )
			{
				base.xCopyFrom( obj );
				LoopZone zone = obj as LoopZone;
				if( zone == null )
					throw new InvalidCastException();

				Number = zone.Number;
			}

			protected override bool xEquals( Settings obj )
			{
				if( !base.xEquals( obj ) )
					return xRetNotEqual();
				LoopZone zone = obj as LoopZone;
				if( zone == null )
					return xRetNotEqual();
				if( !Number.Equals( zone.Number ) )
					return xRetNotEqual();
				return true;
			}

			protected override int xHashCode()
			{
				return base.xHashCode()
				       ^ Number.GetHashCode();
			}

			#endregion
		}

		/// <summary>
		/// Base for a device on a loop; equality covers every property declared here, including
		/// RFSerial, SourceAddress and HighlightAssociated.
		/// </summary>
		public abstract class Device : SettingsIdentifiable
		{
			public int Address { get; set; }
			public int TypeID { get; set; }
			public int ZoneNumber { get; set; }
			public string Text { get; set; }
			public int RFSerial { get; set; }
			public int SourceAddress { get; set; }
			public bool HighlightAssociated { get; set; }

			public Device()
			{
				// New devices start at address 1 in zone 1, with no RF serial or source address
				// set.
				Address               = 1;
				TypeID                = 0;
				ZoneNumber            = 1;
				Text                  = string.Empty;
				RFSerial              = 0;
				SourceAddress         = 0;
				HighlightAssociated   = false;
			}

			public string RFSerialToString()
			{
				// BitConverter gives the bytes in machine byte order; on a little-endian machine
				// the first three are the low 24 bits, lowest byte first.
				List<byte> bytesList = new List<byte>( BitConverter.GetBytes( RFSerial ) );
				if( bytesList.Count > 3 )
					bytesList.RemoveRange( 3, bytesList.Count - 3 );
				// Reversing puts the most significant byte first; for example 0x00123456 gives
				// bytes 56 34 12, which become 12 34 56 before HexName formats them and the result
				// is upper-cased.
				bytesList.Reverse();
				return Formatters.HexName( bytesList ).ToUpper();
			}

			#region Overrides of Object

			public override string ToString()
			{
				return string.Format( Resources.AddressNumberText, Address, Text );
			}

			#endregion

			#region Overrides of Settings

			protected override void xCopyFrom( Settings obj )
			{
				base.xCopyFrom( obj );
				Device device = obj as Device;
				if( device == null )
					throw new InvalidCastException();

				Address               = device.Address;
				TypeID                = device.TypeID;
				ZoneNumber            = device.ZoneNumber;
				Text                  = device.Text;
				RFSerial              = device.RFSerial;
				SourceAddress         = device.SourceAddress;
				HighlightAssociated   = device.HighlightAssociated;
			}

			protected override bool xEquals( Settings obj )
			{
				if( !base.xEquals( obj ) )
					return xRetNotEqual();
				Device device = obj as Device;
				if( device == null )
					return xRetNotEqual();
				if( !Address.Equals( device.Address ) || !TypeID.Equals( device.TypeID ) || !ZoneNumber.Equals( device.ZoneNumber ) ||
					!Equals( Text, device.Text ) || !RFSerial.Equals( device.RFSerial ) || !SourceAddress.Equals( device.SourceAddress ) ||
					!HighlightAssociated.Equals(device.HighlightAssociated))
					return xRetNotEqual();
				return true;
			}

			protected override int xHashCode()
			{
				return base.xHashCode()
				       ^ Address.GetHashCode()
				       ^ TypeID.GetHashCode()
				       ^ ZoneNumber.GetHashCode()
				       ^ sSafeHash( Text )
				       ^ RFSerial.GetHashCode()
				       ^ SourceAddress.GetHashCode()
					   ^ HighlightAssociated.GetHashCode();
			}

			#endregion
		}
	}
}
