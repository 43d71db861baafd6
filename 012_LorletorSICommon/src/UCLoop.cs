/*
 * Shows one loop of a panel as a grid with one cell for every address from 1 to the panel's
 * MaxLoopDevices, and lets the user add, clear, insert, remove, rezone and locate devices in it.
 * The constructor stores the settings objects and host callbacks, records the open sizes of the
 * collapsible panels, then closes the add strip and opens the properties strip. On Load the add
 * combo is filled, xRefreshLoop builds the cells from LoopSettings, and the properties area and
 * button states are set. Each cell gets callbacks (xInitLoopDevice) that route its actions back
 * into the xPerform methods. Those methods write to LoopSettings or SiteSettings, redraw or
 * rebuild the cells, refresh selection state and notify Unit. Shared state includes mCells,
 * mNotAdding, mPropertiesOpen and the hover timer with its popup form.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Lorletor.SI.Config;
using Lorletor.Devices.Common;
using Lorletor.Devices.Fire;
using Lorletor.Panels.Common;
using static Lorletor.SI.Config.SISettings;

using XmlId = Lorletor.Utils.XML.ISettingsIdentifiable;

namespace Lorletor.SI.Common
{
	using Device = Lorletor.Devices.Common.Device;

	public partial class UCLoop: UserControl, IRequireCleanup
	{
		/// <summary>
		/// Host-supplied callbacks. GenerateControl builds the properties panel for a single
		/// selected cell and may return null, in which case a blank message panel is shown instead.
		/// </summary>
		public delegate Control GenerateControl(LoopDeviceCell device);
		public delegate Form GenerateForm(LoopDeviceCell device);
		public delegate ToolStripItem[] GenerateMenuItems(Form parent, LoopDeviceCell device);
		public delegate void ProcessCell(LoopDeviceCell device);

		/// <summary>
		/// Every use goes through ?., so with no Unit the zone-change notifications, floor-view
		/// jumps and view-size switching are silently skipped.
		/// </summary>
		public readonly Unit Unit; // nullable
		public readonly Lorletor.SI.Config.SISettings.Site SiteSettings;
		public readonly Lorletor.SI.Config.SISettings.Panel PanelSettings;
		public readonly Lorletor.SI.Config.SISettings.Loop LoopSettings;
		public readonly Lorletor.SI.Config.SISettings.FloorView FloorViewSettings;
		/// <summary>
		/// Passed unchanged into every LoopDeviceCell this control creates, together with
		/// GetInfoIcons.
		/// </summary>
		public IEnumerable<LoopDeviceCell.RenderStage> AdditionalRenders;
		public LoopDeviceCell.GetImages GetInfoIcons;

		/// <summary>
		/// Height of the bottom table row when the properties area is collapsed, leaving only the
		/// clickable bar.
		/// </summary>
		private const int PROPS_CLOSEDHEIGHT = 33;

		public Lorletor.Panels.Common.Panel Panel
		{
			get
			{
				return mPanelUnit.Panel;
			}
		}

		public Dictionary<int, Color> SourceHighlights
		{
			get
			{
				return mSourceHighlights;
			}
		}

		/// <summary>
		/// Built lazily on first read. Building it also refills cboDevice and selects its first
		/// entry.
		/// </summary>
		public Device[] AvailableDevices
		{
			get
			{
				if( mAvailableDevices == null )
					xRefreshAddableDevices();
				return mAvailableDevices;
			}
		}

		public int CellWidth
		{
			get
			{
				return ucImageGrid.CellWidth;
			}
		}

		public int CellHeight
		{
			get
			{
				return ucImageGrid.CellHeight;
			}
		}

		/// <summary>
		/// Only non-null callbacks are subscribed in the constructor. xCreateDetailsPopup and
		/// xPreProcessCell are assigned directly, so a null argument leaves them null and callers
		/// check for that.
		/// </summary>
		private event GenerateControl xCreateDeviceProperties;
		private event GenerateMenuItems xCreateDeviceExtraMenuItems;
		private event GenerateForm xCreateDetailsPopup;
		private event ProcessCell xPreProcessCell;

		/// <summary>
		/// Holds the five reusable blank property panels so they are created once and shown again
		/// on later selection changes. Dispose releases them.
		/// </summary>
		protected readonly Utils.DelayedDisposer mDisposer = new Utils.DelayedDisposer();
		private readonly Form mParentForm;

		private readonly PanelUnit mPanelUnit;
		private readonly int mZoneBaseAddress;
		/// <summary>
		/// Null means no zone is selected: the add button is hidden, and adding or moving to a zone
		/// returns without doing anything.
		/// </summary>
		private readonly int? mSelectedZone;
		/// <summary>
		/// These four sizes are captured after InitializeComponent and before the add strip is
		/// closed. They are the "open" sizes that xSetAddOpened and the properties toggle restore.
		/// </summary>
		private readonly int mPanelAddButtonOpenWidth;
		private readonly int mPanelAddOpenHeight;
		private readonly int mPanelTopOpenHeight;
		private readonly int mPanelPropsOpenHeight;
		private readonly string mZoneDescriptor;
		private readonly bool mEnableAddingAndInsert;
		private readonly bool mHighlightGaps;

		private readonly Control mProps_NoDevices;
		private readonly Control mProps_NoDevicesSelectZone;
		private readonly Control mProps_NoDevicesOrZones;
		private readonly Control mProps_NoDevicesSelected;
		private readonly Control mProps_MultipleDevicesSelected;
		private bool mPropertiesBarEntered;
		/// <summary>
		/// Starts true to match the xSetPropertiesOpened call at the end of the constructor.
		/// </summary>
		private bool mPropertiesOpen = true;

		/// <summary>
		/// True while the add strip is closed. In that state a cell's add request is ignored by
		/// xPerformAdd. btAdd_Click flips it through xSetAddOpened and xSetAddClosed.
		/// </summary>
		private bool mNotAdding;
		/// <summary>
		/// Computed by xDoDisables and read only when the context menu is built.
		/// </summary>
		private bool mMoveToThisZoneEnabled;

		private LoopDeviceCell.GeneralHandler xPreDrawDevice;

		private SolidBrush mBlackSB = new SolidBrush( Color.Black );
		/// <summary>
		/// Keyed by device TypeID. All cells with the same type share one Device instance returned
		/// by xCreateDevice.
		/// </summary>
		private Dictionary<int, Device> mDeviceCache = new Dictionary<int, Device>();

		private Dictionary<int, Color> mSourceHighlights = new Dictionary<int,Color>();

		private LoopDeviceCell mHoverCell;
		private Form mDetailsPopup;

		/// <summary>
		/// Mirrors the grid's cells in address order. xRefreshLoop replaces it wholesale. It is
		/// used for gap recomputation and for finding the default device on Load.
		/// </summary>
		List<LoopDeviceCell> mCells = new List<LoopDeviceCell>();
		private Device[] mAvailableDevices;

		private readonly XmlId mDefaultSelectDevice;

		public UCLoop( Form parentForm, PanelUnit panelUnit, Unit unit, int zoneBaseAddress, int? selectedZone,
			string title, SISettings.Site siteSettings, SISettings.Panel panelSettings, SISettings.Loop settings, SISettings.FloorView floorViewSettings,
			XmlId selectDevice, string zoneDescriptor, bool enableAddingAndInsert, bool highlightGaps,
			GenerateControl createDeviceProperties, GenerateMenuItems createDeviceExtreMenuItems,
			LoopDeviceCell.GeneralHandler preDrawDevice, GenerateForm createDetailsPopup,
			IEnumerable<LoopDeviceCell.RenderStage> additionalRenders, LoopDeviceCell.GetImages getInfoIcons, ProcessCell preProcessCell )
		{
			mParentForm = parentForm;
			mPanelUnit = panelUnit;
			this.Unit = unit;
			mZoneBaseAddress = zoneBaseAddress;
			mSelectedZone = selectedZone;
			this.SiteSettings = siteSettings;
			this.PanelSettings = panelSettings;
			this.LoopSettings = settings;
			this.FloorViewSettings = floorViewSettings;
			mDefaultSelectDevice = selectDevice;
			mZoneDescriptor = zoneDescriptor;
			mEnableAddingAndInsert = enableAddingAndInsert;
			mHighlightGaps = highlightGaps;

			this.InitializeComponent();

			// Row 2 holds pnlBottom. Its designed height is taken as the open properties height,
			// and pbPropsBar.Height is added on top whenever the row is opened.
			mPanelPropsOpenHeight = (int)tlpMain.RowStyles[2].Height;

			mProps_NoDevicesSelected = new UCDevicePropertiesBlank( Properties.Resources.NoDevicesSelected );
			mProps_NoDevices = new UCDevicePropertiesBlank( Properties.Resources.NoDevicesAdded ); ;
			mProps_NoDevicesSelectZone = new UCDevicePropertiesBlank( string.Format(Properties.Resources.NoDevicesAddedText,zoneDescriptor)); ;
			mProps_NoDevicesOrZones = new UCDevicePropertiesBlank( string.Format(Properties.Resources.NoDevicesOrZonesAddedText,zoneDescriptor ) ); ;
			mProps_MultipleDevicesSelected = new UCDevicePropertiesBlank(Properties.Resources.MultipleDevicesSelected);

			mDisposer.Add( mProps_NoDevicesSelected );
			mDisposer.Add( mProps_NoDevices );
			mDisposer.Add( mProps_NoDevicesSelectZone );
			mDisposer.Add( mProps_NoDevicesOrZones );
			mDisposer.Add( mProps_MultipleDevicesSelected );

			if( createDeviceProperties != null )
				this.xCreateDeviceProperties += createDeviceProperties;

			if( createDeviceExtreMenuItems != null )
				this.xCreateDeviceExtraMenuItems += createDeviceExtreMenuItems;

			this.xPreDrawDevice = preDrawDevice;
			this.xCreateDetailsPopup = createDetailsPopup;
			this.AdditionalRenders = additionalRenders;
			this.GetInfoIcons = getInfoIcons;
			this.xPreProcessCell = preProcessCell;

			// A DeviceCellSize of 1 gives 75-pixel cells and a button that offers "Smaller". Any
			// other value gives 50-pixel cells and "Larger".
			if( Defines.DeviceCellSize == 1 )
			{
				ucImageGrid.CellWidth = ucImageGrid.CellHeight = 75;
				btSwitchView.Text = Properties.Resources.Smaller;
			}
			else
			{
				ucImageGrid.CellWidth = ucImageGrid.CellHeight = 50;
				btSwitchView.Text = Properties.Resources.Larger;
			}

			// With no zone the add controls are hidden, so the view switch button moves to the
			// right edge of pnlTop with a 2-pixel margin.
			if( !mSelectedZone.HasValue )
			{
				pnlAddButton.Visible = false;
				pnlShadowAdd.Visible = false;
				btSwitchView.Location = new Point( pnlTop.Width - btSwitchView.Width - 2, btSwitchView.Location.Y );
			}

			this.lblTitle.Text = title;
			btJump.Image = FloorViewUnit.ICON16;

			// Must run before xSetAddClosed shrinks these controls, otherwise the closed sizes
			// would be recorded as the open ones.
			mPanelAddButtonOpenWidth = pnlAddButton.Width;
			mPanelAddOpenHeight = pnlAdd.Height;
			mPanelTopOpenHeight = pnlTop.Height;

			this.xSetAddClosed();

			this.xSetPropertiesOpened();
		}

		public void RefreshCell( LoopDeviceCell cell, bool refreshProps )
		{
			ucImageGrid.RefreshCell( cell );
			if( refreshProps )
				this.xUpdateProperties( true );
		}

		public void Cleanup()
		{
			xRemoveDetailsPopup();
		}

		/// <summary>
		/// The indexer overwrites any colour already stored for the same source address. This
		/// method and the three below all redraw every cell afterwards.
		/// </summary>
		public void AddHighlightSource( int sourceAddress, Color color )
		{
			mSourceHighlights[sourceAddress] = color;
			RefreshAllCells();
		}

		public void SetHighlightSourceOnly( int sourceAddress, Color color )
		{
			mSourceHighlights.Clear();
			mSourceHighlights[sourceAddress] = color;
			RefreshAllCells();
		}

		public void RemoveHighlightSource( int sourceAddress )
		{
			mSourceHighlights.Remove( sourceAddress );
			RefreshAllCells();
		}

		public void ClearHighlightSources()
		{
			mSourceHighlights.Clear();
			RefreshAllCells();
		}

		/// <summary>
		/// Gap flags are recomputed only when gap highlighting is on and the loop has a last
		/// device. A cell is a gap when it is empty and lies below that address. For example, with
		/// devices at 3 and 7, cells 1, 2, 4, 5 and 6 become gaps and 8 onward do not. In this
		/// method xPreProcessCell runs only inside that branch.
		/// </summary>
		public void RefreshAllCells()
		{
			if( mCells == null )
				return;

			if( mHighlightGaps )
			{
				SISettings.Device lastAddress = LoopSettings.GetLastAddress();
				if( lastAddress != null )
				{
					foreach( LoopDeviceCell loopdevice in mCells )
					{
						loopdevice.IsGap = loopdevice.IsEmpty && loopdevice.Address < lastAddress.Address;

						if( xPreProcessCell != null )
							xPreProcessCell( loopdevice );
					}
				}
			}

			ucImageGrid.RefreshAllCells();
		}

		/// <summary>
		/// Clear, Jump and move-to-zone are judged by the occupied selected cells. Remove and
		/// Insert are judged by the raw grid selection, which may include empty cells. With no
		/// occupied cell selected the move flag stays true, but xPerformMoveToThisZone returns
		/// early in that case.
		/// </summary>
		private void xDoDisables()
		{
			LoopDeviceCell[] selected = this.xGetValidSelected();

			bool haveLoopDevices = false;
			bool selectionMoveableTopZone = true;
			foreach( LoopDeviceCell cell in selected )
			{
				if( !cell.IsEmpty )
					haveLoopDevices = true;

				// Either the loop device is not movable, OR the LD says so
				if( !cell.IsMovableToSelectedZone || ( cell.DisableFeatures & LoopDeviceCell.DISABLEFEATURES.DISABLEMOVEITEM ) > 0 )
					selectionMoveableTopZone = false;
			}

			btAdd.Enabled = cboDevice.Items.Count > 0 && mEnableAddingAndInsert;
			btClear.Enabled = haveLoopDevices;
			btRemove.Enabled = ucImageGrid.Selected.Length > 0 && LoopSettings.CountDevices() > 0;
			btInsert.Enabled = ucImageGrid.Selected.Length > 0 && LoopSettings.CountDevices() > 0 && mEnableAddingAndInsert;
			// Jump is shown only when floor view settings exist and German mode is off. It is
			// enabled only for exactly one occupied selected cell that has a floor view entry.
			btJump.Visible = FloorViewSettings != null && !Defines.AppConfig.GermanMode;
			btJump.Enabled = haveLoopDevices && selected.Length == 1 && xIsDeviceJumpable(selected[0]);
			mMoveToThisZoneEnabled = selectionMoveableTopZone;
		}

		private bool xIsDeviceJumpable( LoopDeviceCell ldc )
		{
			// A cell is jumpable when the floor view holds an entry for this panel address, loop
			// number and cell address. A null FloorViewSettings makes the result false.
			return FloorViewSettings?.FindDevice( new AllocatedEntry { Panel = this.PanelSettings.Address, Loop = this.LoopSettings.Number, Address = ldc.Address } ) != null;
		}

		/// <summary>
		/// Shrinks the add button panel to btAdd's width plus 4, with a shadow 1 pixel wider, and
		/// right-aligns both in pnlTop. It then removes the add strip's height from row 0. For
		/// example, with an open top of 100 and an add strip of 60, row 0 becomes 40.
		/// </summary>
		private void xSetAddClosed()
		{
			btAdd.Text = Properties.Resources.Add;
			btAdd.BackColor = pnlAddButton.BackColor;
			ucOnlineAni.Visible = false;
			pnlAddButton.Width = btAdd.Width + 4;
			pnlShadowAdd.Width = pnlAddButton.Width + 1;
			pnlAddButton.Location = new Point( pnlTop.Width - pnlAddButton.Width, pnlAddButton.Location.Y );
			pnlShadowAdd.Location = new Point( pnlTop.Width - pnlShadowAdd.Width, pnlShadowAdd.Location.Y );

			if( pnlShadowAdd.Visible )
				btSwitchView.Location = new Point( pnlShadowAdd.Location.X - btSwitchView.Width - 2, btSwitchView.Location.Y );

			pnlAdd.Visible = false;
			pnlAdd.Height = 0;
			tlpMain.RowStyles[0].Height = mPanelTopOpenHeight - mPanelAddOpenHeight;
			mNotAdding = true;

			ucOnlineAni.Online = false;
		}

		/// <summary>
		/// Restores the recorded open sizes and clears the grid selection, so cells chosen after
		/// opening become the add targets.
		/// </summary>
		private void xSetAddOpened()
		{
			btAdd.Text = Properties.Resources.Stop;
			btAdd.BackColor = Lorletor.Utils.Gfx.Drawing.sAdjustColorBrightness( pnlAddButton.BackColor, 0.9f );
			ucOnlineAni.Visible = true;
			pnlAddButton.Width = mPanelAddButtonOpenWidth;
			pnlShadowAdd.Width = mPanelAddButtonOpenWidth + 1;
			pnlAddButton.Location = new Point( pnlTop.Width - pnlAddButton.Width, pnlAddButton.Location.Y );
			pnlShadowAdd.Location = new Point( pnlTop.Width - pnlShadowAdd.Width, pnlShadowAdd.Location.Y );
			btSwitchView.Location = new Point( pnlShadowAdd.Location.X - btSwitchView.Width - 2, btSwitchView.Location.Y );
			pnlAdd.Visible = true;
			pnlAdd.Height = mPanelAddOpenHeight;
			tlpMain.RowStyles[0].Height = mPanelTopOpenHeight;
			mNotAdding = false;
			ucImageGrid.Selected = null;

			ucOnlineAni.Online = true;
		}

		/// <summary>
		/// Builds an empty cell. The overload below builds an occupied cell that also receives the
		/// device, its settings, the zone base address and the selected zone.
		/// </summary>
		private LoopDeviceCell xCreateLoopDevice( int address )
		{
			var loopdevice = new LoopDeviceCell( this, this.Font, address, AdditionalRenders, GetInfoIcons );
			xInitLoopDevice( loopdevice );
			return loopdevice;
		}

		private LoopDeviceCell xCreateLoopDevice( int address, Device device, SISettings.Device settings )
		{
			var loopdevice = new LoopDeviceCell( this, this.Font, address, device, settings, mZoneBaseAddress, mSelectedZone, AdditionalRenders, GetInfoIcons );
			xInitLoopDevice( loopdevice );
			return loopdevice ;
		}

		/// <summary>
		/// Wires the cell's actions back into this control, so context menus, add, clear, property
		/// refresh, hover and jump requests from a cell run the handlers here.
		/// </summary>
		private void xInitLoopDevice( LoopDeviceCell loopdevice )
		{
			loopdevice.OnShowPopup = xShowPopupMenu;
			loopdevice.OnPerformAdd = xPerformAdd;
			loopdevice.OnPerformClear = xDeviceClear;
			loopdevice.OnUpdateProperties = xDeviceUpdateProperties;
			loopdevice.OnPreDrawCell = xPreDrawDevice;
			loopdevice.OnStartHover = xStartHover;
			loopdevice.OnEndHover = xEndHover;
			loopdevice.OnJump = xPerformJump;
		}

		/// <summary>
		/// Rebuilds every cell from LoopSettings. If a device address appears twice, the later
		/// entry wins in the lookup. A cell with no settings, or with no device created for its
		/// TypeID, becomes an empty cell, and it is flagged as a gap if it lies below the highest
		/// configured address.
		/// </summary>
		private void xRefreshLoop( bool maintainSelected )
		{
			// Saved before ClearCells so they can be handed back after LoadCells when
			// maintainSelected is set.
			Utils.UCImageGrid.Cell[] oldCells = ucImageGrid.Selected;
			Utils.UCImageGrid.Cell tar = ucImageGrid.Targeted;

			ucImageGrid.ClearCells( false );

			int maxAddress = 0;
			Dictionary<int, SISettings.Device> lookup = new Dictionary<int, SISettings.Device>();
			foreach( SISettings.Device device in LoopSettings.EnumerateDevices(true) )
			{
				lookup[device.Address] = device;
				maxAddress = Math.Max( maxAddress, device.Address );
			}


			List<Utils.UCImageGrid.Cell> cells = new List<Utils.UCImageGrid.Cell>();
			mCells = new List<LoopDeviceCell>();
			for( int a = 1; a <= mPanelUnit.Panel.MaxLoopDevices; ++a )
			{
				Device device = null;
				SISettings.Device settings = null;
				if( lookup.TryGetValue( a, out settings ) )
					device = xCreateDevice( settings.TypeID );

				LoopDeviceCell loopdevice;
				if( device == null || settings == null )
				{
					loopdevice = xCreateLoopDevice( a );
					loopdevice.IsGap = mHighlightGaps && a < maxAddress;
				}
				else
				{
					loopdevice = xCreateLoopDevice( a, device, settings );
				}

				if( xPreProcessCell != null )
					xPreProcessCell( loopdevice );

				cells.Add( loopdevice );
				mCells.Add( loopdevice );
			}

			ucImageGrid.CellGapX = ucImageGrid.CellGapY = 1;
			ucImageGrid.LoadCells( cells );

			if( maintainSelected )
			{
				ucImageGrid.Selected = oldCells;
				ucImageGrid.Targeted = tar;
			}

			this.xUpdateProperties( false );
		}

		/// <summary>
		/// Order matters: the properties view is refreshed first, then the target is redrawn, then
		/// button states are recomputed from the current selection.
		/// </summary>
		private void xUpdateSelection( bool force )
		{
			xUpdateProperties( force );
			ucImageGrid.DisplayTarget();
			xDoDisables();
		}

		private void xMakeOnlySelected( LoopDeviceCell ld, bool force )
		{
			ucImageGrid.Selected = new Lorletor.Utils.UCImageGrid.Cell[] { ld };
			xUpdateSelection( force );
		}

		private void xRefreshAddableDevices()
		{
			// Keeps device types that allow adding and, when UseOnlyOpenProtocol is set, only
			// those using the open protocol. The list is sorted by TypeID. Selecting index 0
			// afterwards fires SelectedIndexChanged, which updates the preview image.
			mAvailableDevices = Device.sCreateFromDeviceType( mPanelUnit.Panel.SupportedDevices ).Where( ( Device r ) => r.AllowAdd && ( Defines.AppConfig.UseOnlyOpenProtocol == false || r.IsOpenProtocol ) ).OrderBy( ( r ) => r.TypeID ).ToArray();
			cboDevice.Items.Clear();
			cboDevice.Items.AddRange( mAvailableDevices );
			if( cboDevice.Items.Count > 0 )
				cboDevice.SelectedIndex = 0;
		}



		/// <summary>
		/// Runs only while the add strip is open, with a selection, a chosen device type and a
		/// selected zone. If any target is occupied, one confirmation covers the whole batch, and
		/// Cancel aborts it. Every selected cell receives the same Device object from the combo and
		/// new settings named by its address. Afterwards ldFocus becomes the only selection.
		/// </summary>
		private void xPerformAdd( LoopDeviceCell ldFocus )
		{
			if( mNotAdding )
				return;

			LoopDeviceCell[] selected = this.xGetSelected();
			Lorletor.Devices.Common.Device device = this.xGetSelectedAddDevice();
			if( selected == null || selected.Length == 0 || device == null || !mSelectedZone.HasValue )
				return;

			if( selected.Any( r => !r.IsEmpty ) )
			{
				if( MessageBox.Show( this, Properties.Resources.ReplaceDeviceMsg, Properties.Resources.PleaseConfirm, MessageBoxButtons.OKCancel, MessageBoxIcon.Question ) == DialogResult.Cancel )
					return;
			}

			foreach( LoopDeviceCell ld in selected )
			{
				SISettings.Device settings = this.LoopSettings.AddDevice( ld.Address, mSelectedZone.Value, string.Format( Properties.Resources.AddressNumber, ld.Address ), device, device.TypeID );
				ld.Device = device;
				ld.Settings = settings;
				ld.SelectedZone = mSelectedZone.Value;
			}

			RefreshAllCells();
			this.xMakeOnlySelected( ldFocus, true );
			Unit?.NotifyZonesChanged();
		}

		/// <summary>
		/// Casts every grid cell to LoopDeviceCell, including empty ones. xGetValidSelected below
		/// keeps only occupied cells.
		/// </summary>
		private LoopDeviceCell[] xGetSelected()
		{
			List<LoopDeviceCell> cells = new List<LoopDeviceCell>();
			foreach( LoopDeviceCell ldc in ucImageGrid.Selected )
				cells.Add( ldc ) ;
			return cells.ToArray();
		}

		private LoopDeviceCell[] xGetValidSelected()
		{
			List<LoopDeviceCell> cells = new List<LoopDeviceCell>();
			foreach( LoopDeviceCell ldc in ucImageGrid.Selected )
			{
				if( !ldc.IsEmpty )
					cells.Add( ldc );
			}
			return cells.ToArray();
		}

		/// <summary>
		/// Returns grid indexes, which xUpdateProperties turns back into cells with GetCell. Only
		/// cells whose own Selected flag is set are included.
		/// </summary>
		private int[] xGetSelectedIndexes()
		{
			List<int> cells = new List<int>();
			foreach( LoopDeviceCell ldc in ucImageGrid.Selected )
			{
				if( ldc.Selected )
					cells.Add( ldc.Index );
			}
			return cells.ToArray();
		}

		/// <summary>
		/// The cell argument is ignored; the clear acts on the whole current selection.
		/// </summary>
		void xDeviceClear( LoopDeviceCell ld )
		{
			xPerformClear();
		}

		void xDeviceUpdateProperties( LoopDeviceCell ld )
		{
			this.xUpdateProperties( false );
			this.xDoDisables();
		}

		/// <summary>
		/// Only occupied cells are cleared. The cells are reset in place with InitEmpty and their
		/// addresses deleted from the site settings, so the grid is redrawn rather than rebuilt.
		/// </summary>
		private void xPerformClear()
		{
			LoopDeviceCell[] selected = this.xGetValidSelected();
			if( selected.Length < 1 )
				return;

			if( MessageBox.Show( this, Properties.Resources.ClearDevicesMsg, Properties.Resources.PleaseConfirm, MessageBoxButtons.OKCancel, MessageBoxIcon.Question ) == DialogResult.Cancel )
				return;

			List<int> removeList = new List<int>();
			foreach( LoopDeviceCell ld in selected )
			{
				removeList.Add( ld.Address );
				ld.InitEmpty();
			}

			this.SiteSettings.DeleteDevices( this.PanelSettings, this.LoopSettings, removeList );

			RefreshAllCells();
			xUpdateSelection( false );
			Unit?.NotifyZonesChanged();
		}

		/// <summary>
		/// The shift starts at the address of the first entry in Selected, with the selection
		/// length as the count and MaxLoopDevices as the upper bound. For example, selecting
		/// addresses 5 to 7 inserts 3 starting at 5. The grid is then rebuilt with the old
		/// selection kept.
		/// </summary>
		private void xPerformInsert()
		{
			Lorletor.Utils.UCImageGrid.Cell[] selected = ucImageGrid.Selected;
			if( selected.Length == 0 ) 
				return;
			if( MessageBox.Show( this, Properties.Resources.InsertDevicesMsg, Properties.Resources.PleaseConfirm, MessageBoxButtons.OKCancel, MessageBoxIcon.Question ) == DialogResult.Cancel )
				return;
			this.SiteSettings.InsertDevices( this.PanelSettings, this.LoopSettings, ((LoopDeviceCell)selected[0]).Address, mPanelUnit.Panel.MaxLoopDevices, selected.Length );
			this.xRefreshLoop( true );
		}

		/// <summary>
		/// Every selected address, including empty ones, is passed to RemoveAddresses. The grid is
		/// rebuilt afterwards because later addresses may have changed.
		/// </summary>
		private void xPerformRemove()
		{
			Lorletor.Utils.UCImageGrid.Cell[] selected = ucImageGrid.Selected;
			if( MessageBox.Show( this, Properties.Resources.RemoveDevicesMsg, Properties.Resources.PleaseConfirm, MessageBoxButtons.OKCancel, MessageBoxIcon.Question ) == DialogResult.Cancel )
				return;
			List<int> removeList = new List<int>();
			foreach( LoopDeviceCell ld in selected )
			{
				removeList.Add( ld.Address );
			}
			this.SiteSettings.RemoveAddresses( this.PanelSettings, this.LoopSettings, removeList );
			this.xRefreshLoop( true );
			Unit?.NotifyZonesChanged();
		}

		/// <summary>
		/// Each cell's ZoneNumber is set and the cells are redrawn before LoopSettings.MoveToZone
		/// records the same move for the collected addresses.
		/// </summary>
		private void xPerformMoveToThisZone()
		{
			LoopDeviceCell[] selected = this.xGetValidSelected();
			if( selected.Length == 0 || !this.mSelectedZone.HasValue )
				return;


			List<int> moves = new List<int>();
			List<Utils.UCImageGrid.Cell> refreshCells = new List<Lorletor.Utils.UCImageGrid.Cell>();

			foreach( LoopDeviceCell ld in selected )
			{
				moves.Add( ld.Address );
				if(ld.Settings!=null)
					ld.Settings.ZoneNumber = this.mSelectedZone.Value;
				refreshCells.Add( ld );
			}
			ucImageGrid.RefreshCells(refreshCells);
			this.LoopSettings.MoveToZone( moves, this.mSelectedZone.Value );
			this.xUpdateSelection( false );
			Unit?.NotifyZonesChanged();
		}


		private void xPerformJump( LoopDeviceCell ld )
		{
			if( !xIsDeviceJumpable( ld ) )
				return;

			Unit?.SelectUnit( FloorViewSettings, ld.Settings );
		}

		/// <summary>
		/// Caches one Device per TypeID. Whatever sCreate returns, including null, is stored, so
		/// later lookups for that type reuse it without calling sCreate again.
		/// </summary>
		private Device xCreateDevice( int typeID )
		{
			Device device;
			if( mDeviceCache.TryGetValue( typeID, out device ) )
				return device;

			device = Device.sCreate( mPanelUnit.Panel.DeviceType, typeID, Device.FAILACTION.UNKNOWN );
			mDeviceCache[typeID] = device;
			return device;
		}

		private Device xGetSelectedAddDevice()
		{
			return cboDevice.SelectedItem as Device;
		}

		/// <summary>
		/// Picks the blank message. An empty loop gets one of three messages: no zones at all, no
		/// zone selected, or simply no devices. A loop that has devices gets "none selected".
		/// </summary>
		Control xCreateNoDevicesSelectedProp()
		{
			if( this.LoopSettings.CountDevices() == 0 )
			{
				if( LoopSettings.CountZones() == 0 )
					return mProps_NoDevicesOrZones;
				else if( !mSelectedZone.HasValue )
					return mProps_NoDevicesSelectZone;
				else
					return mProps_NoDevices;
			}
			else
				return mProps_NoDevicesSelected;
		}

		/// <summary>
		/// With several cells selected, the multiple-selection message is shown unless none of them
		/// is occupied. With exactly one, the host callback builds the panel, and an Unknown device
		/// with no panel gets a message showing its TypeID. Otherwise prop stays null, and
		/// xShowProperties picks a blank message.
		/// </summary>
		private void xUpdateProperties( bool force )
		{
			var selected = xGetSelectedIndexes();
			Control prop = null;
			if( selected.Length > 1 )
			{
				if( this.xGetValidSelected().Length == 0 )
				{
					prop = xCreateNoDevicesSelectedProp();
				}
				else
				{
					prop = mProps_MultipleDevicesSelected;
				}
			}

			else if( selected.Length == 1 && xCreateDeviceProperties != null )
			{
				LoopDeviceCell ld = (LoopDeviceCell)ucImageGrid.GetCell( selected[0] );
				prop = xCreateDeviceProperties( ld );

				// create a blank prop with some info if we don't have a concrete prop to show
				if( prop == null && ld.Device is Lorletor.Devices.Common.Unknown )
				{
					prop = new UCDevicePropertiesBlank( string.Format( Properties.Resources.UnknownDeviceText, ld.Device.TypeID ) );
				}
			}

			this.xShowProperties( prop );
		}

		private void xShowProperties( Control prop )
		{
			// Returns early when the requested control is already displayed, so the same panel is
			// not torn down and re-added.
			foreach( Control c in pnlProperties.Controls )
			{
				if( c == prop )
					return; // already displaying it
			}

			mDisposer.DisposeNotContained( pnlProperties.Controls );
			pnlProperties.Controls.Clear();

			if( prop == null )
				prop = xCreateNoDevicesSelectedProp();

			prop.Dock = DockStyle.Fill;
			pnlProperties.Controls.Add( prop );

			// The row height is reapplied on every change, using the open height plus the bar when
			// open and PROPS_CLOSEDHEIGHT when collapsed.
			if( mPropertiesOpen )
				tlpMain.RowStyles[2].Height = mPanelPropsOpenHeight + pbPropsBar.Height;
			else
				tlpMain.RowStyles[2].Height = PROPS_CLOSEDHEIGHT;
		}

		private void xSetPropertiesOpened()
		{
			pnlProperties.Visible = true;
			pnlPropertiesEdit.Visible = true;

			tlpMain.RowStyles[2].Height = mPanelPropsOpenHeight + pbPropsBar.Height;
			pbPropsBar.Image = mPropertiesBarEntered ? Properties.Resources.props_opened_hoover : Properties.Resources.props_opened;
			mPropertiesOpen = true;
		}

		private void xSetPropertiesClosed()
		{
			pnlProperties.Visible = false;
			pnlPropertiesEdit.Visible = false;

			tlpMain.RowStyles[2].Height = PROPS_CLOSEDHEIGHT;
			pbPropsBar.Image = mPropertiesBarEntered ? Properties.Resources.props_closed_hoover : Properties.Resources.props_closed;
			mPropertiesOpen = false;
		}

		/// <summary>
		/// The menu copies the buttons' text and enabled state, so it follows whatever xDoDisables
		/// last computed. A separator is added only when the host supplies at least one extra item.
		/// </summary>
		private void xShowPopupMenu( LoopDeviceCell cell, System.Drawing.Point location )
		{
			xGetSelectedIndexes();
			ContextMenuStrip m = new ContextMenuStrip();
			ToolStripItem[] extraMenuItems = null;

			if( xCreateDeviceExtraMenuItems != null )
				extraMenuItems = xCreateDeviceExtraMenuItems( mParentForm, cell );

			m.Items.Add( new ToolStripMenuItem( btClear.Text, Properties.Resources.box16, new EventHandler( btClear_Click ) ) { Enabled = btClear.Enabled } );
			m.Items.Add( new ToolStripMenuItem( btRemove.Text, Properties.Resources.trash16, new EventHandler( btRemove_Click ) ) { Enabled = btRemove.Enabled } );
			m.Items.Add( new ToolStripMenuItem( btInsert.Text, Properties.Resources.insertobject16, new EventHandler( btInsert_Click ) ) { Enabled = btInsert.Enabled } );
			if( btJump.Visible )
				m.Items.Add( new ToolStripMenuItem( btJump.Text, FloorViewUnit.ICON16, new EventHandler( btJump_Click ) ) { Enabled = btJump.Enabled } );
			m.Items.Add( new ToolStripMenuItem( Properties.Resources.MoveToThisZone, Properties.Resources.movetozone16, new EventHandler( mnuMoveToThisZone_Click ) ) { Enabled = mMoveToThisZoneEnabled } );
			if( m.Items.Count > 0 && extraMenuItems!=null && extraMenuItems.Length>0 )
				m.Items.Add( new ToolStripSeparator() );

			if( extraMenuItems != null )
				m.Items.AddRange( extraMenuItems );

			m.Show( ucImageGrid, location );
		}

		/// <summary>
		/// Any pending timer and popup are cleared before the new cell is armed. The delay is
		/// DetailsPopupDelaySecs in milliseconds, kept at least 1 because a Timer interval must be
		/// positive. For example, 2 seconds gives 2000.
		/// </summary>
		private void xStartHover( LoopDeviceCell cell )
		{
			// cell can be indicated as null if the device is no longer hovered
			mHoverCell = null;
			tmrHover.Stop();
			xRemoveDetailsPopup();

			mHoverCell = cell;
			tmrHover.Interval = Math.Max( 1, Defines.DetailsPopupDelaySecs * 1000 );
			tmrHover.Start();
		}

		private void xEndHover( LoopDeviceCell cell )
		{
			mHoverCell = null;
			tmrHover.Stop();
			xRemoveDetailsPopup();
		}

		/// <summary>
		/// Clearing the field after Dispose lets MouseMove, the timer tick and Cleanup all treat
		/// the popup as gone.
		/// </summary>
		private void xRemoveDetailsPopup()
		{
			if( mDetailsPopup != null )
			{
				mDetailsPopup.Dispose();
				mDetailsPopup = null;
			}
		}

		/// <summary>
		/// The combo is filled first so that xDoDisables sees its items when enabling btAdd. The
		/// cells are built before the default device is looked up in mCells by ID; a matching
		/// device is selected, targeted and focused.
		/// </summary>
		private void UCLoop_Load( object sender, EventArgs e )
		{
			xRefreshAddableDevices();
			xRefreshLoop( false );
			xShowProperties( null );
			xDoDisables();

			if( mDefaultSelectDevice != null )
			{
				var loopdevice = mCells.FirstOrDefault( r => r.Settings != null && r.Settings.IsSameID( mDefaultSelectDevice ) );
				if( loopdevice != null )
				{
					xMakeOnlySelected( loopdevice, true );
					ucImageGrid.Targeted = loopdevice;
					ucImageGrid.Focus();
				}
			}
		}

		private void btAdd_Click( object sender, EventArgs e )
		{
			if( mNotAdding )
				xSetAddOpened();
			else
				xSetAddClosed();
		}

		private void btClear_Click( object sender, EventArgs e )
		{
			xPerformClear();
		}

		private void btRemove_Click( object sender, EventArgs e )
		{
			this.xPerformRemove();
		}

		private void btInsert_Click( object sender, EventArgs e )
		{
			this.xPerformInsert();
		}

		private void mnuMoveToThisZone_Click( object sender, EventArgs e )
		{
			xPerformMoveToThisZone();
		}

		/// <summary>
		/// Items are measured at 34 pixels, so the branch with Height above 32 draws the icon
		/// scaled to Height minus 2, overlays the TypeID, and shifts the name right by Height plus
		/// 10. textMargin uses integer division: for 34 it is 34*32/850 = 1. Negative bounds skip
		/// the text but keep the background.
		/// </summary>
		private void cboDevice_DrawItem( object sender, DrawItemEventArgs e )
		{
			if( e.Index < 0 )
				return;

			var device = cboDevice.Items[e.Index] as Device;
			e.DrawBackground();
			e.DrawFocusRectangle();

			if( e.Bounds.X < 0 )
				return;
			if( e.Bounds.Y < 0 )
				return;

			int textMargin = e.Bounds.Height * 32 / 850;

			int leftx = 0;
			if( e.Bounds.Height > 32 )
			{
				e.Graphics.DrawImage( device.DeviceImage32, e.Bounds.Left + 1, e.Bounds.Top + 1, e.Bounds.Height - 2, e.Bounds.Height - 2 );
				e.Graphics.DrawString( string.Format( "{0}", device.TypeID ), cboDevice.Font, mBlackSB, e.Bounds.Location + new Size( textMargin, textMargin ) );
				leftx = e.Bounds.Height + 10;
			}
			e.Graphics.DrawString( device.DeviceTypeName, cboDevice.Font, mBlackSB, e.Bounds.Location + new Size( textMargin + leftx, textMargin ) );
		}

		private void cboDevice_MeasureItem( object sender, MeasureItemEventArgs e )
		{
			e.ItemHeight = 34;
		}

		/// <summary>
		/// Shows the 64-pixel image of the chosen type next to the combo.
		/// </summary>
		private void cboDevice_SelectedIndexChanged( object sender, EventArgs e )
		{
			if( cboDevice.SelectedItem == null )
				return;

			pbSelectedDevice.Image = ( (Device)cboDevice.SelectedItem ).DeviceImage64;
		}

		/// <summary>
		/// Toggles the strip. The bar image keeps its hover variant while the mouse is over it,
		/// using mPropertiesBarEntered.
		/// </summary>
		private void pbPropsBar_Click( object sender, EventArgs e )
		{
			if( mPropertiesOpen )
				this.xSetPropertiesClosed();
			else
				this.xSetPropertiesOpened();
		}

		private void pbPropsBar_MouseEnter( object sender, EventArgs e )
		{
			mPropertiesBarEntered = true;
			pbPropsBar.Image = mPropertiesOpen ? Properties.Resources.props_opened_hoover : Properties.Resources.props_closed_hoover;
		}

		private void pbPropsBar_MouseLeave( object sender, EventArgs e )
		{
			mPropertiesBarEntered = false;
			pbPropsBar.Image = mPropertiesOpen ? Properties.Resources.props_opened : Properties.Resources.props_closed;
		}

		/// <summary>
		/// Works as a one-shot timer. A popup appears only for a non-empty hovered cell when a
		/// popup callback exists, and the callback may decline by returning null.
		/// </summary>
		private void tmrHover_Tick( object sender, EventArgs e )
		{
			tmrHover.Stop();
			xRemoveDetailsPopup();

			if( mHoverCell == null || mHoverCell.IsEmpty || xCreateDetailsPopup == null )
				return;

			mDetailsPopup = xCreateDetailsPopup( mHoverCell );
			if( mDetailsPopup == null )
				return;

			xSetPopupLocation( mDetailsPopup );
			mDetailsPopup.Show();
		}

		/// <summary>
		/// Also wired to the grid's mouse-move event, so an open popup follows the pointer over the
		/// cells as well as over the control.
		/// </summary>
		private void UCLoop_MouseMove( object sender, MouseEventArgs e )
		{
			if( mDetailsPopup != null )
				this.xSetPopupLocation( mDetailsPopup );
		}

		private void xSetPopupLocation( Form popup )
		{
			Utils.MouseEx.sSetLocation( popup, 6, 6 );
		}

		/// <summary>
		/// Only asks Unit to change the size setting and flips the label; the cell size is not
		/// changed in this method. With no Unit, only the label changes.
		/// </summary>
		private void btSwitchView_Click( object sender, EventArgs e )
		{
			if( Defines.DeviceCellSize > 0 )
			{
				this.Unit?.DeviceSizeViewChange( 0 );
				btSwitchView.Text = Properties.Resources.Larger;
			}
			else
			{
				this.Unit?.DeviceSizeViewChange( 1 );
				btSwitchView.Text = Properties.Resources.Smaller;
			}
		}

		private void btJump_Click( object sender, EventArgs e )
		{
			if( FloorViewSettings == null )
				return;

			// Uses the first LoopDeviceCell in the selection. xPerformJump checks again that it
			// has a floor view entry.
			LoopDeviceCell sel = System.Linq.Enumerable.FirstOrDefault( ucImageGrid.Selected.OfType<LoopDeviceCell>() );
			if( sel == null )
				return;
			xPerformJump( sel );
			return;
		}


	}
}
