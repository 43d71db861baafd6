/*
 * Builds the choice lists for a dialog that hosts a UCAllocationList and reads the user's pick
 * back through Allocated. Each Fill method turns a source (a zone-group range, devices, a whole
 * site or panels) and a prior selection into two lists, all entries and selected entries, and
 * passes them to the control's Init with a title; FillByZoneGroups delegates to the static
 * sFillByZoneGroups. The steps run in a fixed order: the selected keys are indexed in a SortedList
 * used as a set, one entry is built per source item and marked selected when its key is indexed,
 * then selected entries that no built entry equals are appended so earlier choices stay visible.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using static Lorletor.SI.Config.SISettings;
using Lorletor.SI.Common.Properties;
using Lorletor.Utils;
using Panel = Lorletor.SI.Config.SISettings.Panel;

namespace Lorletor.SI.Common
{
	public partial class DlgAllocationList : Form
	{
		#region Public methods

		/// <summary>
		/// Static so it can fill any UCAllocationList, not only this dialog's. Numbers from
		/// startZoneGroup to lastZoneGroup inclusive are listed unless they fall inside the exclude
		/// range; for example start 1, last 6 and exclude 2..4 give entries 1, 5 and 6.
		/// </summary>
		public static void sFillByZoneGroups( 
			UCAllocationList uc,
			int maxAllocation,
			int startZoneGroup,
			int lastZoneGroup,
			int excludeStartZoneGroup,
			int excludeLastZoneGroup,
			IEnumerable<AllocatedEntry> selected,
			bool zoneGroupMode )
		{
			// A null selection is treated as empty, so every entry starts unselected.
			if ( selected == null ) {
				selected = new AllocatedEntry[ 0 ];
			}

			string title = zoneGroupMode ? Lorletor.SI.Common.Properties.Resources.ZoneGroups : Lorletor.SI.Common.Properties.Resources.Zones;

			List< AllocatedEntry > selectedAllocatedEntries = new List< AllocatedEntry >();
			List< AllocatedEntry > allAllocatedEntries = new List< AllocatedEntry >();

			// Used as a set keyed by Zone: the stored value is always 1, and duplicate zones in
			// the selection collapse to one key.
			SortedList< int, int > selectedZoneGroupMap = new SortedList< int, int >();

			foreach( AllocatedEntry allocatedEntry in selected ) {
				selectedZoneGroupMap[ allocatedEntry.Zone ] = 1;
			}

			for( int zoneGroup = startZoneGroup; zoneGroup <= lastZoneGroup; ++zoneGroup ) {
				// An entry is kept only when it lies outside
				// excludeStartZoneGroup..excludeLastZoneGroup; with both bounds equal to 0, only
				// zone 0 is dropped.
				if( zoneGroup < excludeStartZoneGroup || zoneGroup > excludeLastZoneGroup ) {
					AllocatedEntry newAllocatedEntry = new AllocatedEntry();

					newAllocatedEntry.Zone = zoneGroup;
					newAllocatedEntry.Description = string.Format( zoneGroupMode ? Lorletor.SI.Common.Properties.Resources.ZoneGroupNumber : Lorletor.SI.Common.Properties.Resources.ZoneNumber, newAllocatedEntry.Zone );

					if( selectedZoneGroupMap.ContainsKey( newAllocatedEntry.Zone ) ) {
						selectedAllocatedEntries.Add( newAllocatedEntry );
					}

					allAllocatedEntries.Add( newAllocatedEntry );
				}
			}

			// Second pass: a selected zone that no range entry equals, such as 9 when the range is
			// 1..6, is appended after the range entries and marked selected. Zones of 0 or below
			// are skipped.
			foreach( AllocatedEntry allocatedEntry in selected ) {
				if( allocatedEntry.Zone > 0 ) {
					bool unknown = false;

					foreach( AllocatedEntry existingAllocatedEntry in allAllocatedEntries ) {
						if( existingAllocatedEntry.Equals( allocatedEntry ) ) {
							// The flag becomes true when an existing entry equals the selected
							// one; a new entry is appended only while it stays false.
							unknown = true;

							break;
						}
					}

					if( !unknown ) {
						AllocatedEntry newAllocatedEntry = new AllocatedEntry();

						newAllocatedEntry.Zone = allocatedEntry.Zone;
						newAllocatedEntry.Description = string.Format( zoneGroupMode ? Lorletor.SI.Common.Properties.Resources.ZoneGroupNumber : Lorletor.SI.Common.Properties.Resources.ZoneNumber, newAllocatedEntry.Zone );

						if( selectedZoneGroupMap.ContainsKey( newAllocatedEntry.Zone ) ) {
							selectedAllocatedEntries.Add( newAllocatedEntry );
						}

						allAllocatedEntries.Add( newAllocatedEntry );
					}
				}
			}

			// Both lists hold the same AllocatedEntry instances, each cast to object because Init
			// takes object lists.
			uc.Init(
				maxAllocation,
				allAllocatedEntries.Select( r => (object) r ).ToList(),
				selectedAllocatedEntries.Select( r => (object) r ).ToList(),
				title );
		}

		public DlgAllocationList()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Builds one address entry per device, an optional delay entry, then entries for selected
		/// addresses that match no device.
		/// </summary>
		public void FillByAddress( int maxAllocation, IEnumerable< Device > devices, List< AllocatedEntry > selected, bool allowDelay )
		{
			if( selected == null ) {
				selected = new List< AllocatedEntry >();
			}

			#region Set title

			string title = Lorletor.SI.Common.Properties.Resources.Addresses;

			#endregion

			#region Add to lists

			List< AllocatedEntry > selectedAllocatedEntries = new List< AllocatedEntry >();
			List< AllocatedEntry > allAllocatedEntries = new List< AllocatedEntry >();

			SortedList< int, int > selectedAddressMap = new SortedList< int, int >();

			foreach( AllocatedEntry allocatedEntry in selected ) {
				selectedAddressMap[ allocatedEntry.Address ] = 1;
			}

			foreach( Device device in devices ) {
				AllocatedEntry newAllocatedEntry = new AllocatedEntry();

				newAllocatedEntry.Address = device.Address;
				newAllocatedEntry.Description = string.Format( Lorletor.SI.Common.Properties.Resources.AddressNumber, newAllocatedEntry.Address );

				if( selectedAddressMap.ContainsKey( newAllocatedEntry.Address ) ) {
					selectedAllocatedEntries.Add( newAllocatedEntry );
				}

				allAllocatedEntries.Add( newAllocatedEntry );
			}

			if( allowDelay ) {
				AllocatedEntry newAllocatedEntry = new AllocatedEntry();

				// The delay entry takes address 251 and uses the Delay text instead of the
				// numbered address format.
				newAllocatedEntry.Address = 251;
				newAllocatedEntry.Description = Lorletor.SI.Common.Properties.Resources.Delay;

				if( selectedAddressMap.ContainsKey( newAllocatedEntry.Address ) ) {
					selectedAllocatedEntries.Add( newAllocatedEntry );
				}

				allAllocatedEntries.Add( newAllocatedEntry );
			}

			foreach( AllocatedEntry allocatedEntry in selected ) {
				// Address 251 is skipped here, so a selected delay entry is never re-added as an
				// ordinary address, not even when allowDelay is false.
				if( allocatedEntry.Address > 0 && allocatedEntry.Address != 251 ) {
					bool unknown = false;

					foreach( AllocatedEntry existingAllocatedEntry in allAllocatedEntries ) {
						if( existingAllocatedEntry.Equals( allocatedEntry ) ) {
							unknown = true;

							break;
						}
					}

					if( !unknown ) {
						AllocatedEntry newAllocatedEntry = new AllocatedEntry();

						newAllocatedEntry.Address = allocatedEntry.Address;
						newAllocatedEntry.Description = string.Format( Lorletor.SI.Common.Properties.Resources.AddressNumber, newAllocatedEntry.Address );

						if( selectedAddressMap.ContainsKey( newAllocatedEntry.Address ) ) {
							selectedAllocatedEntries.Add( newAllocatedEntry );
						}

						allAllocatedEntries.Add( newAllocatedEntry );
					}
				}
			}

			#endregion

			// Init
			ucAllocationList.Init(
				maxAllocation,
				allAllocatedEntries.Select( r => (object) r ).ToList(),
				selectedAllocatedEntries.Select( r => (object) r ).ToList(),
				title );
		}

		/// <summary>
		/// Walks every panel, loop and device of the site, so each entry carries a panel, loop and
		/// address triple and its description includes the device text.
		/// </summary>
		public void FillByAllAddress( int maxAllocation, Site site, List< AllocatedEntry > selected )
		{
			if( selected == null ) {
				selected = new List< AllocatedEntry >();
			}

			string title = Lorletor.SI.Common.Properties.Resources.Addresses;

			List< AllocatedEntry > selectedAllocatedEntries = new List< AllocatedEntry >();
			List< AllocatedEntry > allAllocatedEntries = new List< AllocatedEntry >();

			// Nested index panel, then loop, then address: a selected entry for panel 1, loop 2,
			// address 5 is stored as map[1][2][5] = 1, and an entry is selected only when all
			// three keys are present.
			SortedList< int, SortedList< int, SortedList< int, int > > > panelLoopAddressMap = new SortedList< int, SortedList< int, SortedList< int, int > > >();

			foreach( AllocatedEntry allocatedEntry in selected ) {
				SortedList< int, SortedList< int, int > > loopMap;

				if( !panelLoopAddressMap.TryGetValue( allocatedEntry.Panel, out loopMap ) ) {
					panelLoopAddressMap[ allocatedEntry.Panel ] = loopMap = new SortedList< int, SortedList< int, int > >();
				}

				SortedList< int, int > addressMap;

				if( !loopMap.TryGetValue( allocatedEntry.Loop, out addressMap ) ) {
					loopMap[ allocatedEntry.Loop ] = addressMap = new SortedList< int, int >();
				}

				addressMap[ allocatedEntry.Address ] = 1;
			}

			foreach( Panel panel in site.EnumeratePanels( true ) ) {
				foreach( Loop loop in panel.EnumerateLoops( true ) ) {
					foreach( Device device in loop.EnumerateDevices( true ) ) {
						AllocatedEntry newAllocatedEntry = new AllocatedEntry();

						newAllocatedEntry.Panel = panel.Address;
						newAllocatedEntry.Loop = loop.Number;
						newAllocatedEntry.Address = device.Address;
						newAllocatedEntry.Description = string.Format(
							Translations.Format( Lorletor.SI.Common.Properties.Resources.PanelLoopAddressText ),
							newAllocatedEntry.Panel,
							newAllocatedEntry.Loop,
							newAllocatedEntry.Address,
							device.Text );

						if( panelLoopAddressMap.ContainsKey( newAllocatedEntry.Panel )
						&& panelLoopAddressMap[ newAllocatedEntry.Panel ].ContainsKey( newAllocatedEntry.Loop )
						&& panelLoopAddressMap[ newAllocatedEntry.Panel ][ newAllocatedEntry.Loop ].ContainsKey( newAllocatedEntry.Address ) ) {
							selectedAllocatedEntries.Add( newAllocatedEntry );
						}

						allAllocatedEntries.Add( newAllocatedEntry );
					}
				}
			}

			foreach( AllocatedEntry allocatedEntry in selected ) {
				// Appends a selected entry only when panel, loop and address are all above 0 and
				// no built entry equals it.
				if( allocatedEntry.Panel > 0 && allocatedEntry.Loop > 0 && allocatedEntry.Address > 0 ) {
					bool unknown = false;

					foreach( AllocatedEntry existingAllocatedEntry in allAllocatedEntries ) {
						if( existingAllocatedEntry.Equals( allocatedEntry ) ) {
							unknown = true;

							break;
						}
					}

					if( !unknown ) {
						AllocatedEntry newAllocatedEntry = new AllocatedEntry();

						newAllocatedEntry.Panel = allocatedEntry.Panel;
						newAllocatedEntry.Loop = allocatedEntry.Loop;
						newAllocatedEntry.Address = allocatedEntry.Address;
						// No device exists for such an entry, so the device text in the
						// description is empty.
						newAllocatedEntry.Description = string.Format(
							Translations.Format( Lorletor.SI.Common.Properties.Resources.PanelLoopAddressText ),
							newAllocatedEntry.Panel,
							newAllocatedEntry.Loop,
							newAllocatedEntry.Address,
							string.Empty );

						if( panelLoopAddressMap.ContainsKey( newAllocatedEntry.Panel )
						&& panelLoopAddressMap[ newAllocatedEntry.Panel ].ContainsKey( newAllocatedEntry.Loop )
						&& panelLoopAddressMap[ newAllocatedEntry.Panel ][ newAllocatedEntry.Loop ].ContainsKey( newAllocatedEntry.Address ) ) {
							selectedAllocatedEntries.Add( newAllocatedEntry );
						}

						allAllocatedEntries.Add( newAllocatedEntry );
					}
				}
			}

			ucAllocationList.Init(
				maxAllocation,
				allAllocatedEntries.Select( r => (object) r ).ToList(),
				selectedAllocatedEntries.Select( r => (object) r ).ToList(),
				title );
		}

		/// <summary>
		/// Passes 0 for both exclude bounds, so a range starting at 1 or higher is listed in full.
		/// </summary>
		public void FillByZoneGroups( int maxAllocation, int startZoneGroup, int lastZoneGroup, List< AllocatedEntry > selected, bool zoneGroupMode )
		{
			sFillByZoneGroups( ucAllocationList, maxAllocation, startZoneGroup, lastZoneGroup, 0, 0, selected, zoneGroupMode );
		}

		/// <summary>
		/// Entries are keyed by panel address; the description combines the number with the panel
		/// text.
		/// </summary>
		public void FillByPanel( int maxAllocation, IEnumerable< Panel > panels, List< AllocatedEntry > selected )
		{
			if( selected == null ) {
				selected = new List< AllocatedEntry >();
			}

			#region Set title

			string title = Translations.Format( Lorletor.SI.Common.Properties.Resources.Panels );

			#endregion

			#region Add to lists

			List< AllocatedEntry > selectedAllocatedEntries = new List< AllocatedEntry >();
			List< AllocatedEntry > allAllocatedEntries = new List< AllocatedEntry >();

			SortedList< int, int > selectedPanelMap = new SortedList< int, int >();

			foreach( AllocatedEntry allocatedEntry in selected ) {
				selectedPanelMap[ allocatedEntry.Panel ] = 1;
			}

			foreach( Panel panel in panels ) {
				AllocatedEntry newAllocatedEntry = new AllocatedEntry();

				newAllocatedEntry.Panel = panel.Address;
				newAllocatedEntry.Description = string.Format( Translations.Format( Lorletor.SI.Common.Properties.Resources.PanelNumberText ), newAllocatedEntry.Panel, panel.Text );

				if( selectedPanelMap.ContainsKey( newAllocatedEntry.Panel ) ) {
					selectedAllocatedEntries.Add( newAllocatedEntry );
				}

				allAllocatedEntries.Add( newAllocatedEntry );
			}

			foreach( AllocatedEntry allocatedEntry in selected ) {
				if( allocatedEntry.Panel > 0 ) {
					bool unknown = false;

					foreach( AllocatedEntry existingAllocatedEntry in allAllocatedEntries ) {
						if( existingAllocatedEntry.Equals( allocatedEntry ) ) {
							unknown = true;

							break;
						}
					}

					if( !unknown ) {
						AllocatedEntry newAllocatedEntry = new AllocatedEntry();

						newAllocatedEntry.Panel = allocatedEntry.Panel;
						// Panels missing from the source have no text, so only the numbered
						// PanelNumber format is used.
						newAllocatedEntry.Description = string.Format( Translations.Format( Lorletor.SI.Common.Properties.Resources.PanelNumber ), newAllocatedEntry.Panel );

						if( selectedPanelMap.ContainsKey( newAllocatedEntry.Panel ) ) {
							selectedAllocatedEntries.Add( newAllocatedEntry );
						}

						allAllocatedEntries.Add( newAllocatedEntry );
					}
				}
			}

			#endregion

			// Init
			ucAllocationList.Init(
				maxAllocation,
				allAllocatedEntries.Select( r => (object) r ).ToList(),
				selectedAllocatedEntries.Select( r => (object) r ).ToList(),
				title );
		}

		#endregion

		#region Events

		private void btnOK_Click( object sender, EventArgs e )
		{
			// Setting DialogResult on a modal form closes it; the Cancel button gets its result
			// from the designer instead.
			this.DialogResult = DialogResult.OK;
		}
		#endregion

		#region Properties

		public List< AllocatedEntry > Allocated
		{
			get
			{
				// Items of the control that are not AllocatedEntry become null in the result
				// because of the as cast.
				return
					( from r in ucAllocationList.Allocated select r as AllocatedEntry ).ToList();
			}
		}

		#endregion
	}
}
