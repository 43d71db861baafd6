/*
 * Draws, and handles input for, one address cell in a loop grid. A cell holds a loop address and,
 * when occupied, a device with its settings. It turns mouse and key events into calls on handler
 * delegates that the owner assigns. xCreateImage builds a bitmap of the parent's cell size and
 * paints layers in a fixed order: background, device image, info icons, extra render stages, text,
 * zone shading and zone band, address box, then the selection, target and hover overlays. Layout
 * depends on the parent's CellWidth, and zone shading applies when a selected zone differs from
 * the device's zone.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Lorletor.Utils.Gfx;


using Lorletor.Devices.Common;
using Lorletor.Utils;
using Lorletor.SI.Config;
using Lorletor.Panels.Common;
using Lorletor.Devices.Fire;
using SysDrawing = System.Drawing;
namespace Lorletor.SI.Common {
	public class LoopDeviceCell : Utils.UCImageGrid.Cell {
		/// <summary>
		/// The values are pixel edge lengths, compared against Parent.CellWidth to choose a layout.
		/// </summary>
		public enum SIZES { Small = 50, Medium = 75, Large = 100 }

		public delegate void GeneralHandler(LoopDeviceCell cell);
		public delegate void PointHandler(LoopDeviceCell cell, Point location);
        public delegate void RenderStage(LoopDeviceCell cell, Graphics g);
		public delegate void GetImages(LoopDeviceCell cell, List<Image> imgs);


		public static readonly Color COLOR_ASSOCIATED = Color.PaleGreen;
		

		// Addressholder...
		private static int ADDRESSBOX_WIDTH = 29;
		private static int ADDRESSBOX_HEIGHT = 18;

		// Zone-markers... for 50x50 cell size.
		private static int OTHERZONEBAND_SMALL_HEIGHT = 14;
		/// <summary>
		/// On small cells the band spans the full 50 pixel width, from y 33 to 47.
		/// </summary>
		private static int OTHERZONEBAND_SMALL_WIDTH = (int)SIZES.Small;
		private static int OTHERZONEBAND_SMALL_X = 0;
		private static int OTHERZONEBAND_SMALL_Y = 33;

		// Zone-marker for Medium size.
		private static int OTHERZONEBAND_MEDIUM_HEIGHT = 14;
		/// <summary>
		/// On medium cells the band starts right of the address box at x 29 and is 75 - 29 = 46
		/// pixels wide.
		/// </summary>
		private static int OTHERZONEBAND_MEDIUM_WIDTH = ((int)(SIZES.Medium) - ADDRESSBOX_WIDTH);
		private static int OTHERZONEBAND_MEDIUM_X = ADDRESSBOX_WIDTH;
		private static int OTHERZONEBAND_MEDIUM_Y = 2;

		// Selecting- Color
		private static Color COLOR_SELECTING_BG = Color.FromArgb(80, ColorTranslator.FromHtml("#3585c3"));
		private static Color COLOR_SELECTING_BORDER = Color.FromArgb(80, Color.Blue);

		// Targeted color 
		private static Color COLOR_TARGETED_BG = Color.FromArgb(30, Color.Black);
		private static Color COLOR_TARGETED_BORDER = Color.FromArgb(160, Color.Black);

		// Hoover color...
		private static Color COLOR_HOOVER_BG = Color.FromArgb(120, Color.Gold);
		private static Color COLOR_HOOVER_BORDER = Color.FromArgb(120, Color.Gold);

		// Boxes
		private static Color COLOR_ADDRESSBOX_BG = Color.White;
		private static Color COLOR_OTHERZONEBAND_BG = Color.FromArgb(140, Color.White);
		private static Color COLOR_ADDRESSBOX_BORDER = Color.Black;

        // Missing RF serial...
        private static Color COLOR_MISSINGRFSERIAL = Color.Gold;

		// Gap
		private static Color COLOR_HIGHLIGHTGAP = Color.Red;
		

		// Other shaded units.
		private const float ZONE_SEEOTHER_BRIGTHNESS = 0.2f;
		private const float ZONE_SEEOTHER_OPACITY = 0.3f;

		// Text thingy...
		private static Color COLOR_TEXT_BG = Color.FromArgb(140, 225, 225, 225);
		private static Color COLOR_TEXT_BORDER = Color.FromArgb(140, 130, 130, 130);

		// Drawing tools...
		private static Brush BRUSH_SOLIDBLACK = new SolidBrush(Color.Black);
		private static Brush BRUSH_TEXT_BORDER = new SolidBrush(COLOR_TEXT_BORDER);
		private static Pen PEN_SOLIDBLACK = new Pen(BRUSH_SOLIDBLACK);
		private static Pen PEN_TEXT_BORDER = new Pen(BRUSH_TEXT_BORDER);

		// Images...
		private static readonly Image IMAGE_EMPTY = Properties.Resources.empty50;
		private static readonly Image IMAGE_ZONEOVERLAY_SMALL = Properties.Resources.zoneoverlay50;
		private static readonly Image IMAGE_ZONEOVERLAY_MED_HOLE = Properties.Resources.zoneflat75;
		private static readonly Image IMAGE_ZONEOVERLAY_MED_SOLID = Properties.Resources.zonesolidflat75;
		private static readonly Image IMAGE_ZONEOVERLAY_LARGE_HOLE = Properties.Resources.zoneflat100;
		private static readonly Image IMAGE_ZONEOVERLAY_LARGE_SOLID = Properties.Resources.zonesolidflat100;
		private static readonly Image IMAGE_WHITE = Properties.Resources.white50;

		// Text position jazz..
		private static int TEXT_OFFSET_OFF_BASE = 24;
		private static int TEXT_LINES = 2;

		public readonly UCLoop Parent;
		public readonly int Address;

		public Device Device;
		public SISettings.Device Settings;
		/// <summary>
		/// Passed with the device's zone number to sCalculateZone to get the number shown in the
		/// zone band.
		/// </summary>
		public int ZoneBaseAddress;
		/// <summary>
		/// Null means no zone is focused: then no cell is shaded and every occupied cell shows its
		/// zone band.
		/// </summary>
		public int? SelectedZone;

		public Color BackColor = Color.White;

		public Dictionary<int, Color> SourceHighlights;

		public string ZoneName = Properties.Resources.Zone;

		[Flags]
		public enum DISABLEFEATURES { NONE = 0, DISABLEMOVEITEM = 1 }

		public DISABLEFEATURES DisableFeatures;

		public bool IsEmpty { get { return (Device == null); } }
		/// <summary>
		/// True only when a zone is selected, settings exist and the device's zone differs; this is
		/// the same test that turns on full-cell shading in xCreateImage.
		/// </summary>
		public bool IsMovableToSelectedZone {
			get {
				return (
					(SelectedZone != null) &&
					(Settings != null) &&
					(!(((int)SelectedZone) == Settings.ZoneNumber))
				);
			}
		}

		/// <summary>
		/// Makes the background red, unless the missing-RF-serial gold takes precedence.
		/// </summary>
		public bool IsGap;

		/// <summary>
		/// Each handler is checked for null before it is invoked, so the owner may leave any of
		/// them unset.
		/// </summary>
		public PointHandler OnShowPopup;
		public GeneralHandler OnPerformAdd;
		public GeneralHandler OnPerformClear;
		public GeneralHandler OnUpdateProperties;
		public GeneralHandler OnPreDrawCell;
		public GeneralHandler OnStartHover;
		public GeneralHandler OnEndHover;
		public GeneralHandler OnJump;

        public IEnumerable<RenderStage> AdditionalRenders;

		public GetImages GetInfoIcons;

		/// <summary>
		/// Set by SetFont, which also rebuilds mFontText from it; mFont draws the address and zone
		/// numbers, and mFontText draws the device text.
		/// </summary>
		public SysDrawing.Font mFont;	// Modified on font change.
		public SysDrawing.Font mFontText;

        private readonly bool mIsRFPanel;

		/// <summary>
		/// Builds an empty cell. InitEmpty leaves Settings, Device and SelectedZone null, and
		/// ZoneBaseAddress stays 0.
		/// </summary>
		public LoopDeviceCell(UCLoop parent, SysDrawing.Font font, int address, IEnumerable<RenderStage> additionalRenders, GetImages getInfoIcons) {
			Parent = parent;
			Address = address;
			SetFont(font);
            // Checked once; true turns on the gold background for devices whose RFSerial is 0.
            mIsRFPanel = parent.Panel is Panels.FireAll.RF_Panel;
			AdditionalRenders = additionalRenders;
			GetInfoIcons = getInfoIcons;
			// Allocate a null device...

			InitEmpty();
		}

		/// <summary>
		/// Builds an occupied cell; unlike InitDevice, this path also sets ZoneBaseAddress.
		/// </summary>
		public LoopDeviceCell(UCLoop parent, SysDrawing.Font font, int address, Device device, SISettings.Device settings, int zoneBaseAddress, int? selectedZone, IEnumerable<RenderStage> additionalRenders, GetImages getInfoIcons) {
			Parent = parent;
			Address = address;
			SetFont(font);

            mIsRFPanel = parent.Panel is Panels.FireAll.RF_Panel;

			Settings = settings;
			Device = device;
			ZoneBaseAddress = zoneBaseAddress;
			SelectedZone = selectedZone;
			AdditionalRenders = additionalRenders;
			GetInfoIcons = getInfoIcons;
		}

		public void InitEmpty() {
			Settings = null;
			Device = null;
			SelectedZone = null;
		}

		/// <summary>
		/// Replaces the settings, the device and the selected zone; ZoneBaseAddress keeps its
		/// previous value.
		/// </summary>
		public void InitDevice(SISettings.Device settings, Device device, int zone, int? selectedZone) {
			Settings = settings;
			Device = device;
			SelectedZone = selectedZone;
		}

		/// <summary>
		/// Hover, selection and targeting events report themselves as handled even when no handler
		/// is assigned.
		/// </summary>
		public override bool OnMouseEnter() {
			if (OnStartHover != null) OnStartHover(this);
			return true;
		}

		public override bool OnMouseLeave() {
			if (OnEndHover != null) OnEndHover(this);
			return true;
		}

		public override bool OnSelected() {
			if (OnUpdateProperties != null) OnUpdateProperties(this);
			return true;
		}

		public override bool OnUnselected() {
			if (OnUpdateProperties != null) OnUpdateProperties(this);
			return true;
		}

		public override bool OnTargeted() {
			return true;
		}

		public override bool OnUntargeted() {
			return true;
		}

		/// <summary>
		/// Reports the double-click as not handled, even after OnJump runs.
		/// </summary>
		public override bool OnDoubleClick(Control parent, Point location, MouseButtons button) {
			if (OnJump != null) OnJump(this);
			return false;
		}

		/// <summary>
		/// Left click requests an add, and right click asks for a popup at the click location; any
		/// other button is reported as not handled.
		/// </summary>
		public override bool OnMouseKey(Control parent, Point location, MouseButtons button) {
			if (button == MouseButtons.Left) {
				if (OnPerformAdd != null) OnPerformAdd(this);
				return true;
			}
			if (button == MouseButtons.Right) {
				if (OnShowPopup != null) OnShowPopup(this, location);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Delete clears the cell; Return and Space take the same add path as a left click.
		/// </summary>
		public override bool OnKey(Control parent, KeyEventArgs e) {
			if (e.KeyCode == Keys.Delete) {
				if (OnPerformClear != null) OnPerformClear(this);
				return true;
			}
			if ((e.KeyCode == Keys.Return) || (e.KeyCode == Keys.Space)) {
				if (OnPerformAdd != null) OnPerformAdd(this);
				return true;
			}
			return false;
		}

		/// <summary>
		/// The text font keeps the family, style and unit but is 80% of the size, so a 10 pt font
		/// gives 8 pt; a new Font object is created on every call.
		/// </summary>
		public void SetFont(SysDrawing.Font font) {
			mFont = font;
			mFontText = new SysDrawing.Font(font.FontFamily, mFont.Size * 0.8f, font.Style, font.Unit);
		}



		private void xDrawSelected(SysDrawing.Graphics g) {
			// ########## Selecting
			Drawing.sDrawFilledBox(g, COLOR_SELECTING_BG, new System.Drawing.Pen(COLOR_SELECTING_BORDER), 0, 0, Parent.CellWidth - 1, Parent.CellHeight - 1);
		}

		private void xDrawTargeted(SysDrawing.Graphics g) {
			// Inset 2 pixels and 5 pixels smaller, so the target frame sits inside the full-cell
			// selection and hover boxes.
			Drawing.sDrawFilledBox(g, COLOR_TARGETED_BG, new System.Drawing.Pen(COLOR_TARGETED_BORDER), 2, 2, Parent.CellWidth - 5, Parent.CellHeight - 5);
		}

		private void xDrawHoovered(SysDrawing.Graphics g) {
			Drawing.sDrawFilledBox(g, COLOR_HOOVER_BG, new System.Drawing.Pen(COLOR_HOOVER_BORDER), 0, 0, Parent.CellWidth - 1, Parent.CellHeight - 1);
		}

		private void xDrawBoxOverlay(SysDrawing.Graphics g, Color color) {
			Drawing.sDrawFilledBox(g, color, new Pen(color), 0, 0, Parent.CellWidth - 1, Parent.CellHeight - 1);
		}

		/// <summary>
		/// Width 50 uses the small overlay, 75 the medium one, and any other width the large one.
		/// With zone-view blocking, the solid images replace the ones with a hole, and the 0.3
		/// opacity and 0.2 brightness become 1.0 and 0.4.
		/// </summary>
		private void xDrawZoneShading(SysDrawing.Graphics g) {
			float transparency = ZONE_SEEOTHER_OPACITY;
			float brightness = ZONE_SEEOTHER_BRIGTHNESS;

			if (Defines.UseZoneViewBlocking) {
				transparency = 1.0f;
				brightness = 0.4f;
			}

			switch (Parent.CellWidth) {
				case 50: xDrawZoneShading(g, 0, 0, Parent.CellWidth, Parent.CellHeight, transparency, brightness, IMAGE_ZONEOVERLAY_SMALL); break;
				case 75: xDrawZoneShading(g, 0, 0, Parent.CellWidth, Parent.CellHeight, transparency, brightness, Defines.UseZoneViewBlocking ? IMAGE_ZONEOVERLAY_MED_SOLID : IMAGE_ZONEOVERLAY_MED_HOLE); break;
				default: xDrawZoneShading(g, 0, 0, Parent.CellWidth, Parent.CellHeight, transparency, brightness, Defines.UseZoneViewBlocking ? IMAGE_ZONEOVERLAY_LARGE_SOLID : IMAGE_ZONEOVERLAY_LARGE_HOLE); break;
			}
		}

		/// <summary>
		/// Draws the overlay at the given opacity, then draws the white image over the same
		/// rectangle, passing brightness as its last argument.
		/// </summary>
		private void xDrawZoneShading(SysDrawing.Graphics g, float x, float y, float width, float height, float transparency, float brightness, Image zoneOverlay) {
			Drawing.sDrawImagePart(g, zoneOverlay, 0, 0, x, y, width, height, transparency);
			Drawing.sDrawImage(g, IMAGE_WHITE, x, y, width, height, brightness);
		}

		/// <summary>
		/// Width 75 puts the band beside the address box at the top; 100 and every other width,
		/// including 50, use the small band at x 0, 50 pixels wide.
		/// </summary>
		private void xDrawZoneInfo(SysDrawing.Graphics g, int zoneNo, SysDrawing.Font font, bool drawZoneShading) {

			int lbx, lby, lbw, lbh;

			// Set proper sizes...
			switch (Parent.CellWidth) {
				case 75:
					lbx = OTHERZONEBAND_MEDIUM_X;
					lby = OTHERZONEBAND_MEDIUM_Y;
					lbh = OTHERZONEBAND_MEDIUM_HEIGHT;
					lbw = OTHERZONEBAND_MEDIUM_WIDTH;
					break;

				case 100:
				default:
					lbx = OTHERZONEBAND_SMALL_X;
					lby = OTHERZONEBAND_SMALL_Y;
					lbh = OTHERZONEBAND_SMALL_HEIGHT;
					lbw = OTHERZONEBAND_SMALL_WIDTH;
					break;
			}

			if (drawZoneShading) {
				// Used only when the whole cell is not shaded. It always uses the small overlay,
				// extended one pixel above and below the band.
				xDrawZoneShading(g, lbx, lby - 1, lbw, lbh + 2, 0.5f, ZONE_SEEOTHER_OPACITY, IMAGE_ZONEOVERLAY_SMALL);
			}

			Color bgColor = COLOR_OTHERZONEBAND_BG;

			// Zone-black banner ...
			Drawing.sDrawFilledBox(g, bgColor, lbx, lby, lbw, lbh);
			// Centers the zone number in the band, with the +1 moving it one pixel lower.
			Drawing.sDrawText(g, zoneNo.ToString(), font, BRUSH_SOLIDBLACK, lbx + (lbw / 2), lby + (lbh / 2) + 1, 0, true);
		}

		private void xDrawTextInfo(SysDrawing.Graphics g, string text, SysDrawing.Font font) {
			// Only 75 and 100 pixel cells get text. The box starts at x -1 and is 2 pixels wider
			// and taller, so its left, right and bottom borders fall outside the bitmap.
			if (((Parent.CellWidth == (int)SIZES.Medium) || (Parent.CellWidth == (int)SIZES.Large))) {
				Drawing.sDrawFilledBox(g, COLOR_TEXT_BG, PEN_TEXT_BORDER, -1, Parent.CellHeight - TEXT_OFFSET_OFF_BASE, Parent.CellWidth + 2, TEXT_OFFSET_OFF_BASE + 2);

				Drawing.sDrawText(g, text, font, BRUSH_SOLIDBLACK, Parent.CellWidth / 2f, Parent.CellHeight - (TEXT_OFFSET_OFF_BASE / 2),
					0, true, Parent.CellWidth, TEXT_LINES);
			}
		}

		private void xDrawIconsIfReq(SysDrawing.Graphics g) {
			if (GetInfoIcons == null) {
				return;
			}

			// Get us some icons.
			var imgs = new List<Image>();
			GetInfoIcons(this, imgs);

			// On 75 pixel cells, icons are right-aligned and stack upward from above the text
			// strip; for example, 16 pixel icons land at y 75-24-16-1 = 34, then at 18. Other
			// widths stack them downward from y 1.
			int y = 1;

			foreach (var img in imgs) {
				switch (Parent.CellWidth) {
					case 75:
						Drawing.sDrawImage(g, img, Parent.CellWidth - img.Width - 1, Parent.CellHeight - TEXT_OFFSET_OFF_BASE - img.Height - y);
						break;

					case 100:
					default:
						Drawing.sDrawImage(g, img, Parent.CellWidth - img.Width - 1, y);
						break;
				}
				y += img.Height;
			}
		}

		protected override Image xCreateImage() {
			// Runs first so the owner can update the cell's fields before anything is painted.
			if (OnPreDrawCell != null) {
				OnPreDrawCell(this);
			}

			Image i = new Bitmap(Parent.CellWidth, Parent.CellHeight);

			using (SysDrawing.Graphics g = SysDrawing.Graphics.FromImage(i)) {
                // Background priority: a device on an RF panel with RFSerial 0 gets gold,
                // otherwise a gap gets red, otherwise BackColor is used.
                if(mIsRFPanel && Device != null && Settings != null && (Settings.RFSerial == 0)) {
                    g.Clear(COLOR_MISSINGRFSERIAL);
				} else if (IsGap) {
					g.Clear(COLOR_HIGHLIGHTGAP);
				}
				else {
					g.Clear(BackColor);
				}

				// Cells wider than 50 draw the device image at natural size from 5,5; small cells
				// scale it into 40 by 40 at 8,8.
				bool DrawBig = (Parent.CellWidth > 50);

				// Draw Device...
				if (Device != null)  {
					if(DrawBig) {
						Drawing.sDrawImage(g, Device.DeviceImage64, 5f, 5f, 1f);
					}
					else {
						Drawing.sDrawImage(g, Device.DeviceImage64, 8f, 8f, 40f, 40f, 1f);
					}
				}

				// Draw Icons...
				xDrawIconsIfReq(g);

                if(AdditionalRenders != null) {
                    foreach(var rs in AdditionalRenders) {
                        rs(this, g);
                    }
                }

				// Draw text
				if ((Parent.CellWidth > 50) && (Settings != null) && (!string.IsNullOrEmpty(Settings.Text))) {
					xDrawTextInfo(g, Settings.Text, mFontText);
				}

				// Zone overlay...
				bool drawZoneShading = ((SelectedZone != null) && (Settings != null) && (!(((int)SelectedZone) == Settings.ZoneNumber)));
				if (drawZoneShading) {
					xDrawZoneShading(g);
				}

				// Zone overlay...
				if (Settings != null) {
					// The band appears when no zone is selected or the device is outside it. Band
					// shading is requested only when the whole cell was not shaded, which here
					// means no zone is selected.
					if ((SelectedZone == null) || (((int)SelectedZone) != Settings.ZoneNumber)) {
						xDrawZoneInfo(g, SISettings.FirePanel.sCalculateZone(Settings.ZoneNumber, ZoneBaseAddress), mFont, !(drawZoneShading));
					}
				}

				// #### Address...
				var addrColor = COLOR_ADDRESSBOX_BG;
				// The cell's own address is tried first, then the device's SourceAddress when
				// settings exist; a match recolors the address box. Parent.SourceHighlights must
				// not be null.
				if (Parent.SourceHighlights.TryGetValue(Address, out var highlightColor) ||
					((Settings != null) && Parent.SourceHighlights.TryGetValue(Settings.SourceAddress, out highlightColor))) {
					addrColor = highlightColor;
				}
				Drawing.sDrawFilledBox(g, addrColor, PEN_SOLIDBLACK, 0, 0, ADDRESSBOX_WIDTH, ADDRESSBOX_HEIGHT);
				// x is (29 - 2) / 2 = 13.5 and y is 9, centering the number in the 29 by 18 box.
				Drawing.sDrawText(g, Address.ToString(), mFont, BRUSH_SOLIDBLACK, ((float)ADDRESSBOX_WIDTH - 2) / 2f, 9f, 0, true);

                // Draw state-spesific overlays...
                if(Selected) xDrawSelected(g);
                if(Targeted) xDrawTargeted(g);
                if(MouseHovering) xDrawHoovered(g);
			}

			// The Graphics object is disposed by the using block; the caller owns the returned
			// bitmap.
			return (i);
		}
	}
}
