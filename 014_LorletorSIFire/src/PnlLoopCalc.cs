/*
 * Runs a loop and battery calculator for one fire panel. It reads the panel's settings into combo
 * boxes and two device grids, builds LoopCalculator Panel and Loop models from them, writes the
 * user's edits back into the settings objects, and recalculates. BecomeActive must run before
 * anything else: it refills the caches, the combos and the stacked PnlLoopStats and PnlPanelStats
 * controls, then walks every loop through SelectLoop so each loop model is built and calculated
 * once. mLoopCalc holds the loop on view. mSaveChanges tells the event handlers to do nothing
 * while code sets controls. Normal mode uses the real addressed devices and their own cable
 * lengths; estimate mode expands counted device types and spreads a total cable length over them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using static Lorletor.SI.Config.SanityTests;
using static Lorletor.SI.Config.SISettings;
using FireDevice = Lorletor.SI.Config.SISettings.FireDevice;
using Lorletor.SI.Fire.Properties;
using FireSettings = Lorletor.SI.Config.SISettings.FirePanel;
using DevCommon = Lorletor.Devices.Common;
using Lorletor.SI.LoopCalculator;
using Panel = Lorletor.SI.LoopCalculator.Panel;
using Loop = Lorletor.SI.LoopCalculator.Loop;
using Lorletor.Devices.Fire;
using Lorletor.Devices.Common;
using Lorletor.Utils;
using Lorletor.Utils.XML;

namespace Lorletor.SI.Fire
{
    public partial class PnlLoopCalc : UserControl
    {
        #region VARS
        /// <summary>
        /// Upper bound for the count typed into an estimate row. dgvEstDevices_CellEndEdit clamps
        /// the count to 0..2000 with Maths.sCap, so an entry of 2500 is stored as 2000.
        /// </summary>
        public const int MAX_EST_DEVICES = 2000;
        /// <summary>
        /// Combo item that pairs a battery capacity percent with a flag used by
        /// xVerifyBS5839Conforming. The BatteryState setter matches items by Percent rather than by
        /// reference, so a freshly built instance still selects the matching list entry.
        /// </summary>
        protected class BatteryCap
        {
            public readonly int Percent;
            public readonly bool Conforms;
            public BatteryCap(int percent, bool conforms) { Percent = percent; Conforms = conforms; }
            public override string ToString() { return string.Format(Lorletor.SI.Fire.Properties.Resources.BatteryCap, this.Percent); }
        }
        /// <summary>
        /// Standby time option in hours. xReadFromDBInitial creates all four options (24, 30, 48
        /// and 72) with Conforms true, so this combo never blocks the conformance caption.
        /// </summary>
        protected class BatteryStandbyTime
        {
            public readonly int Hours;
            public readonly bool Conforms;
            public BatteryStandbyTime(int hours, bool conforms) { Hours = hours; Conforms = conforms; }
            public override string ToString() { return string.Format(Lorletor.SI.Fire.Properties.Resources.BatteryStandbyTime, this.Hours); }
        }
        /// <summary>
        /// Alarm time option in minutes. In the non-UL list, Conforms is true from 30 minutes up.
        /// The single UL option (5 minutes) is false.
        /// </summary>
        protected class BatteryAlarmTime
        {
            public readonly int Mins;
            public readonly bool Conforms;
            public BatteryAlarmTime(int mins, bool conforms) { Mins = mins; Conforms = conforms; }
            public override string ToString() { return string.Format(Lorletor.SI.Fire.Properties.Resources.BatteryAlarmTime, this.Mins); }
        }
        /// <summary>
        /// Count of LEDs lit in alarm, offered as 0 to 10. It is stored per loop and has no
        /// conformance flag, so it plays no part in xVerifyBS5839Conforming.
        /// </summary>
        protected class LEDsIlluminated
        {
            public readonly int Count;
            public LEDsIlluminated(int count) { Count = count; }
            public override string ToString() { return string.Format(Lorletor.SI.Fire.Properties.Resources.LEDsIlluminated, this.Count); }
        }
        /// <summary>
        /// Held in the Tag of each dgvEstDevices row. It pairs the device instance that supplies
        /// the row's image and product list with the settings record whose ProductCode, Config and
        /// Amount the row edits, and dgvEstDevices_CellEndEdit writes through to that record.
        /// </summary>
        protected class EstDevice
        {
            public Lorletor.Devices.Common.Device Device;
            public Lorletor.SI.Config.SISettings.FireLCEstDevice Settings;
            public EstDevice(Lorletor.Devices.Common.Device device, Lorletor.SI.Config.SISettings.FireLCEstDevice settings) { Device = device; Settings = settings; }
        }
        private Font BoldFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point);
        private Font NormalFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point);
        //settings
        private FireSite mSiteSettings;
        /// <summary>
        /// Panel settings that the handlers write into directly. The dialogs work on a Clone and
        /// CopyFrom it back only when they return OK, so a cancelled dialog leaves these settings
        /// untouched.
        /// </summary>
        private FireSettings mSettings;
        //logic
        private Lorletor.SI.LoopCalculator.Panel mPanelCalc = new Panel();
        /// <summary>
        /// Null until the first SelectLoop. Many handlers read mLoopCalc.Number without a null
        /// check, so they depend on BecomeActive having selected at least one loop.
        /// </summary>
        private Lorletor.SI.LoopCalculator.Loop mLoopCalc = null; // the currently viewed loop
        /// <summary>
        /// Results control for each loop, keyed by loop number. SelectLoop sets IsActive true only
        /// on the entry for the loop on view and clears it on the loop it leaves.
        /// </summary>
        private Dictionary<int, PnlLoopStats> mLoopStats = new Dictionary<int, PnlLoopStats>();
        /// <summary>
        /// Stays null when xReadFromDBInitial returns early for a panel without loops.
        /// GetPanelStatus treats null as passing.
        /// </summary>
        private PnlPanelStats mPanelStats;
        //support
        private Dictionary<int, List<OrderProduct>> mProductCache = new Dictionary<int, List<OrderProduct>>();
        /// <summary>
        /// When false, SelectLoop still rebuilds and calculates the loop model but adds no grid
        /// rows and does not scroll. BecomeActive and the reload handlers clear it for every loop
        /// except the one selected last.
        /// </summary>
        private bool mFillGrid = true; //it's more efficient to not update the grids for off screen screens, during a loop switch.
        /// <summary>
        /// This list and the three below are filled by the dialogs' static sGetProducts in
        /// xReadFromDBInitial. The xGet...Product helpers search them by product ID, ignoring case.
        /// </summary>
        private List<OrderProduct> mZMUProductCache = new List<OrderProduct>();
        private List<OrderProduct> mConvSounderProductCache = new List<OrderProduct>();
        private List<OrderProduct> mAuxBoardProductCache = new List<OrderProduct>();
        private List<OrderProduct> mAccessoryProductCache = new List<OrderProduct>();
        /// <summary>
        /// Not cleared with the other caches at the start of xReadFromDBInitial, but
        /// sGetPanelProducts clears the list itself before refilling it.
        /// </summary>
        private List<OrderProduct> mPanelProdsCache = new List<OrderProduct>();
        /// <summary>
        /// One device instance per supported type ID, rebuilt on each activation.
        /// btAddEstDevice_Click offers these to the user as the types that can be added.
        /// </summary>
        private Dictionary<int, DevCommon.Device> mPanelDeviceCache = new Dictionary<int, DevCommon.Device>();
        //etc
        private Lorletor.Panels.Common.Panel mPanel;
        /// <summary>
        /// Also makes xReadFromDBInitial force normal mode regardless of the calculation mode saved
        /// in the settings.
        /// </summary>
        private bool mForSanityCheck; //if true then don't maintain 'last shown' state or treat the form as active
        /// <summary>
        /// Re-entry guard. Each handler returns at once while this is false. Code clears it before
        /// setting controls whose change events would otherwise save half-loaded values and
        /// recalculate, for example the numeric length boxes in SelectLoop.
        /// </summary>
        private bool mSaveChanges = false;
        /// <summary>
        /// The group box caption captured before Translations.Format runs. xVerifyBS5839Conforming
        /// rebuilds the caption from this value each time, so the suffix never piles up.
        /// </summary>
        private string mOrigName;
        #endregion
        #region PROPS
        private Cable CableType
        {
            get { return cboCableType.SelectedItem as Cable; }
            // Selects the list entry equal to value. If none is equal, it falls back to the CUSTOM
            // entry and copies value's data into it, so a stored custom impedance shows in the
            // shared list item. It also updates mLoopCalc, so a loop must be selected first.
            set
            {
                Cable selectable = null, selected = null;
                foreach (Cable c in cboCableType.Items)
                {
                    if (Object.Equals(c, value))
                    {
                        selected = c;
                    }
                    // If several CUSTOM entries exist, the last one found is used.
                    if (c.Type == Cable.TYPE.CUSTOM)
                    {
                        selectable = c;
                    }
                }

                if (selected == null)
                {
                    selected = selectable;
                }
                // True both when value matched nothing and when value matched the custom entry
                // itself. Either way, value's data ends up in the custom list item.
                if (selected == selectable)
                {
                    selectable.CopyValuesOnlyFrom(value);
                }
                if (selected != null)
                {
                    cboCableType.SelectedItem = selected;
                    mLoopCalc.CableType = selected;
                }
                else if (cboCableType.Items.Count > 0)
                {
                    cboCableType.SelectedIndex = 0;
                    mLoopCalc.CableType = cboCableType.SelectedItem as Cable;
                }
                // Called directly because assigning the item that is already selected raises no
                // SelectedIndexChanged. The handler returns at once while mSaveChanges is false,
                // which is how its own use of this setter stops recursing.
                cboCableType_SelectedIndexChanged(null, null);
            }
        }
        /// <summary>
        /// Finds the entry by Percent and pushes it to mPanelCalc. An unknown percent falls back to
        /// index 0: 80 on non-UL panels and 90 on UL panels, where 90 is the only entry.
        /// </summary>
        private BatteryCap BatteryState
        {
            get { return cboBatteryCap.SelectedItem as BatteryCap; }
            set
            {
                BatteryCap selected = null;
                foreach (BatteryCap c in cboBatteryCap.Items)
                {
                    if (c.Percent == value.Percent)
                    {
                        selected = c;
                    }
                }
                if (selected != null)
                {
                    cboBatteryCap.SelectedItem = selected;
                    mPanelCalc.BatteryCapacity = (decimal)selected.Percent;
                }
                else
                {
                    cboBatteryCap.SelectedIndex = 0;
                    mPanelCalc.BatteryCapacity = (cboBatteryCap.SelectedItem as BatteryCap).Percent;
                }
                cboBatteryCap_SelectedIndexChanged(null, null);
            }
        }
        /// <summary>
        /// Same pattern as BatteryState, keyed on Hours. An unknown saved value such as 36 falls
        /// back to the first entry, 24.
        /// </summary>
        private BatteryStandbyTime BatteryStandbyTimeState
        {
            get { return cboStandByTime.SelectedItem as BatteryStandbyTime; }
            set
            {
                BatteryStandbyTime selected = null;
                foreach (BatteryStandbyTime c in cboStandByTime.Items)
                {
                    if (c.Hours == value.Hours)
                    {
                        selected = c;
                    }
                }
                if (selected != null)
                {
                    cboStandByTime.SelectedItem = selected;
                    mPanelCalc.BatteryStandbyTimeHours = selected.Hours;
                }
                else
                {
                    cboStandByTime.SelectedIndex = 0;
                    mPanelCalc.BatteryStandbyTimeHours = (cboStandByTime.SelectedItem as BatteryStandbyTime).Hours;
                }
                cboStandByTime_SelectedIndexChanged(null, null);
            }
        }
        /// <summary>
        /// Same pattern, keyed on Mins. On UL panels every value falls back to the single 5-minute
        /// entry.
        /// </summary>
        private BatteryAlarmTime BatteryAlarmTimeState
        {
            get { return cboAlarmTime.SelectedItem as BatteryAlarmTime; }
            set
            {
                BatteryAlarmTime selected = null;
                foreach (BatteryAlarmTime c in cboAlarmTime.Items)
                {
                    if (c.Mins == value.Mins)
                    {
                        selected = c;
                    }
                }
                if (selected != null)
                {
                    cboAlarmTime.SelectedItem = selected;
                    mPanelCalc.BatteryAlarmTimeMins = selected.Mins;
                }
                else
                {
                    cboAlarmTime.SelectedIndex = 0;
                    mPanelCalc.BatteryAlarmTimeMins = (cboAlarmTime.SelectedItem as BatteryAlarmTime).Mins;
                }
                cboAlarmTime_SelectedIndexChanged(null, null);
            }
        }
        /// <summary>
        /// Writes to mLoopCalc, so it is set per loop from SelectLoop. A stored count outside 0..10
        /// falls back to index 0, which is 0 LEDs.
        /// </summary>
        private LEDsIlluminated LEDsIlluminatedState
        {
            get { return cboLEDsIlluminated.SelectedItem as LEDsIlluminated; }
            set
            {
                LEDsIlluminated selected = null;
                foreach (LEDsIlluminated c in cboLEDsIlluminated.Items)
                {
                    if (c.Count == value.Count)
                    {
                        selected = c;
                    }
                }
                if (selected != null)
                {
                    cboLEDsIlluminated.SelectedItem = selected;
                    mLoopCalc.LEDsIlluminated = selected.Count;
                }
                else
                {
                    cboLEDsIlluminated.SelectedIndex = 0;
                    mLoopCalc.LEDsIlluminated = (cboLEDsIlluminated.SelectedItem as LEDsIlluminated).Count;
                }
                cboLEDsIlluminated_SelectedIndexChanged(null, null);
            }
        }
        /// <summary>
        /// Matches by product ID, ignoring case, and does not touch mPanelCalc. xUpdateLoopCalcs
        /// and xCalcThisLoop read their limits and currents from the selected item, so the combo
        /// must have a selection. sGetPanelProducts keeps it non-empty by adding a placeholder.
        /// </summary>
        public OrderProduct PanelType
        {
            get { return cboPanelProd.SelectedItem as OrderProduct; }
            set
            {
                OrderProduct selected = null;
                foreach (OrderProduct c in cboPanelProd.Items)
                {
                    if (c.ID.Equals(value.ID, StringComparison.InvariantCultureIgnoreCase))
                    {
                        selected = c;
                    }
                }
                if (selected != null)
                {
                    cboPanelProd.SelectedItem = selected;
                }
                else
                {
                    cboPanelProd.SelectedIndex = 0;
                }
                cboPanelProd_SelectedIndexChanged(null, null);
            }
        }
        /// <summary>
        /// The site properties pass straight through to the FireSite object given to the
        /// constructor. SiteText reads and writes the same Name field as SiteName.
        /// </summary>
        public string SiteName { get { return mSiteSettings.Name; } set { mSiteSettings.Name = value; } }
        public string SiteAddress1 { get { return mSiteSettings.Address1; } set { mSiteSettings.Address1 = value; } }
        public string SiteAddress2 { get { return mSiteSettings.Address2; } set { mSiteSettings.Address2 = value; } }
        public string SiteAddress3 { get { return mSiteSettings.Address3; } set { mSiteSettings.Address3 = value; } }
        public string SitePostCode { get { return mSiteSettings.PostCode; } set { mSiteSettings.PostCode = value; } }
        public string SiteText { get { return mSiteSettings.Name; } set { mSiteSettings.Name = value; } }
        public string SiteTel { get { return mSiteSettings.Telephone; } set { mSiteSettings.Telephone = value; } }
        public string SiteFax { get { return mSiteSettings.Fax; } set { mSiteSettings.Fax = value; } }
        public string SiteEmail { get { return mSiteSettings.Email; } set { mSiteSettings.Email = value; } }
        public string SiteComments { get { return mSiteSettings.Comments; } set { mSiteSettings.Comments = value; } }
        public string PanelName { get { return mSettings.Text; } }
        public Lorletor.Panels.Common.Panel PanelBase { get { return mPanel; } }
        public PnlPanelStats PanelStats { get { return mPanelStats; } }
        /// <summary>
        /// Returns a new array on each call, in the dictionary's enumeration order rather than
        /// sorted by loop number.
        /// </summary>
        public PnlLoopStats[] LoopStats
        {
            get
            {
                List<PnlLoopStats> stats = new List<PnlLoopStats>();
                foreach (int key in mLoopStats.Keys)
                {
                    stats.Add(mLoopStats[key]);
                }
                return stats.ToArray();
            }
        }
        /// <summary>
        /// Set by BecomeActive unless the instance was made for a sanity check. BecomeDeactive
        /// clears it only if it still points at that instance, so deactivating an older instance
        /// cannot clear a newer one.
        /// </summary>
        public static PnlLoopCalc LastShownLoopCalc = null;
        /// <summary>
        /// False once the control is disposed, or while the no-loops label is visible after the
        /// last BecomeActive.
        /// </summary>
        public bool ValidForReport { get { return !this.IsDisposed && !lblNoWiredLoops.Visible; } }
        #endregion
        #region CTORS
        /// <summary>
        /// Only stores references and sets captions. Nothing is loaded until BecomeActive.
        /// </summary>
        public PnlLoopCalc(Lorletor.Panels.Common.Panel panel, FireSite site, FireSettings settings, bool forSanityCheck)
        {
            mSiteSettings = site;
            mPanel = panel;
            mSettings = settings;
            mForSanityCheck = forSanityCheck;

            InitializeComponent();

            // Captured before translation so the untranslated caption can be reused later.
            mOrigName = grpPanelConfig.Text;
            grpPanelConfig.Text = Lorletor.Utils.Translations.Format(grpPanelConfig.Text);
            lblPanelProd.Text = Lorletor.Utils.Translations.Format(lblPanelProd.Text);
            lblEnd.Text = Lorletor.Utils.Translations.Format(lblEnd.Text);
        }
        #endregion
        #region MISC PUBLIC METHODS
        public void BecomeActive(int? targetLoop)
        {
            if (!mForSanityCheck) { LastShownLoopCalc = this; }
            mSaveChanges = false;
            // A new Panel model on each activation discards earlier results. Resetting mLoopCalc
            // to null keeps SelectLoop from clearing IsActive on a stats control from the old
            // dictionary.
            mPanelCalc = new Panel(Lorletor.Utils.Translations.Format(Resources.PanelBattery), mPanel);
            mLoopCalc = null;
            // A non-null targetLoop limits model and stats creation to that one loop. Null means
            // every loop.
            xReadFromDBInitial(targetLoop);
            mFillGrid = false;
            // Walks the loops from last to first and fills the grid only for index 0. For loops 1,
            // 2 and 3, loops 3 and 2 are computed with no rows, then loop 1 ends up on view with
            // its rows shown.
            for (int i = mPanelCalc.Loops.Count - 1; i >= 0; i--)
            {
                if (i == 0) { mFillGrid = true; }
                // SelectLoop(Loop) sets cboLoop.SelectedItem. That raises
                // cboLoop_SelectedIndexChanged, which calls SelectLoop again now that the combo
                // matches, and the rebuild runs in that second call.
                SelectLoop(mPanelCalc.Loops[i]);
            }
            //hide everything if there are no loops
            foreach (Control c in this.Controls)
            {
                // Hides every child control when there are no loops. The next line then shows only
                // lblNoWiredLoops.
                c.Visible = mPanelCalc.Loops.Count > 0;
            }
            lblNoWiredLoops.Visible = mPanelCalc.Loops.Count == 0;
            xDoEnables();
        }
        public void BecomeDeactive()
        {
            if (LastShownLoopCalc == this)
            {
                LastShownLoopCalc = null;
            }
        }
        /// <summary>
        /// Does nothing if no loop has this number, for example one filtered out by targetLoop in
        /// BecomeActive.
        /// </summary>
        public void SelectLoop(int number)
        {
            foreach (Loop l in mPanelCalc.Loops)
            {
                if (l.Number == number)
                {
                    SelectLoop(l);
                    return;
                }
            }
        }
        public void SelectLoop(Loop loop)
        {
            // The first call only moves the combo. Its change event re-enters here with the combo
            // matching, and the rebuild below runs in that second call.
            if (cboLoop.SelectedItem != loop)
            {
                cboLoop.SelectedItem = loop;
                return;
            }

            // Keeps the control changes below from firing save-and-recalculate handlers with a
            // half-built loop. The flag is turned back on near the end.
            mSaveChanges = false;
            if (mLoopCalc != null) { mLoopStats[mLoopCalc.Number].IsActive = false; }
            mLoopCalc = loop;
            // The loop model is rebuilt from settings on every selection, so it keeps nothing from
            // the last time it was shown.
            mLoopCalc.Devices.Clear();
            mLoopCalc.LengthToFirst = 0;
            mLoopCalc.CableType = new Cable();

            //having this if/then here allows us to not jump scroll to the bottom while creating the calcs
            if (mFillGrid)
            {
                // For loop 1 or lower, scrolls the results pane back to the top label before
                // scrolling to this loop's stats.
                if (mLoopCalc.Number <= 1) { pnlLoopResults.ScrollControlIntoView(lblStatus); }
                mLoopStats[mLoopCalc.Number].IsActive = true;
                pnlLoopResults.ScrollControlIntoView(mLoopStats[mLoopCalc.Number]);
            }

            int totalLength = 0;
            dgvDevices.Rows.Clear();
            dgvEstDevices.Rows.Clear();
            FireLoop loopSettings = mSettings.FindLoop(loop.Number);

            if (loopSettings != null)
            {
                // In normal mode the saved cable length to the first device goes into the model.
                // In estimate mode the three numeric boxes show the saved estimate lengths, and
                // numLen_ValueChanged ignores those changes because the guard is off.
                if (radNormalMode.Checked) { mLoopCalc.LengthToFirst = loopSettings.LCCableLengthToFirst; }
                else
                {
                    numLenFirst.Value = loopSettings.LCEstCableLengthToFirst;
                    numLenLast.Value = loopSettings.LCEstCableLengthFromLast;
                    numLenTotal.Value = loopSettings.LCEstCableLengthTotal;
                }
                try
                {
                    // Casts the stored integer to a cable type. Only a custom cable takes the
                    // stored impedance; other types keep the impedance the Cable gives them. If
                    // this block throws, a message is shown and the cable reset above stays in
                    // place.
                    Cable cable = new Cable((Cable.TYPE)loopSettings.LCCableType);
                    if (cable.Type == Cable.TYPE.CUSTOM) { cable.Impedance = loopSettings.LCCableImpedance; }
                    this.CableType = cable;
                    numImpedance.Value = cable.Impedance;
                    this.LEDsIlluminatedState = new LEDsIlluminated(loopSettings.LCLEDsIlluminatedInAlarm);
                }
                catch (Exception) { MessageBox.Show(this, Lorletor.SI.Fire.Properties.Resources.CableTypeNotFound, Lorletor.SI.Fire.Properties.Resources.GeneralError); }
            }

            //start with cable to first
            if (mFillGrid && radNormalMode.Checked)
            {
                // Row 0 is the cable-to-first row. Its Tag is the FireLoop, while device rows
                // carry a FireDevice, which is how dgvDevices_CellEndEdit tells the two apart.
                // Device rows therefore start at 1, and xCalcThisLoop writes results using an i +
                // 1 offset.
                int rownum = dgvDevices.Rows.Add();
                dgvDevices.Rows[rownum].Tag = loopSettings;
                dgvDevices.Rows[rownum].Cells[colImage.Name].Value = mPanel.Image32;
                dgvDevices.Rows[rownum].Cells[colType.Name].Value = "";
                dgvDevices.Rows[rownum].Cells[colAddress.Name].Value = "";
                dgvDevices.Rows[rownum].Cells[colText.Name].Value = Lorletor.SI.Fire.Properties.Resources.CableLengthToFirstDevice;
                dgvDevices.Rows[rownum].Cells[colProduct.Name].ReadOnly = true;
                dgvDevices.Rows[rownum].Cells[colLengthToNext.Name].Style.BackColor = Color.LightYellow;
                dgvDevices.Rows[rownum].Cells[colLengthToNext.Name].Value = mLoopCalc.LengthToFirst.ToString();
            }
            // Counted even when no grid row is added, so the total is right for loops that are off
            // screen.
            totalLength += mLoopCalc.LengthToFirst;

            if (radNormalMode.Checked)
            {
                foreach (FireDevice ds in loopSettings.EnumerateFireDevices(true))
                {
                    int typeid = ds.TypeID;
                    int address = ds.Address;
                    int toNext = ds.LCCableLengthToNext;
                    int sensitivity = ds.Sounder == null ? 0 : ds.Sounder.Volume;
                    string prod = ds.LCProductCode;
                    DevCommon.Device.FAILACTION option = DevCommon.Device.FAILACTION.NULL;
                    // Types that yield a null device are skipped entirely, adding no model device,
                    // row or length.
                    DevCommon.Device d = DevCommon.Device.sCreateAddress(mPanel.DeviceType, typeid, address, option);
                    if (d != null)
                    {
                        if (d is ISounderType)
                        {
                            // Sounders carry their volume in SubType, which the image and type
                            // name read later.
                            d.SubType = sensitivity;
                        }

                        //always create the list incase the test product was not in there
                        List<OrderProduct> products = xGetDevicesProducts(d);
                        // Works only because the line above has just cached this type's products.
                        // It yields the saved product, or the type's first product when the saved
                        // code matches none.
                        OrderProduct product = xGetProductAndUpdate(typeid, prod, sensitivity);
                        if (product != null)
                        {
                            // One model device per addressed device, so Count is always 1 here.
                            Lorletor.SI.LoopCalculator.Device added = new Lorletor.SI.LoopCalculator.Device(address, typeid);
                            added.Count = 1;
                            added.IsSounder = d is ISounderType;
                            added.IsIO = d is IIOType;
                            added.IsZMU = d is IZMUType;
                            // Volume 0 maps to Low, 1 to Med and 2 to High; any other value
                            // stays Med.
                            OrderProduct.ALARM pulse = OrderProduct.ALARM.Med;
                            if (sensitivity == 0) { pulse = OrderProduct.ALARM.Low; }
                            else if (sensitivity == 1) { pulse = OrderProduct.ALARM.Med; }
                            else if (sensitivity == 2) { pulse = OrderProduct.ALARM.High; }
                            // Passes the cable length to the next device, the product and the
                            // alarm level into the model device.
                            added.UpdateData(toNext, product, pulse);
                            ZoneMonitorUnit zmu = d as ZoneMonitorUnit;
                            if (zmu != null)
                            {
                                // For a ZMU, the spur devices come from the saved extra products
                                // and spur length.
                                xUpdateZMUSubDevices(ds.LCExtraProds, ds.LCSpurLength, added);
                            }
                            added.TypeDesc = d.DeviceTypeName;
                            // Uses the same "ID: Name" text as the combo items.
                            // dgvDevices_CellEndEdit gets the ID back by cutting the text at the
                            // first colon.
                            added.ProductDesc = product.ID + ": " + product.Name;
                            if (mFillGrid)
                            {
                                int rowNum = dgvDevices.Rows.Add();
                                dgvDevices.Rows[rowNum].Tag = ds;
                                dgvDevices.Rows[rowNum].Cells[colTypeID.Name].Value = typeid;
                                dgvDevices.Rows[rowNum].Cells[colSensitivity.Name].Value = sensitivity;
                                dgvDevices.Rows[rowNum].Cells[colImage.Name].Value = d.DeviceImage32;
                                dgvDevices.Rows[rowNum].Cells[colType.Name].Value = d.DeviceTypeName;
                                dgvDevices.Rows[rowNum].Cells[colAddress.Name].Value = address;
                                dgvDevices.Rows[rowNum].Cells[colText.Name].Value = ds.Text;
                                dgvDevices.Rows[rowNum].Cells[colProduct.Name].Style.BackColor = Color.LightYellow;
                                // Each row gets its own item list because product lists differ by
                                // type. The entry whose ID matches the saved code, ignoring case,
                                // becomes the value; otherwise the first entry does.
                                DataGridViewComboBoxCell c = (DataGridViewComboBoxCell)dgvDevices.Rows[rowNum].Cells[colProduct.Name];
                                c.ValueType = typeof(string);
                                foreach (OrderProduct p in products)
                                {
                                    int id = c.Items.Add(p.ID + ": " + p.Name);
                                    if (p.ID.Equals(prod, StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        c.Value = c.Items[id];
                                    }
                                }
                                if (products.Count == 0)
                                {
                                    XMLProduct np = new XMLProduct.NoProduct();
                                    c.Items.Add(np.ID + ": " + np.Name);
                                }
                                if (c.Value == null && c.Items.Count > 0) { c.Value = c.Items[0]; }
                                dgvDevices.Rows[rowNum].Cells[colOptions.Name].Style.BackColor = Color.LightYellow;
                                DataGridViewDisableButtonCell bc = (DataGridViewDisableButtonCell)dgvDevices.Rows[rowNum].Cells[colOptions.Name];
                                // Only ZMU rows show the Edit button. dgvDevices_CellClick ignores
                                // cells whose button is hidden.
                                if (zmu == null)
                                {
                                    bc.VisableButton = false;
                                }
                                else
                                {
                                    bc.VisableButton = true;
                                    bc.Value = Resources.Edit;
                                }
                                dgvDevices.Rows[rowNum].Cells[colLengthToNext.Name].Style.BackColor = Color.LightYellow;
                                dgvDevices.Rows[rowNum].Cells[colLengthToNext.Name].Value = toNext.ToString();
                            }
                            // The model device is added even when the grid is not filled, so
                            // off-screen loops still calculate.
                            mLoopCalc.Devices.Add(added);
                            totalLength += toNext;
                        }
                    }
                }
            }
            else
            {
                // Estimate mode adds one grid row per saved estimate entry here. The expanded
                // model devices are built later, in xCalcThisLoop, by xGenerateEstDevicesThisLoop.
                foreach (FireLCEstDevice ed in loopSettings.LCEstDevices)
                {
                    DevCommon.Device d = DevCommon.Device.sCreate(mPanel.DeviceType, ed.DeviceTypeID, DevCommon.Device.FAILACTION.NULL);
                    if (d != null)
                    {
                        xAddEstimatedDevice(ed, d);
                    }
                }
            }

            if (radNormalMode.Checked)
            {
                // The total box shows to-first plus every to-next length, clamped to 0..Maximum.
                // With to-first 10 and devices at 5, 5 and 20, total is 40 and the last box is 20.
                xDisplayTotalLength(totalLength);
                numLenFirst.Value = mLoopCalc.LengthToFirst;
                numLenLast.Value = mLoopCalc.Devices.Count > 0 ? mLoopCalc.Devices[mLoopCalc.Devices.Count - 1].LengthToNext : 0;
            }
            // Re-enabled before the final calculation so later user edits are saved.
            mSaveChanges = true;
            xDoEnables();
            xCalcThisLoop();
        }
        /// <summary>
        /// Only the OK state counts as passing and leaves errorMessage unchanged.
        /// </summary>
        public bool GetLoopStatus(int number, ref string errorMessage)
        {
            // A loop number missing from mLoopStats makes the dictionary indexer throw
            // KeyNotFoundException.
            if (mLoopStats[number].State < PnlLoopStats.STATE.Caution) { return true; }
            errorMessage = mLoopStats[number].Message;
            return false;
        }
        /// <summary>
        /// Null stats, as on a panel without loops, count as passing.
        /// </summary>
        public bool GetPanelStatus(ref string errorMessage)
        {
            if (mPanelStats == null || mPanelStats.State < PnlLoopStats.STATE.Caution) { return true; }
            errorMessage = mPanelStats.Message;
            return false;
        }
        /// <summary>
        /// Builds a throwaway instance in sanity-check mode, activates it and appends a FoundError
        /// for each failing status. Returns without checks for RF, network-presence-only or
        /// non-editable panels, or when the loop calculator is disabled. The using block disposes
        /// the instance afterwards.
        /// </summary>
        public static void sSanityCheck(Lorletor.Panels.Common.Panel panel, FireSite siteSettings, FireSettings panelSettings, int? loopNumber, List<FoundError> warnings)
        {
            if (Lorletor.SI.Common.Defines.AppConfig.DisableLoopCalc) { return; }
            if (panel.IsRF) { return; }
            if (panel.IsNetPresenceOnly) { return; }
            if (!panel.IsEditableBySiteInstaller) { return; }
            using (PnlLoopCalc l = new PnlLoopCalc(panel, siteSettings, panelSettings, true))
            {
                // Sanity-check mode forces normal mode and leaves LastShownLoopCalc alone.
                l.BecomeActive(loopNumber);
                if (loopNumber == null)
                {
                    string result = "";
                    if (!l.GetPanelStatus(ref result))
                    {
                        warnings.Add(new FoundError(panelSettings, null, string.Empty, result, true));
                    }
                    // result is overwritten only when a check fails, so each added warning carries
                    // that check's own message.
                    foreach (int j in l.mLoopStats.Keys)
                    {
                        if (!l.GetLoopStatus(j, ref result))
                        {
                            warnings.Add(new FoundError(panelSettings, null, string.Format(Resources.LoopNumber, j), result, true));
                        }
                    }
                }
                else
                {
                    // Rebuilds and recalculates the requested loop before its status is read.
                    l.SelectLoop((int)loopNumber);
                    string result = "";
                    if (!l.GetLoopStatus((int)loopNumber, ref result))
                    {
                        warnings.Add(new FoundError(panelSettings, null, string.Format(Resources.LoopNumber, (int)loopNumber), result, true));
                    }
                }
            }
        }
        /// <summary>
        /// Takes every Panel-type product from the global list without filtering by panel type.
        /// When none exist, a placeholder is added so the panel combo is never empty.
        /// </summary>
        public static void sGetPanelProducts(Lorletor.Panels.Common.Panel panel, List<OrderProduct> products)
        {
            products.Clear();
            products.AddRange(FireDefines.AllProducts.Products.Where(r => r.Type == OrderProduct.TYPE.Panel));
            if (products.Count == 0)
            {
                products.Add(OrderProduct.sCreateNoProducts(OrderProduct.TYPE.Panel, panel.TypeID));
            }
        }
        /// <summary>
        /// Reads the TYPEID constant from each supported type through reflection, so each type must
        /// declare that field. FAILACTION.THROW makes creation fail loudly. A repeated type ID
        /// overwrites the earlier entry.
        /// </summary>
        public static void sGetPanelDevices(Lorletor.Panels.Common.Panel panel, Dictionary<int, DevCommon.Device> devices)
        {
            devices.Clear();
            foreach (Type t in panel.SupportedDevices)
            {
                int typeid = Convert.ToInt32(t.GetField("TYPEID").GetRawConstantValue());
                DevCommon.Device d = DevCommon.Device.sCreate(panel.DeviceType, typeid, DevCommon.Device.FAILACTION.THROW);
                devices[typeid] = d;
            }
        }
        #endregion
        #region PRIVATE METHODS
        /// <summary>
        /// Resets the caches and the results pane, then rebuilds them: product caches, battery,
        /// time, panel and LED combos, stats controls, loop models, loop and cable combos, and
        /// finally the mode radios. Loop selection is left to the caller.
        /// </summary>
        private void xReadFromDBInitial(int? targetLoop)
        {
            mProductCache.Clear();
            mZMUProductCache.Clear();
            mConvSounderProductCache.Clear();
            mAuxBoardProductCache.Clear();
            mAccessoryProductCache.Clear();
            mLoopStats.Clear();
            mPanelStats = null;
            // Walks backwards so RemoveAt does not shift the indexes still to visit. lblStatus is
            // kept as the top anchor for layout.
            for (int i = pnlLoopResults.Controls.Count - 1; i >= 0; i--)
            {
                if (pnlLoopResults.Controls[i] != lblStatus)
                {
                    pnlLoopResults.Controls.RemoveAt(i);
                }
            }

            // Returning here leaves mPanelCalc.Loops empty, so BecomeActive shows only the
            // no-loops label.
            if (mPanel.IsRF) { return; }
            if (!(mPanel is Lorletor.Panels.FireAll.FirePanel)) { return; } //can't have loops

            DlgZMU.sGetProducts(mPanel, mZMUProductCache);
            DlgConvSounders.sGetProducts(mPanel, mConvSounderProductCache);
            DlgAuxBoards.sGetProducts(mPanel, mAuxBoardProductCache);
            DlgAccessories.sGetProducts(mPanel, mAccessoryProductCache);
            sGetPanelProducts(mPanel, mPanelProdsCache);
            sGetPanelDevices(mPanel, mPanelDeviceCache);
            //load up the batt cap
            cboBatteryCap.Items.Clear();
            // UL panels get only the 90% entry, whose Conforms is false, so the conformance
            // caption never appears for them.
            if (!mPanel.IsUL)
            {
                cboBatteryCap.Items.Add(new BatteryCap(80, true));
            }
            cboBatteryCap.Items.Add(new BatteryCap(90, false));
            // Selects the saved percent if it is listed; otherwise the check below picks index 0.
            foreach (BatteryCap c in cboBatteryCap.Items)
            {
                if (c.Percent == mSettings.LCBatteryCap) { cboBatteryCap.SelectedItem = c; }
            }
            if (cboBatteryCap.SelectedItem == null) { cboBatteryCap.SelectedIndex = 0; }
            //load up the standby time
            cboStandByTime.Items.Clear();
            cboStandByTime.Items.Add(new BatteryStandbyTime(24, true));
            cboStandByTime.Items.Add(new BatteryStandbyTime(30, true));
            cboStandByTime.Items.Add(new BatteryStandbyTime(48, true));
            cboStandByTime.Items.Add(new BatteryStandbyTime(72, true));
            foreach (BatteryStandbyTime c in cboStandByTime.Items)
            {
                if (c.Hours == mSettings.LCBatteryIdleTime) { cboStandByTime.SelectedItem = c; }
            }
            if (cboStandByTime.SelectedItem == null) { cboStandByTime.SelectedIndex = 0; }
            //load up the alarm time
            cboAlarmTime.Items.Clear();
            if (mPanel.IsUL) //only 5 minutes for UL
            {
                cboAlarmTime.Items.Add(new BatteryAlarmTime(5, false));
            }
            else
            {
                // Twelve entries from 5 to 60 minutes in steps of 5. For example, 25 has Conforms
                // false and 30 has Conforms true.
                for (int i = 5; i <= 60; i += 5)
                {
                    cboAlarmTime.Items.Add(new BatteryAlarmTime(i, i >= 30));
                }
            }
            foreach (BatteryAlarmTime c in cboAlarmTime.Items)
            {
                if (c.Mins == mSettings.LCBatteryAlarmTime) { cboAlarmTime.SelectedItem = c; }
            }
            if (cboAlarmTime.SelectedItem == null) { cboAlarmTime.SelectedIndex = 0; }
            //load up the panel types
            cboPanelProd.Items.Clear();
            cboPanelProd.Items.AddRange(mPanelProdsCache.ToArray());
            foreach (OrderProduct p in cboPanelProd.Items)
            {
                if (p.ID.Equals(mSettings.LCProductCode, StringComparison.InvariantCultureIgnoreCase))
                {
                    cboPanelProd.SelectedItem = p;
                }
            }
            if (cboPanelProd.SelectedItem == null) { cboPanelProd.SelectedIndex = 0; }
            //load up the LEDs illuminated selector
            cboLEDsIlluminated.Items.Clear();
            // Selection is set per loop later, in SelectLoop.
            for (int i = 0; i <= 10; i++)
            {
                cboLEDsIlluminated.Items.Add(new LEDsIlluminated(i));
            }
            //create the stats
            int startTop = lblStatus.Top + lblStatus.Height + 2;
            // Shares mPanelCalc, the model BecomeActive has just created, so calculations on that
            // model show in this control.
            mPanelStats = new PnlPanelStats(false, mPanelCalc);
            mPanelStats.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            mPanelStats.Left = 3;
            mPanelStats.Top = startTop;
            mPanelStats.Width = pnlLoopResults.Width - 6;
            pnlLoopResults.Controls.Add(mPanelStats);
            startTop += mPanelStats.Height + 4;
            //do these out here so that they are up top since they are panel related
            xUpdateConvSounderDevices();
            xUpdateAuxBoards();
            xUpdateAccessories();
            foreach (FireLoop l in mSettings.EnumerateFireLoops(true))
            {
                // The target filter also decides which loops appear in cboLoop and mLoopStats.
                if (!targetLoop.HasValue || targetLoop.Value == l.Number)
                {
                    Lorletor.SI.LoopCalculator.Loop tmp = new Lorletor.SI.LoopCalculator.Loop(l.Number);
                    // Reads PanelType, which is why the panel product combo is filled above before
                    // any loop is created.
                    xUpdateLoopCalcs(tmp);
                    mPanelCalc.Loops.Add(tmp);
                    PnlLoopStats tmpStats = new PnlLoopStats(false, mPanelCalc, tmp);
                    tmpStats.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                    tmpStats.Left = 3;
                    tmpStats.Top = startTop;
                    tmpStats.Width = mPanelStats.Width;
                    mLoopStats[tmp.Number] = tmpStats;
                    pnlLoopResults.Controls.Add(mLoopStats[tmp.Number]);
                    startTop += tmpStats.Height + 4;
                }
            }
            //load up the loops
            cboLoop.Items.Clear();
            // The combo items are the Loop model objects themselves, so SelectLoop can compare
            // them by reference with SelectedItem.
            cboLoop.Items.AddRange(mPanelCalc.Loops.ToArray());
            //load up the cables
            cboCableType.Items.Clear();
            cboCableType.Items.AddRange(Cable.sGetAllCables().ToArray());
            // Sets the radios with the guard off so their handlers neither save the mode nor
            // reload the loops.
            if (mForSanityCheck)
            {
                mSaveChanges = false;
                radNormalMode.Checked = true;
                radEstMode.Checked = false;
                mSaveChanges = true;
                return;
            }
            try
            {
                mSaveChanges = false;
                // The stored integer is cast to the mode enum. Anything other than UseEst is
                // treated as normal mode.
                FireSettings.LCMODE mode = (FireSettings.LCMODE)mSettings.LCCalculationMode;
                if (mode == FireSettings.LCMODE.UseEst)
                {
                    radNormalMode.Checked = false;
                    radEstMode.Checked = true;
                    xSwitchToEstMode();
                }
                else
                {
                    radNormalMode.Checked = true;
                    radEstMode.Checked = false;
                    xSwitchToNormalMode();
                }
            }
            finally
            {
                // Restores the guard even if the cast or the switch throws.
                mSaveChanges = true;
            }
        }
        /// <summary>
        /// Changes layout only. Loop data is reloaded by the caller. The length boxes are sized to
        /// end 5 px before btUpdateAndyMethod.
        /// </summary>
        private void xSwitchToNormalMode()
        {
            dgvDevices.Visible = true;
            dgvEstDevices.Visible = false;
            btAddEstDevice.Visible = false;
            btSpread.Visible = false;
            btDeleteEstDevice.Visible = false;
            btUpdateAndyMethod.Visible = true;
            numLenTotal.Width = btUpdateAndyMethod.Location.X - numLenTotal.Location.X - 5;
            numLenFirst.Width = numLenTotal.Width;
            numLenLast.Width = numLenTotal.Width;
        }
        /// <summary>
        /// Copies per-loop limits from the selected panel product, with the voltage fixed at 28. A
        /// global sounder limit, when marked modified, takes the place of the product's own.
        /// </summary>
        private void xUpdateLoopCalcs(Lorletor.SI.LoopCalculator.Loop l)
        {
            l.Voltage = 28;
            l.MaxDevices = PanelType.MaxLoopDevices;
            if (Lorletor.SI.Common.Defines.SounderLimitIsModified)
            {
                l.MaxSounders = Lorletor.SI.Common.Defines.SounderLimit;
            }
            else
            {
                l.MaxSounders = PanelType.MaxLoopSounders;
            }
            l.MaxIOs = PanelType.MaxLoopIOs;
            l.MaxSounderIOs = PanelType.MaxLoopSounderIOsCombined;
            l.MaxZMUDevices = PanelType.MaxZMUDevices;
            l.LoopSignalCurrent = PanelType.LoopSignalCurrent;
            l.CurrentMarkUp = PanelType.CurrentMarkUp;
            l.MaxVoltDrop = PanelType.MaxVoltDrop;
            l.LowWarningPercent = PanelType.LowWarningPercent;
            l.HighWarningPercent = PanelType.HighWarningPercent;
        }
        /// <summary>
        /// Changes layout only. With btUpdateAndyMethod hidden, the length boxes take
        /// numImpedance's width.
        /// </summary>
        private void xSwitchToEstMode()
        {
            dgvDevices.Visible = false;
            dgvEstDevices.Visible = true;
            btAddEstDevice.Visible = true;
            btSpread.Visible = true;
            btDeleteEstDevice.Visible = true;
            btUpdateAndyMethod.Visible = false;
            numLenTotal.Width = numImpedance.Width;
            numLenFirst.Width = numLenTotal.Width;
            numLenLast.Width = numLenTotal.Width;
        }
        /// <summary>
        /// Caches addressable-device products per type ID on first use. When there are none, a
        /// placeholder goes into the cached list itself, so later calls see it too. Callers get the
        /// cached list, not a copy.
        /// </summary>
        private List<OrderProduct> xGetDevicesProducts(DevCommon.Device device)
        {
            List<OrderProduct> products;
            if (!mProductCache.ContainsKey(device.TypeID))
            {
                products = new List<OrderProduct>();
                products.AddRange(FireDefines.AllProducts.Products.Where(r => r.Type == OrderProduct.TYPE.AddressableDevice && r.TypeIDs.Contains(device.TypeID)));
                mProductCache[device.TypeID] = products;
            }
            else
            {
                products = mProductCache[device.TypeID];
            }
            if (products.Count == 0)
            {
                products.Add(OrderProduct.sCreateNoProducts(OrderProduct.TYPE.AddressableDevice, device.TypeID));
            }
            return products;
        }
        /// <summary>
        /// Rebuilds the spur devices from scratch each time, with the end node current fixed at
        /// 0.0015. An unknown product code still adds a sub-device with its count but without
        /// currents or a product code.
        /// </summary>
        private void xUpdateZMUSubDevices(List<FireLCAddable> subs, int length, Lorletor.SI.LoopCalculator.Device device)
        {
            device.SpurDevices.Clear();
            device.SpurEndNodeCurrent = 0.0015M;
            device.SpurCableLength0 = length;
            foreach (FireLCAddable a in subs)
            {
                Lorletor.SI.LoopCalculator.Device sub = new Lorletor.SI.LoopCalculator.Device();
                sub.Count = a.Amount;
                OrderProduct prod = xGetZMUProduct(a.ProductCode);
                if (prod != null)
                {
                    sub.IdleCurrent = prod.CurrentIdle;
                    sub.AlarmCurrent = prod.CurrentAlarmLow;
                    sub.NetProdCode = prod.ID;
                }
                device.SpurDevices.Add(sub);
            }
        }
        /// <summary>
        /// Rebuilds the panel's conventional sounder list from settings. An unknown product code
        /// still adds a device with its count and without currents or descriptions. Descriptions
        /// here use ProductID, not ID.
        /// </summary>
        private void xUpdateConvSounderDevices()
        {
            mPanelCalc.ConvSounders.Clear();
            foreach (FireLCAddable a in mSettings.LCConvSounderProds)
            {
                Lorletor.SI.LoopCalculator.Device added = new Lorletor.SI.LoopCalculator.Device();
                added.Count = a.Amount;
                OrderProduct prod = xGetConvSounderProduct(a.ProductCode);
                if (prod != null)
                {
                    added.IdleCurrent = prod.CurrentIdle;
                    added.AlarmCurrent = prod.CurrentAlarmLow;
                    added.NetProdCode = prod.ID;
                    added.TypeDesc = Resources.Conventional;
                    added.ProductDesc = prod.ProductID + ": " + prod.Name;
                }
                mPanelCalc.ConvSounders.Add(added);
            }
        }
        /// <summary>
        /// Same pattern as the sounders, for the auxiliary boards on the panel.
        /// </summary>
        private void xUpdateAuxBoards()
        {
            mPanelCalc.AuxBoards.Clear();
            foreach (FireLCAddable a in mSettings.LCAuxBoardProds)
            {
                Lorletor.SI.LoopCalculator.Device added = new Lorletor.SI.LoopCalculator.Device();
                added.Count = a.Amount;
                OrderProduct prod = xGetAuxBoardProduct(a.ProductCode);
                if (prod != null)
                {
                    added.IdleCurrent = prod.CurrentIdle;
                    added.AlarmCurrent = prod.CurrentAlarmLow;
                    added.NetProdCode = prod.ID;
                    added.TypeDesc = Resources.AuxBoard;
                    added.ProductDesc = prod.ProductID + ": " + prod.Name;
                }
                mPanelCalc.AuxBoards.Add(added);
            }
        }
        /// <summary>
        /// Accessories get only descriptions; no currents are set on them here.
        /// </summary>
        private void xUpdateAccessories()
        {
            mPanelCalc.Accessories.Clear();
            foreach (FireLCAddable a in mSettings.LCAccessoryProds)
            {
                Lorletor.SI.LoopCalculator.Device added = new Lorletor.SI.LoopCalculator.Device();
                added.Count = a.Amount;
                OrderProduct prod = xGetAccessoryProduct(a.ProductCode);
                if (prod != null)
                {
                    added.TypeDesc = Resources.Accessory;
                    added.ProductDesc = prod.ProductID + ": " + prod.Name;
                }
                mPanelCalc.Accessories.Add(added);
            }
        }
        /// <summary>
        /// Does nothing when there are no loops. Impedance can be edited only for a CUSTOM cable,
        /// and btUpdateAndyMethod needs at least one device row besides the cable-to-first row.
        /// </summary>
        private void xDoEnables()
        {
            if (mPanelCalc.Loops.Count == 0) { return; }

            numImpedance.Enabled = CableType.Type == Cable.TYPE.CUSTOM;
            btUpdateAndyMethod.Enabled = dgvDevices.Rows.Count > 1;
            xVerifyBS5839Conforming();
        }
        /// <summary>
        /// The product of the device type whose ID is code (ignoring case), or the type's first
        /// product when none is; null while the type's products are not cached by
        /// xGetDevicesProducts.
        /// </summary>
        private OrderProduct xGetProductAndUpdate(int typeID, string code, int sensitivity)
        {
            List<OrderProduct> products;
            if (!mProductCache.TryGetValue(typeID, out products) || products.Count == 0) { return null; }
            return products.FirstOrDefault(p => p.ID.Equals(code ?? string.Empty, StringComparison.InvariantCultureIgnoreCase)) ?? products[0];
        }
        /// <summary>
        /// Linear search by ID, ignoring case, returning null when there is no match. The three
        /// lookups below follow the same rule on their own caches.
        /// </summary>
        private OrderProduct xGetZMUProduct(string code)
        {
            foreach (OrderProduct p in mZMUProductCache)
            {
                if (p.ID.Equals(code, StringComparison.InvariantCultureIgnoreCase)) { return p; }
            }
            return null;
        }
        private OrderProduct xGetConvSounderProduct(string code)
        {
            foreach (OrderProduct p in mConvSounderProductCache)
            {
                if (p.ID.Equals(code, StringComparison.InvariantCultureIgnoreCase)) { return p; }
            }
            return null;
        }
        private OrderProduct xGetAuxBoardProduct(string code)
        {
            foreach (OrderProduct p in mAuxBoardProductCache)
            {
                if (p.ID.Equals(code, StringComparison.InvariantCultureIgnoreCase)) { return p; }
            }
            return null;
        }
        private OrderProduct xGetAccessoryProduct(string code)
        {
            foreach (OrderProduct p in mAccessoryProductCache)
            {
                if (p.ID.Equals(code, StringComparison.InvariantCultureIgnoreCase)) { return p; }
            }
            return null;
        }
        /// <summary>
        /// Returns the first device in the current loop with that address, or null when there is
        /// none or no loop is selected.
        /// </summary>
        private Lorletor.SI.LoopCalculator.Device xGetDeviceByAddress(int address)
        {
            if (mLoopCalc == null) { return null; }
            foreach (Lorletor.SI.LoopCalculator.Device d in mLoopCalc.Devices)
            {
                if (d.Address == address) { return d; }
            }
            return null;
        }
        /// <summary>
        /// Shifts the total box by offset and floors the result at 0. A total of 40 with an offset
        /// of -50 gives 0.
        /// </summary>
        private void xOffsetTotalLength(int offset)
        {
            int val = (int)numLenTotal.Value + offset;
            if (val < 0) { val = 0; }
            xDisplayTotalLength(val);
        }
        /// <summary>
        /// Clamps to 0..Maximum (10000 in the designer), so 12000 is shown as 10000.
        /// </summary>
        private void xDisplayTotalLength(int length)
        {
            if (length < 0) { length = 0; }
            if (length > numLenTotal.Maximum) { length = (int)numLenTotal.Maximum; }
            numLenTotal.Value = length;
        }
        /// <summary>
        /// Cable data belongs to the loop on view. Nothing is saved if its settings record is
        /// missing.
        /// </summary>
        private void xSaveCableToDB(Cable cable)
        {
            FireLoop loop = mSettings.FindLoop(mLoopCalc.Number);
            if (loop == null) { return; }
            loop.LCCableType = (int)cable.Type;
            loop.LCCableImpedance = cable.Impedance;
        }
        /// <summary>
        /// Battery capacity and the two battery times are panel-wide and go straight into
        /// mSettings. The LED count below is saved per loop.
        /// </summary>
        private void xSaveBatToDB(BatteryCap bat)
        {
            mSettings.LCBatteryCap = bat.Percent;
        }
        private void xSaveStandbyTimeToDB(BatteryStandbyTime bat)
        {
            mSettings.LCBatteryIdleTime = bat.Hours;
        }
        private void xSaveAlarmTimeToDB(BatteryAlarmTime bat)
        {
            mSettings.LCBatteryAlarmTime = bat.Mins;
        }
        private void xSaveLEDIlluminatedToDB(LEDsIlluminated bat)
        {
            FireLoop loop = mSettings.FindLoop(mLoopCalc.Number);
            if (loop == null) { return; }
            loop.LCLEDsIlluminatedInAlarm = bat.Count;
        }
        private void xSaveProdToDB(OrderProduct prod)
        {
            mSettings.LCProductCode = prod.ID;
        }
        private void xSaveMode(int mode)
        {
            mSettings.LCCalculationMode = mode;
        }
        /// <summary>
        /// Expands each estimate entry into Amount model devices with sequential addresses. One
        /// device instance per entry is re-addressed on each pass. Afterwards, the cable lengths
        /// are spread over the devices.
        /// </summary>
        private void xGenerateEstDevicesThisLoop()
        {
            FireLoop loop = mSettings.FindLoop(mLoopCalc.Number);
            if (loop == null) { return; }
            mLoopCalc.Devices.Clear();
            int address = 0;
            foreach (FireLCEstDevice fdev in loop.LCEstDevices)
            {
                int sens = 0;
                // When Config does not parse, TryParse leaves sens at 0, the low level.
                int.TryParse(Convert.ToString(fdev.Config), out sens);
                // Address 0 is a placeholder; the loop below assigns the real addresses.
                DevCommon.Device d = DevCommon.Device.sCreateAddress(mPanel.DeviceType, fdev.DeviceTypeID, address, DevCommon.Device.FAILACTION.NULL);
                if (d != null)
                {
                    xGetDevicesProducts(d); //cache it up
                    OrderProduct prod = xGetProductAndUpdate(fdev.DeviceTypeID, fdev.ProductCode, sens);
                    if (prod != null)
                    {
                        // Addresses run on across entries. An entry with Amount 3 gets 1, 2 and 3,
                        // and a following entry with Amount 2 gets 4 and 5. An Amount of 0 adds
                        // nothing.
                        for (int i = 0; i < fdev.Amount; i++)
                        {
                            address++;
                            d.Address = address;
                            if(!(d is ISounderType)) { sens = 0; } //reset to zero on unconfigued devices (i.e. zmu)
                            Lorletor.SI.LoopCalculator.Device added = new Lorletor.SI.LoopCalculator.Device(address, fdev.DeviceTypeID);
                            added.Count = 1;
                            added.IsSounder = d is ISounderType;
                            added.IsIO = d is IIOType;
                            added.IsZMU = d is IZMUType;
                            OrderProduct.ALARM pulse = OrderProduct.ALARM.Med;
                            if (sens == 0) { pulse = OrderProduct.ALARM.Low; }
                            else if (sens == 1) { pulse = OrderProduct.ALARM.Med; }
                            else if (sens == 2) { pulse = OrderProduct.ALARM.High; }
                            // The length is set to 0 here and assigned after all devices exist.
                            added.UpdateData(0, prod, pulse);
                            added.TypeDesc = d.DeviceTypeName;
                            added.ProductDesc = prod.ID + ": " + prod.Name;
                            // ZMUs are recognised here by type ID, not by the interface checks
                            // above.
                            if (fdev.DeviceTypeID == ZoneMonitorUnit.TYPEID) //is zmu
                            {
                                xUpdateZMUSubDevices(fdev.ExtraProds, fdev.SpurLength, added);
                            }
                            mLoopCalc.Devices.Add(added);
                        }
                    }
                }
            }
            // The to-first length counts only when the loop has at least one device.
            if (mLoopCalc.Devices.Count > 0)
            {
                mLoopCalc.LengthToFirst = loop.LCEstCableLengthToFirst;
            }
            else
            {
                mLoopCalc.LengthToFirst = 0;
            }

            // Length left between the devices. Total 100, first 10 and last 15 leave 75. A
            // negative result is floored at 0.
            int totalLengthWODevAndFirstAndLast = loop.LCEstCableLengthTotal - loop.LCEstCableLengthToFirst - loop.LCEstCableLengthFromLast;
            if (totalLengthWODevAndFirstAndLast < 0) { totalLengthWODevAndFirstAndLast = 0; }
            //split up length evenly between all but the last device, spreading the remainder one at a time
            int testGridLength = 0;
            int testGridPer = 0;
            // Splits the middle length over the gaps between devices. With 76 m and 4 devices (3
            // gaps), each gap gets 25 and 1 m is left over.
            if (mLoopCalc.Devices.Count > 1)
            {
                testGridPer = totalLengthWODevAndFirstAndLast / (mLoopCalc.Devices.Count - 1);
                testGridLength = testGridPer * (mLoopCalc.Devices.Count - 1);
            }
            int testGridRemainder = totalLengthWODevAndFirstAndLast - testGridLength;

            // Hands the leftover out one unit at a time from the front. With 76 m over 4 devices,
            // device 0 gets 26 and devices 1 and 2 get 25. The remainder is always below the gap
            // count, so this loop uses it up.
            for (int i = 0, imax = mLoopCalc.Devices.Count - 1; i < imax; i++)
            {
                mLoopCalc.Devices[i].LengthToNext = testGridPer;
                if (testGridRemainder > 0)
                {
                    testGridRemainder--;
                    mLoopCalc.Devices[i].LengthToNext++;
                }
            }
            if (mLoopCalc.Devices.Count > 0)
            {
                // The last device gets the from-last length plus any remainder. The remainder is
                // non-zero only with a single device: 75 m middle and 15 m last give 90.
                mLoopCalc.Devices[mLoopCalc.Devices.Count - 1].LengthToNext = loop.LCEstCableLengthFromLast + testGridRemainder;
            }
        }
        /// <summary>
        /// Sets the panel-wide limits and the loop limits from the panel product, calculates the
        /// loop on view, then the battery figures and the panel totals. It needs mLoopCalc set and
        /// present in mLoopStats.
        /// </summary>
        private void xCalcThisLoop()
        {
            // Limit for the conventional sounders, from the per-output maximum times the panel's
            // output count. For example, 0.5 across 2 outputs gives 1.0.
            mPanelCalc.MaxCurrentSounders = PanelType.MaxConvSounderCurrent * mPanel.ConventionalSounderOutputs;
            mPanelCalc.MaxBatteryPower = PanelType.PanelBatteryAH;
            mPanelCalc.MaxLoopLength = PanelType.MaxLoopLength;
            mPanelCalc.MaxCurrentPerLoop = PanelType.MaxLoopCurrent;
            xUpdateLoopCalcs(mLoopCalc);
            if (radNormalMode.Checked)
            {
                List<DeviceResult> lresults = mLoopStats[mLoopCalc.Number].Calculate();
                //write the stats to the screen
                decimal spurTmp;
                // Results follow model order, and row i + 1 skips the cable-to-first row. The row
                // check stops writing when the grid was not filled.
                for (int i = 0, imax = lresults.Count; i < imax && (i + 1) < dgvDevices.Rows.Count; i++)
                {
                    // A negative spur drop means there is no spur value, so the device's own drop
                    // is shown. Each cell reads "drop / current", rounded to 2 and 4 places:
                    // 1.2345 and 0.01234 show as "1.23 / 0.0123".
                    spurTmp = lresults[i].SpurVoltageDropIdle < 0 ? lresults[i].VoltageDropIdle : lresults[i].SpurVoltageDropIdle;
                    dgvDevices.Rows[i + 1].Cells[colStatusIdle.Index].Value = string.Format("{0} / {1}", Math.Round(spurTmp, 2), Math.Round(lresults[i].CurrentIdle, 4));
                    spurTmp = lresults[i].SpurVoltageDropAlarm < 0 ? lresults[i].VoltageDropAlarm : lresults[i].SpurVoltageDropAlarm;
                    dgvDevices.Rows[i + 1].Cells[colStatusAlarm.Index].Value = string.Format("{0} / {1}", Math.Round(spurTmp, 2), Math.Round(lresults[i].CurrentAlarm, 4));
                }
            }
            else
            {
                // Estimate mode rebuilds the model devices from settings on every calculation, so
                // edits to estimate rows take effect here.
                xGenerateEstDevicesThisLoop();
                mLoopStats[mLoopCalc.Number].Calculate();
            }
            // The battery inputs are re-read from the combos on each calculation.
            mPanelCalc.BatteryCapacity = BatteryState.Percent;
            mPanelCalc.BatteryStandbyTimeHours = BatteryStandbyTimeState.Hours;
            mPanelCalc.BatteryAlarmTimeMins = BatteryAlarmTimeState.Mins;
            mPanelCalc.AmpsRequirementStandby = this.PanelType.CurrentIdle;
            mPanelCalc.AmpsRequirementAlarm = this.PanelType.CurrentAlarmLow;
            mPanelCalc.NetProdCode = this.PanelType.ID;
            // The panel totals are calculated from every loop's stats control, not only the loop
            // on view.
            List<PnlLoopStats> lnums = new List<PnlLoopStats>();
            foreach (PnlLoopStats l in mLoopStats.Values)
            {
                lnums.Add(l);
            }
            mPanelStats.Calculate(lnums.ToArray());
        }
        /// <summary>
        /// Adds one grid row for an estimate entry, but only when mFillGrid is set. SubType is set
        /// to the configured level so the row's image and name match it, then restored in finally
        /// because the instance may be shared.
        /// </summary>
        private void xAddEstimatedDevice(FireLCEstDevice ed, DevCommon.Device device)
        {
            int backup = device.SubType;
            try
            {
                if (device is ISounderType)
                {
                    try
                    {
                        device.SubType = Convert.ToInt32(ed.Config) + 1; //config added 1 because we want this to be a 1 based value for device level number but subType is zero based
                    }
                    catch
                    {
                        device.SubType = 1; //set to one and not zero because we want default alarm1 and subtypes are zero based
                    }
                }
                if (mFillGrid)
                {
                    ZoneMonitorUnit zmu = device as ZoneMonitorUnit;
                    int rownum = dgvEstDevices.Rows.Add();
                    dgvEstDevices.Rows[rownum].Tag = new EstDevice(device, ed);
                    dgvEstDevices.Rows[rownum].Cells[colEstImage.Name].Value = device.DeviceImage32;
                    dgvEstDevices.Rows[rownum].Cells[colEstType.Name].Value = device.DeviceTypeName;
                    dgvEstDevices.Rows[rownum].Cells[colEstCount.Name].Style.BackColor = Color.LightYellow;
                    dgvEstDevices.Rows[rownum].Cells[colEstEdit.Name].Style.BackColor = Color.LightYellow;
                    DataGridViewDisableButtonCell bce = (DataGridViewDisableButtonCell)dgvEstDevices.Rows[rownum].Cells[colEstEdit.Name];
                    if (zmu == null)
                    {
                        bce.VisableButton = false;
                    }
                    else
                    {
                        bce.VisableButton = true;
                        bce.Value = Resources.Edit;
                    }
                    dgvEstDevices.Rows[rownum].Cells[colEstCount.Name].Value = ed.Amount.ToString();
                    List<OrderProduct> products = xGetDevicesProducts(device);
                    dgvEstDevices.Rows[rownum].Cells[colEstProd.Name].Style.BackColor = Color.LightYellow;
                    DataGridViewComboBoxCell c = (DataGridViewComboBoxCell)dgvEstDevices.Rows[rownum].Cells[colEstProd.Name];
                    c.ValueType = typeof(string);
                    foreach (OrderProduct p in products)
                    {
                        // Estimate rows show "ProductID: Name", unlike the ID used in normal rows.
                        // dgvEstDevices_CellEndEdit turns the text back into a code with
                        // FireDefines.sProductCode.
                        int id = c.Items.Add(p.ProductID + ": " + p.Name);
                        if (p.ID.Equals(ed.ProductCode, StringComparison.InvariantCultureIgnoreCase))
                        {
                            c.Value = c.Items[id];
                        }
                    }
                    if (products.Count == 0)
                    {
                        XMLProduct np = new XMLProduct.NoProduct();
                        c.Items.Add(np.ID + ": " + np.Name);
                    }
                    if (c.Value == null && c.Items.Count > 0) { c.Value = c.Items[0]; }
                    List<string> options = xGetEstConfigOptions(device);
                    dgvEstDevices.Rows[rownum].Cells[colEstConfig.Name].Style.BackColor = Color.LightYellow;
                    DataGridViewComboBoxCell cf = (DataGridViewComboBoxCell)dgvEstDevices.Rows[rownum].Cells[colEstConfig.Name];
                    cf.ValueType = typeof(string);
                    foreach (string op in options)
                    {
                        cf.Items.Add(op);
                    }
                    int c3;
                    // Config is used as an index into the options. "2" on a sounder selects High.
                    // "1" on a device with the single no-options entry is out of range and falls
                    // back to the first entry.
                    if (ed.Config != null && int.TryParse(ed.Config, out c3) && c3 < cf.Items.Count)
                    {
                        cf.Value = cf.Items[c3];
                    }
                    if (cf.Value == null && cf.Items.Count > 0) { cf.Value = cf.Items[0]; }
                }
            }
            finally
            {
                device.SubType = backup;
            }
        }
        /// <summary>
        /// The Low, Med, High order gives indexes 0, 1 and 2, matching the numbers stored in Config
        /// and read in dgvEstDevices_CellEndEdit.
        /// </summary>
        private List<string> xGetEstConfigOptions(DevCommon.Device device)
        {
            List<string> options = new List<string>();
            if (device is ISounderType)
            {
                options.Add(Resources.VolumeLow);
                options.Add(Resources.VolumeMed);
                options.Add(Resources.VolumeHigh);
            }
            else
            {
                options.Add(Resources.NoOptions);
            }
            return options;
        }
        /// <summary>
        /// The caption gains the lblBS5839 text only when all three battery selections conform. It
        /// is always rebuilt from mOrigName.
        /// </summary>
        private void xVerifyBS5839Conforming()
        {
            if (BatteryState.Conforms && BatteryAlarmTimeState.Conforms && BatteryStandbyTimeState.Conforms)
            {
                grpPanelConfig.Text = string.Format(Lorletor.SI.Fire.Properties.Resources.GenericTextValue, mOrigName, lblBS5839.Text);
            }
            else
            {
                grpPanelConfig.Text = mOrigName;
            }
        }
        #endregion
        #region FORM EVENT HANDLERS
        private void cboCableType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The guard stops this handler when the CableType setter calls it directly.
            if (!mSaveChanges) { return; }
            Cable cable = CableType;
            if (cable == null) { return; }
            mSaveChanges = false;
            // Set with the guard off so numImpedance_ValueChanged does not run while the cable is
            // being synced.
            numImpedance.Value = cable.Impedance;
            this.CableType = cable;
            mSaveChanges = true;
            xSaveCableToDB(cable);
            xDoEnables();
            xCalcThisLoop();
        }
        private void numImpedance_ValueChanged(object sender, EventArgs e)
        {
            if (!mSaveChanges) { return; }
            Cable cable = CableType;
            if (cable == null) { return; }
            // Changes the impedance on the selected list item itself. The setter below then calls
            // cboCableType_SelectedIndexChanged with the guard on, so saving and recalculation run
            // there as well as below.
            cable.Impedance = Convert.ToDecimal(numImpedance.Value);
            this.CableType = cable;
            xSaveCableToDB(cable);
            xDoEnables();
            xCalcThisLoop();
        }
        private void cboLoop_SelectedIndexChanged(object sender, EventArgs e)
        {
            // This is the second pass of SelectLoop(Loop), where the combo already matches and the
            // loop is rebuilt.
            SelectLoop(cboLoop.SelectedItem as Loop);
        }
        /// <summary>
        /// Tells a device row from the cable-to-first row by its Tag. It parses the length and cuts
        /// the product text down to its ID, then updates settings, model and total box, and
        /// recalculates.
        /// </summary>
        private void dgvDevices_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (!mSaveChanges) { return; }
            if (e.RowIndex < 0 || e.ColumnIndex < 0) { return; }
            FireDevice ds = dgvDevices.Rows[e.RowIndex].Tag as FireDevice;
            FireLoop loopSettings = dgvDevices.Rows[e.RowIndex].Tag as FireLoop;
            try
            {
                // Row 0 has no type ID value, and Convert.ToInt32 turns null into 0.
                int typeid = Convert.ToInt32(dgvDevices.Rows[e.RowIndex].Cells[colTypeID.Name].Value);
                int address = ds != null ? Convert.ToInt32(dgvDevices.Rows[e.RowIndex].Cells[colAddress.Name].Value) : 0;
                string prod = dgvDevices.Rows[e.RowIndex].Cells[colProduct.Name].Value as string;
                int sens = Convert.ToInt32(dgvDevices.Rows[e.RowIndex].Cells[colSensitivity.Name].Value);
                int toNext;
                // Non-numeric or negative input such as "abc" or "-5" is written back as "0".
                if (!int.TryParse(dgvDevices.Rows[e.RowIndex].Cells[colLengthToNext.Name].Value as string, out toNext) || toNext < 0)
                {
                    dgvDevices.Rows[e.RowIndex].Cells[colLengthToNext.Name].Value = (toNext = 0).ToString();
                }
                if (prod != null)
                {
                    // "ABC: Name" becomes "ABC". Text with a leading colon or no colon is kept
                    // whole.
                    int ind = prod.IndexOf(':');
                    if (ind > 0) { prod = prod.Substring(0, ind); }
                }
                if (ds != null) //a device row - device does not get set on cable to first row
                {
                    ds.LCProductCode = prod;
                    ds.LCCableLengthToNext = toNext;
                    OrderProduct product = xGetProductAndUpdate(typeid, prod, sens);
                    OrderProduct.ALARM pulse = OrderProduct.ALARM.Med;
                    if (sens == 0) { pulse = OrderProduct.ALARM.Low; }
                    else if (sens == 1) { pulse = OrderProduct.ALARM.Med; }
                    else if (sens == 2) { pulse = OrderProduct.ALARM.High; }
                    int dist = 0;
                    // The total box is then shifted by toNext minus the dist value
                    // UpdateDeviceData hands back.
                    mLoopCalc.UpdateDeviceData(address, toNext, product, pulse, ref dist);
                    xOffsetTotalLength(toNext - dist);
                    // An edit to the last row also updates the from-last box. numLen_ValueChanged
                    // returns at once in normal mode.
                    if (e.RowIndex == dgvDevices.Rows.Count - 1) //last row
                    {
                        numLenLast.Value = toNext;
                    }
                }
                else if (loopSettings != null) //cable to first row
                {
                    loopSettings.LCCableLengthToFirst = toNext;
                    int curLenFirst = mLoopCalc.LengthToFirst;
                    mLoopCalc.LengthToFirst = toNext;
                    // Changing to-first from 10 to 25 raises the total by 15.
                    xOffsetTotalLength(toNext - curLenFirst);
                    numLenFirst.Value = toNext;
                }
            }
            catch (Exception theError)
            {
                MessageBox.Show(this, theError.Message, Lorletor.SI.Fire.Properties.Resources.GeneralError);
                // A failed edit resets the edited cell to 0, and the calculation below still runs.
                dgvDevices.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = 0;
            }
            xCalcThisLoop();
        }
        /// <summary>
        /// Acts only on visible buttons in the Options column. A ZMU row edits a clone in DlgZMU;
        /// on OK the clone is copied back, the spur devices of the model device at that address are
        /// rebuilt, and the loop is recalculated.
        /// </summary>
        private void dgvDevices_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex != colOptions.Index) { return; }
            if (e.RowIndex < 0 || e.ColumnIndex < 0) { return; }
            DataGridViewDisableButtonCell cell = dgvDevices.Rows[e.RowIndex].Cells[e.ColumnIndex] as DataGridViewDisableButtonCell;
            if (!cell.VisableButton) { return; }
            FireDevice ds = dgvDevices.Rows[e.RowIndex].Tag as FireDevice;
            FireLoop loopSettings = mSettings.FindLoop(mLoopCalc.Number);
            int typeid = Convert.ToInt32(dgvDevices.Rows[e.RowIndex].Cells[colTypeID.Name].Value);
            int address = Convert.ToInt32(dgvDevices.Rows[e.RowIndex].Cells[colAddress.Name].Value);
            if (typeid == ZoneMonitorUnit.TYPEID && ds != null)
            {
                try
                {
                    FireDevice temp = ds.Clone() as FireDevice;
                    using (DlgZMU dlg = new DlgZMU(mPanel, mSettings, loopSettings, temp, null))
                    {
                        if (dlg.ShowDialog(this) == DialogResult.OK)
                        {
                            ds.CopyFrom(temp);
                            Lorletor.SI.LoopCalculator.Device zmuToUpdate = xGetDeviceByAddress(address);
                            if (zmuToUpdate != null)
                            {
                                xUpdateZMUSubDevices(ds.LCExtraProds, ds.LCSpurLength, zmuToUpdate);
                            }
                            xCalcThisLoop();
                        }
                    }
                }
                catch (Exception theError)
                {
                    MessageBox.Show(theError.Message);
                }
            }
        }
        /// <summary>
        /// Spreads the total length over the rows in normal mode. Each change goes through
        /// dgvDevices_CellEndEdit, so settings, model and total stay in step, and each call
        /// recalculates.
        /// </summary>
        private void btUpdateAndyMethod_Click(object sender, EventArgs e)
        {
            if (dgvDevices.Rows.Count < 2) { return; }
            if (MessageBox.Show(this, Resources.UpdateLengthsMsg, Resources.PleaseConfirm, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel) { return; }
            // First plus last may not exceed the total, because the middle rows cannot take a
            // negative share.
            if (numLenFirst.Value + numLenLast.Value > numLenTotal.Value)
            {
                MessageBox.Show(this, Resources.FirstNLastTooBig, Lorletor.SI.Fire.Properties.Resources.GeneralError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            decimal baseLength = numLenTotal.Value;
            dgvDevices.Rows[0].Cells[colLengthToNext.Name].Value = numLenFirst.Value.ToString();
            dgvDevices_CellEndEdit(sender, new DataGridViewCellEventArgs(colLengthToNext.Index, 0));
            dgvDevices.Rows[dgvDevices.Rows.Count - 1].Cells[colLengthToNext.Name].Value = numLenLast.Value.ToString();
            dgvDevices_CellEndEdit(sender, new DataGridViewCellEventArgs(colLengthToNext.Index, dgvDevices.Rows.Count - 1));
            // The length left for the middle rows. Total 100, first 10 and last 15 leave 75.
            decimal rem = baseLength - numLenFirst.Value - numLenLast.Value;
            // The middle rows are 1 to Rows.Count - 2. With row 0 and four device rows that is 3
            // rows, and the last device row keeps the from-last value.
            int count = dgvDevices.Rows.Count - 2;
            // Whole-number share per middle row: 77 over 3 rows gives 25, leaving 2 for the
            // remainder pass.
            decimal eachDev = count > 0 ? (int)rem / count : 0;
            decimal total = 0;
            for (int i = 1, imax = dgvDevices.Rows.Count - 1; i < imax; i++)
            {
                total += eachDev;
                dgvDevices.Rows[i].Cells[colLengthToNext.Name].Value = eachDev.ToString();
                dgvDevices_CellEndEdit(sender, new DataGridViewCellEventArgs(colLengthToNext.Index, i));
            }
            //total is now the total of all devices plus\minus the remainder
            if (total < rem)
            {
                decimal remainder = rem - total;
                // With only one device row there are no middle rows. The remainder is split
                // between the first and last rows, and the last takes the odd unit: 70 left gives
                // first +35 and last +35, 71 gives +35 and +36.
                if (dgvDevices.Rows.Count == 2)
                {
                    //split evenly between first and last
                    int extra = (int)remainder % 2;
                    remainder = (int)remainder / 2;
                    dgvDevices.Rows[0].Cells[colLengthToNext.Name].Value = (numLenFirst.Value + remainder).ToString();
                    dgvDevices_CellEndEdit(sender, new DataGridViewCellEventArgs(colLengthToNext.Index, 0));
                    dgvDevices.Rows[dgvDevices.Rows.Count - 1].Cells[colLengthToNext.Name].Value = (numLenLast.Value + remainder + extra).ToString();
                    dgvDevices_CellEndEdit(sender, new DataGridViewCellEventArgs(colLengthToNext.Index, dgvDevices.Rows.Count - 1));
                }
                else
                {
                    //while there is a remainder put one additional foot on each device (starting with the first and then to the last)
                    int count2 = 1;
                    // Adds one unit per pass, cycling through rows 1 to Rows.Count - 2. With 2
                    // left over and 3 middle rows, rows 1 and 2 each gain 1.
                    while (remainder-- > 0)
                    {
                        decimal tmp;
                        if (!decimal.TryParse(dgvDevices.Rows[count2].Cells[colLengthToNext.Name].Value as string, out tmp))
                        {
                            tmp = eachDev;
                        }
                        tmp++;
                        dgvDevices.Rows[count2].Cells[colLengthToNext.Name].Value = tmp.ToString();
                        dgvDevices_CellEndEdit(sender, new DataGridViewCellEventArgs(colLengthToNext.Index, count2));
                        if (++count2 >= dgvDevices.Rows.Count - 1) { count2 = 1; }
                    }
                }
            }
            // Puts the total box back to the requested total after the per-row offsets applied
            // during the edits.
            xDisplayTotalLength((int)baseLength);
        }
        /// <summary>
        /// The dialog edits a clone of the settings. Only on OK is it copied back, the panel's
        /// conventional sounder list rebuilt and the loop recalculated. Exceptions are shown in a
        /// message box.
        /// </summary>
        private void btConvSounders_Click(object sender, EventArgs e)
        {
            try
            {
                FireSettings temp = mSettings.Clone() as FireSettings;
                using (DlgConvSounders dlg = new DlgConvSounders(mPanel, temp))
                {
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                    {
                        mSettings.CopyFrom(temp);
                        xUpdateConvSounderDevices();
                        xCalcThisLoop();
                    }
                }
            }
            catch (Exception theError)
            {
                MessageBox.Show(theError.Message);
            }
        }
        /// <summary>
        /// Same pattern for each battery combo: sync the model through the setter with the guard
        /// off, save, refresh the caption and enables, then recalculate.
        /// </summary>
        private void cboBatteryCap_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!mSaveChanges) { return; }
            BatteryCap bat = BatteryState;
            if (bat == null) { return; }
            mSaveChanges = false;
            this.BatteryState = bat;
            mSaveChanges = true;
            xSaveBatToDB(bat);
            xDoEnables();
            xCalcThisLoop();
        }
        /// <summary>
        /// The product sets the limits for every loop, so each loop except the one on view is
        /// rebuilt without its grid, then the viewed loop is reselected with its grid. Viewing loop
        /// 2 of 3, loops 3 and 1 are rebuilt first, then 2.
        /// </summary>
        private void cboPanelProd_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!mSaveChanges) { return; }
            OrderProduct prod = this.PanelType;
            if (prod == null) { return; }
            mSaveChanges = false;
            this.PanelType = prod;
            mSaveChanges = true;
            xSaveProdToDB(prod);
            int firstLn = mLoopCalc == null ? 1 : mLoopCalc.Number;
            mFillGrid = false;
            for (int i = mPanelCalc.Loops.Count - 1; i >= 0; i--)
            {
                if (mPanelCalc.Loops[i] != mLoopCalc)
                {
                    SelectLoop(mPanelCalc.Loops[i]);
                }
            }
            mFillGrid = true;
            SelectLoop(firstLn);
            xDoEnables();
            xCalcThisLoop();
        }
        /// <summary>
        /// Same pattern, for the standby time in hours.
        /// </summary>
        private void cboStandByTime_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!mSaveChanges) { return; }
            BatteryStandbyTime bat = BatteryStandbyTimeState;
            if (bat == null) { return; }
            mSaveChanges = false;
            BatteryStandbyTimeState = bat;
            mSaveChanges = true;
            xSaveStandbyTimeToDB(bat);
            xDoEnables();
            xCalcThisLoop();
        }
        /// <summary>
        /// Same pattern, for the alarm time in minutes.
        /// </summary>
        private void cboAlarmTime_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!mSaveChanges) { return; }
            BatteryAlarmTime bat = BatteryAlarmTimeState;
            if (bat == null) { return; }
            mSaveChanges = false;
            BatteryAlarmTimeState = bat;
            mSaveChanges = true;
            xSaveAlarmTimeToDB(bat);
            xDoEnables();
            xCalcThisLoop();
        }
        private void radNormalMode_CheckedChanged(object sender, EventArgs e)
        {
            // Both radios raise CheckedChanged on a switch, so this handler acts only for the one
            // that became checked.
            if (!mSaveChanges) { return; }
            if (!radNormalMode.Checked) { return; }
            mSaveChanges = false;
            xSwitchToNormalMode();
            int firstLn = mLoopCalc == null ? 1 : mLoopCalc.Number;
            mFillGrid = false;
            // SelectLoop reads the radio's state, not the saved mode, so the mode can be saved
            // after the reload.
            for (int i = mPanelCalc.Loops.Count - 1; i >= 0; i--)
            {
                if (mPanelCalc.Loops[i] != mLoopCalc)
                {
                    SelectLoop(mPanelCalc.Loops[i]);
                }
            }
            mFillGrid = true;
            SelectLoop(firstLn);
            mSaveChanges = true;
            xSaveMode((int)FireSettings.LCMODE.UseReal);
            xDoEnables();
            xCalcThisLoop();
        }
        /// <summary>
        /// Adds a settings entry for the chosen type with Amount 1 and no product or config. Its
        /// row then defaults both combos to their first entries. xCalcThisLoop expands the entry
        /// into model devices.
        /// </summary>
        private void btAddEstDevice_Click(object sender, EventArgs e)
        {
            DlgAddEstDevice dlg = new DlgAddEstDevice(mPanelDeviceCache.Values.ToList());
            if (dlg.ShowDialog(this) != DialogResult.OK) { return; }
            FireLoop loop = mSettings.FindLoop(mLoopCalc.Number);
            if (loop == null) { return; }
            FireLCEstDevice important = new FireLCEstDevice();
            important.DeviceTypeID = dlg.Selected.TypeID;
            important.Amount = 1;
            loop.LCEstDevices.Add(important);
            xAddEstimatedDevice(important, dlg.Selected);
            xDoEnables();
            xCalcThisLoop();
        }
        /// <summary>
        /// Uses the row of the first selected cell, removes the entry from both the loop settings
        /// and the grid, and recalculates.
        /// </summary>
        private void btDeleteEstDevice_Click(object sender, EventArgs e)
        {
            if (dgvEstDevices.SelectedCells.Count == 0) { return; }
            int row = dgvEstDevices.SelectedCells[0].RowIndex;
            FireLCEstDevice fdev = (dgvEstDevices.Rows[row].Tag as EstDevice).Settings;
            if (fdev == null) { return; }
            FireLoop loop = mSettings.FindLoop(mLoopCalc.Number);
            if (loop == null) { return; }
            loop.LCEstDevices.Remove(fdev);
            dgvEstDevices.Rows.Remove(dgvEstDevices.Rows[row]);
            xDoEnables();
            xCalcThisLoop();
        }
        private void radEstMode_CheckedChanged(object sender, EventArgs e)
        {
            // Mirror of radNormalMode_CheckedChanged for estimate mode.
            if (!mSaveChanges) { return; }
            if (!radEstMode.Checked) { return; }
            mSaveChanges = false;
            xSwitchToEstMode();
            int firstLn = mLoopCalc == null ? 1 : mLoopCalc.Number;
            mFillGrid = false;
            for (int i = mPanelCalc.Loops.Count - 1; i >= 0; i--)
            {
                if (mPanelCalc.Loops[i] != mLoopCalc)
                {
                    SelectLoop(mPanelCalc.Loops[i]);
                }
            }
            mFillGrid = true;
            SelectLoop(firstLn);
            mSaveChanges = true;
            xSaveMode((int)FireSettings.LCMODE.UseEst);
            xDoEnables();
            xCalcThisLoop();
        }
        /// <summary>
        /// Turns the config text into level 0, 1 or 2, with any other text such as the no-options
        /// entry giving 0. It clamps the count and maps the product text to a code, then writes all
        /// three into the entry. SubType is set only so the image refreshes, and is restored in
        /// finally.
        /// </summary>
        private void dgvEstDevices_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (!mSaveChanges) { return; }
            if (e.RowIndex < 0 || e.ColumnIndex < 0) { return; }
            EstDevice row = dgvEstDevices.Rows[e.RowIndex].Tag as EstDevice;
            if (row == null) { return; }
            int backup = row.Device.SubType;
            try
            {
                string prod = dgvEstDevices.Rows[e.RowIndex].Cells[colEstProd.Name].Value as string;
                int sense = 0;
                string sensestr = dgvEstDevices.Rows[e.RowIndex].Cells[colEstConfig.Name].Value as string;
                if (sensestr.Equals(Resources.VolumeLow, StringComparison.InvariantCultureIgnoreCase)) { sense = 0; }
                else if (sensestr.Equals(Resources.VolumeMed, StringComparison.InvariantCultureIgnoreCase)) { sense = 1; }
                else if (sensestr.Equals(Resources.VolumeHigh, StringComparison.InvariantCultureIgnoreCase)) { sense = 2; }
                //doesnt apply here but some future device some where might need it to be sensetive when dynamic is changed
                row.Device.SubType = sense + 1;
                dgvEstDevices.Rows[e.RowIndex].Cells[colEstImage.Index].Value = row.Device.DeviceImage32;
                int count;
                if (!int.TryParse(dgvEstDevices.Rows[e.RowIndex].Cells[colEstCount.Name].Value as string, out count))
                {
                    dgvEstDevices.Rows[e.RowIndex].Cells[colEstCount.Name].Value = (count = 0).ToString();
                }
                // "-3" becomes 0 and "2500" becomes 2000.
                int cap = Maths.sCap(count, 0, MAX_EST_DEVICES);
                if (cap != count)
                {
                    dgvEstDevices.Rows[e.RowIndex].Cells[colEstCount.Name].Value = (count = cap).ToString();
                }
                if (prod != null)
                {
                    prod = FireDefines.sProductCode(prod, ((DataGridViewComboBoxCell)dgvEstDevices.Rows[e.RowIndex].Cells[colEstProd.Name]).Items, xGetDevicesProducts(row.Device));
                }
                row.Settings.ProductCode = prod;
                row.Settings.Config = sense.ToString();
                row.Settings.Amount = count;
            }
            catch (Exception theError)
            {
                MessageBox.Show(this, theError.Message, Lorletor.SI.Fire.Properties.Resources.GeneralError);
                dgvEstDevices.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = 0;
            }
            finally
            {
                row.Device.SubType = backup;
            }
            xDoEnables();
            xCalcThisLoop();
        }
        /// <summary>
        /// Estimate mode only. When first plus last exceed the total, the total is raised to their
        /// sum with the guard off: first 30 and last 40 with total 50 give 70. All three values are
        /// then saved for the loop on view.
        /// </summary>
        private void numLen_ValueChanged(object sender, EventArgs e)
        {
            if (!mSaveChanges) { return; }
            if (!radEstMode.Checked) { return; }
            if (numLenFirst.Value + numLenLast.Value > numLenTotal.Value)
            {
                mSaveChanges = false;
                numLenTotal.Value = numLenFirst.Value + numLenLast.Value;
                mSaveChanges = true;
            }
            FireLoop loop = mSettings.FindLoop(mLoopCalc.Number);
            if (loop == null) { return; }
            loop.LCEstCableLengthToFirst = (int)numLenFirst.Value;
            loop.LCEstCableLengthFromLast = (int)numLenLast.Value;
            loop.LCEstCableLengthTotal = (int)numLenTotal.Value;
            xDoEnables();
            xCalcThisLoop();
        }
        /// <summary>
        /// Same pattern, for the per-loop LED count.
        /// </summary>
        private void cboLEDsIlluminated_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!mSaveChanges) { return; }
            LEDsIlluminated bat = LEDsIlluminatedState;
            if (bat == null) { return; }
            mSaveChanges = false;
            LEDsIlluminatedState = bat;
            mSaveChanges = true;
            xSaveLEDIlluminatedToDB(bat);
            xDoEnables();
            xCalcThisLoop();
        }
        /// <summary>
        /// Keeps the results pane at a fixed width, 266 px in English mode and 350 px otherwise, by
        /// moving the splitter. At or below that width the splitter is left alone.
        /// </summary>
        private void PnlLoopCalc_Resize(object sender, EventArgs e)
        {
            if (Lorletor.SI.Common.Defines.EnglishMode)
            {
                if (this.Width > 266)
                {
                    splitContainer1.SplitterDistance = this.Width - 266;
                }
            }
            else
            {
                if (this.Width > 350)
                {
                    splitContainer1.SplitterDistance = this.Width - 350;
                }
            }
        }
        /// <summary>
        /// Same clone-then-copy pattern as btConvSounders_Click, here rebuilding the auxiliary
        /// boards.
        /// </summary>
        private void btAuxBoards_Click(object sender, EventArgs e)
        {
            try
            {
                FireSettings temp = mSettings.Clone() as FireSettings;
                using (DlgAuxBoards dlg = new DlgAuxBoards(mPanel, temp))
                {
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                    {
                        mSettings.CopyFrom(temp);
                        xUpdateAuxBoards();
                        xCalcThisLoop();
                    }
                }
            }
            catch (Exception theError)
            {
                MessageBox.Show(theError.Message);
            }
        }
        /// <summary>
        /// Acts only on the visible Edit button of a ZMU estimate row. The entry is edited as a
        /// clone and copied back on OK. The recalculation rebuilds the spur devices through
        /// xGenerateEstDevicesThisLoop.
        /// </summary>
        private void dgvEstDevices_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex != colEstEdit.Index) { return; }
            if (e.RowIndex < 0 || e.ColumnIndex < 0) { return; }
            DataGridViewDisableButtonCell cell = dgvEstDevices.Rows[e.RowIndex].Cells[e.ColumnIndex] as DataGridViewDisableButtonCell;
            if (!cell.VisableButton) { return; }
            EstDevice row = dgvEstDevices.Rows[e.RowIndex].Tag as EstDevice;
            if (row == null) { return; }
            FireLoop loopSettings = mSettings.FindLoop(mLoopCalc.Number);
            if (loopSettings == null) { return; }
            if (row.Device.TypeID == ZoneMonitorUnit.TYPEID) //zmu
            {
                try
                {
                    FireLCEstDevice fdev = row.Settings.Clone() as FireLCEstDevice;
                    using (DlgZMU dlg = new DlgZMU(mPanel, mSettings, loopSettings, null, fdev))
                    {
                        if (dlg.ShowDialog(this) == DialogResult.OK)
                        {
                            row.Settings.CopyFrom(fdev);
                            xCalcThisLoop();
                        }
                    }
                }
                catch (Exception theError)
                {
                    MessageBox.Show(theError.Message);
                }
            }
        }
        /// <summary>
        /// After DlgDistribute returns OK, every loop is rebuilt from settings in the same way as a
        /// mode change, ending with the loop that was on view.
        /// </summary>
        private void btSpread_Click(object sender, EventArgs e)
        {
            FireLoop temp2 = mSettings.FindLoop(mLoopCalc.Number);
            if (temp2 == null) { return; }
            try
            {
                FireLoop temp = temp2.Clone() as FireLoop;
                using (DlgDistribute dlg = new DlgDistribute(mPanel, this.PanelType, temp, mSettings))
                {
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                    {
                        int firstLn = mLoopCalc == null ? 1 : mLoopCalc.Number;
                        mFillGrid = false;
                        for (int i = mPanelCalc.Loops.Count - 1; i >= 0; i--)
                        {
                            if (mPanelCalc.Loops[i] != mLoopCalc)
                            {
                                SelectLoop(mPanelCalc.Loops[i]);
                            }
                        }
                        mFillGrid = true;
                        SelectLoop(firstLn);
                        mSaveChanges = true;
                        xDoEnables();
                        xCalcThisLoop();
                    }
                }
            }
            catch (Exception theError)
            {
                MessageBox.Show(theError.Message);
            }
        }
        /// <summary>
        /// Same clone-then-copy pattern, here rebuilding the accessories list.
        /// </summary>
        private void btAccessories_Click(object sender, EventArgs e)
        {
            try
            {
                FireSettings temp = mSettings.Clone() as FireSettings;
                using (DlgAccessories dlg = new DlgAccessories(mPanel, temp))
                {
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                    {
                        mSettings.CopyFrom(temp);
                        xUpdateAccessories();
                        xCalcThisLoop();
                    }
                }
            }
            catch (Exception theError)
            {
                MessageBox.Show(theError.Message);
            }
        }
        #endregion
    }
}
