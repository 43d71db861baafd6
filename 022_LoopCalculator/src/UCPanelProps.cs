/*
 * A WinForms control for editing one panel of a quote: its product, battery capacity, standby
 * hours, alarm minutes and desired loop count. SetSettings stores the shared quote, the panel
 * (edited in place) and a clone of it as a baseline, then RefreshSettings copies the values into
 * the controls. While it does, mIgnoreChanges is set so the selection events do not write back.
 * Every edit runs data_Changed, which copies all control values into the panel and, when the
 * product changes, moves one unlooped quantity from the old product entry to the new one. It then
 * takes a new baseline and raises events. The fix button adds or trims loops until their count
 * matches the desired count.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Lorletor.SI.LoopCalculator;
using LoopCalculator.Properties;

namespace LoopCalculator
{
    public class UCPanelProps : UserControl, IEditableProperties
    {
        /// <summary>
        /// A choice in the capacity list; ToString fills a resource format with Percent, so the
        /// combo box shows that text.
        /// </summary>
        protected class BatteryCap
        {
            public readonly int Percent;
            public readonly bool Conforms;
            public BatteryCap(int percent, bool conforms)
            {
                Percent = percent;
                Conforms = conforms;
            }
            public override string ToString()
            {
                return string.Format(Resources.BatteryCap, Percent);
            }
        }
        /// <summary>
        /// A choice in the standby list, shown through the same resource-format pattern, using
        /// Hours.
        /// </summary>
        protected class BatteryStandbyTime
        {
            public readonly int Hours;
            public readonly bool Conforms;
            public BatteryStandbyTime(int hours, bool conforms)
            {
                Hours = hours;
                Conforms = conforms;
            }
            public override string ToString()
            {
                return string.Format(Resources.BatteryStandbyTime, Hours);
            }
        }
        /// <summary>
        /// A choice in the alarm list, shown through the same resource-format pattern, using Mins.
        /// </summary>
        protected class BatteryAlarmTime
        {
            public readonly int Mins;
            public readonly bool Conforms;
            public BatteryAlarmTime(int mins, bool conforms)
            {
                Mins = mins;
                Conforms = conforms;
            }
            public override string ToString()
            {
                return string.Format(Resources.BatteryAlarmTime, Mins);
            }
        }

        /// <summary>
        /// The quote whose Products list gains or loses unlooped quantities when this panel's
        /// product changes.
        /// </summary>
        private QuoteSettings mSettingsAll;
        private QuoteSettings.Panel mSettingsPanel;
        /// <summary>
        /// A snapshot of the panel as last applied; data_Changed compares its ID against the
        /// current one to detect a product switch.
        /// </summary>
        private QuoteSettings.Panel mSettingsPanelOrig;
        /// <summary>
        /// Set while code is changing controls, so the change events this raises return early from
        /// data_Changed instead of writing half-set values back.
        /// </summary>
        private bool mIgnoreChanges;

        private readonly IUCPanelsLoops mParent;

        private IContainer components;
        private ComboBox cboPanelProd;
        private Label lblPanelProd;
        private ComboBox cboBatCap;
        private Label lblBatCap;
        private ComboBox cboBatStandby;
        private Label lblBatStandby;
        private ComboBox cboBatAlarm;
        private Label lblBatAlarm;
        private GroupBox grpLoopMismatch;
        private Label lblLoopMismatch;
        private Button btFixLoops;
        private NumericUpDown numLoops;
        private Label lblDesiredLoops;

        public event DlgMain.SettingsEvent OnStructureChange;
        public event DlgMain.SettingsEvent OnCalculationRequired;
        public event DlgMain.SettingsEventParam OnSettingsChanged;

        /// <summary>
        /// The lists are filled before RefreshSettings runs, because its null branch sets
        /// SelectedIndex 0, and that throws on an empty list. No panel is set yet, so the controls
        /// only get defaults.
        /// </summary>
        public UCPanelProps(IUCPanelsLoops parent)
        {
            mParent = parent;
            InitializeComponent();
            cboPanelProd.Items.AddRange(Program.Panels);
            cboBatCap.Items.Clear();
            cboBatCap.Items.Add(new BatteryCap(80, true));
            cboBatCap.Items.Add(new BatteryCap(90, false));
            cboBatStandby.Items.Clear();
            cboBatStandby.Items.Add(new BatteryStandbyTime(24, true));
            cboBatStandby.Items.Add(new BatteryStandbyTime(30, true));
            cboBatStandby.Items.Add(new BatteryStandbyTime(48, true));
            cboBatStandby.Items.Add(new BatteryStandbyTime(72, true));
            cboBatAlarm.Items.Clear();
            // Gives twelve entries, 5 to 60 minutes; Conforms is false for 5 to 25 and true from
            // 30 upward.
            for(int i=5; i<=60; i+=5)
            {
                cboBatAlarm.Items.Add(new BatteryAlarmTime(i, i>=30));
            }
            RefreshSettings();
        }

        /// <summary>
        /// With no panel, it disables the control and picks the first entry of each list, which
        /// needs Program.Panels to be non-empty. With a panel, it selects entries by value (product
        /// ID ignoring case). A value with no matching entry leaves the previous selection in
        /// place.
        /// </summary>
        public void RefreshSettings()
        {
            if(mSettingsPanel==null)
            {
                try
                {
                    mIgnoreChanges = true;
                    Enabled = false;

                    cboPanelProd.SelectedIndex = 0;
                    // The loop range depends on the selected product, so it must be set after the
                    // product selection.
                    xSetLoopRangeBySelected();

                    cboBatCap.SelectedIndex = 0;
                    cboBatStandby.SelectedIndex = 0;
                    cboBatAlarm.SelectedIndex = 0;
                }
                finally { mIgnoreChanges = false; }
                xDoDisables();
                return;
            }
            try 
            { 
                mIgnoreChanges = true;
                Enabled = true;

                foreach(OrderProduct p in cboPanelProd.Items)
                {
                    if(p.ID.Equals(mSettingsPanel.ID, StringComparison.InvariantCultureIgnoreCase))
                    {
                        cboPanelProd.SelectedItem = p;
                        break;
                    }
                }

                xSetLoopRangeBySelected();

                foreach (BatteryCap p in cboBatCap.Items)
                {
                    if(p.Percent == mSettingsPanel.BatteryCapacity)
                    {
                        cboBatCap.SelectedItem = p;
                        break;
                    }
                }
                foreach (BatteryStandbyTime p in cboBatStandby.Items)
                {
                    if (p.Hours == mSettingsPanel.BatteryStandbyHours)
                    {
                        cboBatStandby.SelectedItem = p;
                        break;
                    }
                }
                foreach (BatteryAlarmTime p in cboBatAlarm.Items)
                {
                    if (p.Mins == mSettingsPanel.BatteryAlarmMins)
                    {
                        cboBatAlarm.SelectedItem = p;
                        break;
                    }
                }

                xDoDisables();
            }
            finally { mIgnoreChanges = false; }
        }

        /// <summary>
        /// The clone is the baseline for product-change detection; passing null clears the editor
        /// back to its disabled default state.
        /// </summary>
        public void SetSettings(QuoteSettings all, QuoteSettings.Panel panel)
        {
            mSettingsAll = all;
            mSettingsPanel = panel;
            mSettingsPanelOrig = (panel!=null) ? panel.Clone() as QuoteSettings.Panel : null;
            RefreshSettings();
        }

        private void xDoDisables()
        {
            if(mSettingsPanel == null)
            {
                grpLoopMismatch.Visible = false;
            }
            else
            {
                // Shows the fix group whenever the actual loop count differs from the desired
                // count, for example 6 loops against 4 desired.
                grpLoopMismatch.Visible = mSettingsPanel.Loops.Count != mSettingsPanel.DesiredLoops;
            }
        }

        /// <summary>
        /// Maximum is always assigned before Value, because NumericUpDown rejects a value outside
        /// its range. Setting Value raises ValueChanged, so callers keep mIgnoreChanges set. With a
        /// panel, the maximum never falls below the panel's desired count: a product with 8 loops
        /// and 12 desired gives a range of 1..12 with the value 12.
        /// </summary>
        private void xSetLoopRangeBySelected()
        {
            OrderProduct prod = cboPanelProd.SelectedItem as OrderProduct;
            if (mSettingsPanel == null)
            {
                if(prod==null)
                {
                    numLoops.Minimum = 1;
                    numLoops.Maximum = 1;
                    numLoops.Value = 1;
                }
                else
                {
                    numLoops.Minimum = 1;
                    numLoops.Maximum = prod.Loops;
                    numLoops.Value= prod.Loops;
                }
            }
            else
            {
                if(prod==null)
                {
                    numLoops.Minimum = 1;
                    numLoops.Maximum = mSettingsPanel.DesiredLoops;
                    if (mSettingsPanel.DesiredLoops < 1)
                    {
                        Program.DeviceGen.Reset(null);
                        mSettingsPanel.DesiredLoops = 1;
                    }
                    numLoops.Value = mSettingsPanel.DesiredLoops;
                }
                else
                {
                    // A desired count below 1 is treated as unset and takes the product's loop
                    // count instead.
                    int max = Math.Max(mSettingsPanel.DesiredLoops, prod.Loops);
                    numLoops.Minimum = 1;
                    numLoops.Maximum = max;
                    if(mSettingsPanel.DesiredLoops < 1)
                    {
                        Program.DeviceGen.Reset(null);
                        mSettingsPanel.DesiredLoops = prod.Loops;
                    }
                    numLoops.Value = mSettingsPanel.DesiredLoops;
                }
            }
        }

        /// <summary>
        /// Reads every control on each change, whichever control was the sender; the casts rely on
        /// each combo box having a selection.
        /// </summary>
        private void data_Changed(object sender, EventArgs e)
        {
            if (mSettingsPanel == null || mIgnoreChanges) return;

            Program.DeviceGen.Reset(null);

            try
            {
                mIgnoreChanges = true;

                mSettingsPanel.ID = ((OrderProduct)cboPanelProd.SelectedItem).ID;
                mSettingsPanel.DesiredLoops = (int)numLoops.Value;
                // After a product switch, only the range is widened here. Switching from 16
                // desired loops to an 8-loop product keeps the value 16, because the maximum
                // becomes max(16, 8).
                if (sender == cboPanelProd) xSetLoopRangeBySelected();

                mSettingsPanel.BatteryCapacity = ((BatteryCap)cboBatCap.SelectedItem).Percent;
                mSettingsPanel.BatteryAlarmMins = ((BatteryAlarmTime)cboBatAlarm.SelectedItem).Mins;
                mSettingsPanel.BatteryStandbyHours = ((BatteryStandbyTime)cboBatStandby.SelectedItem).Hours;

                // A product switch from A to B lowers A's unlooped quantity by one, never below 0,
                // and removes A once its total is at most zero. It then adds one unlooped quantity
                // to B's entry, creating that entry if it is missing.
                if (mSettingsPanel.ID != mSettingsPanelOrig.ID)
                {
                    // The old entry is first found by a TrueID equal to the old ID. A catalogue
                    // product for that ID, if there is one, points to its own TrueID, and that
                    // entry is preferred when it exists.
                    QuoteSettings.Product p = mSettingsAll.Products.FirstOrDefault(r => r.TrueID == mSettingsPanelOrig.ID);
                    OrderProduct origProd;
                    if (Program.ProductsByID.TryGetValue(mSettingsPanelOrig.ID, out origProd) && origProd != null)
                        p = mSettingsAll.Products.FirstOrDefault(r => r.TrueID == origProd.TrueID) ?? p;
                    if(p!=null)
                    {
                        OrderProduct chk = null;
                        Program.ProductsByID.TryGetValue(p.TrueID, out chk);

                        p.UnloopedQuantity = Math.Max(0, p.UnloopedQuantity - 1);
                        if (p.TotalQuantity <= 0) mSettingsAll.Products.Remove(p);
                    }
                    QuoteSettings.Product stg = mSettingsAll.Products.FirstOrDefault(r => r.TrueID == mSettingsPanel.ID);
                    OrderProduct op = null;
                    if (stg == null)
                    {
                        // A new entry starts with the panel ID as both IDs; ProductID is then
                        // replaced by the catalogue product's ProductID when the lookup finds one.
                        stg = new QuoteSettings.Product() { ID = mSettingsPanel.ID, ProductID = mSettingsPanel.ID };
                        mSettingsAll.Products.Add(stg);
                    }
                    Program.ProductsByID.TryGetValue(stg.TrueID, out op);
                    if (op != null) stg.ProductID = op.ProductID;
                    stg.UnloopedQuantity++;
                }

                // Rebaselining makes the next change compare against this state, so one switch
                // moves only one quantity.
                mSettingsPanelOrig = mSettingsPanel.Clone() as QuoteSettings.Panel;

                xDoDisables();
                OnSettingsChanged?.Invoke(this, mSettingsPanel);
                OnCalculationRequired?.Invoke(this);
            }
            finally { mIgnoreChanges = false; }
        }

        /// <summary>
        /// Example: 4 desired and 6 existing gives dels = [5, 6], the 1-based loop numbers that
        /// would go. RemoveRange(4, 2) then drops the items at indexes 4 and 5, the same two loops.
        /// Cancelling the confirmation leaves everything unchanged.
        /// </summary>
        private void btFixLoops_Click(object sender, EventArgs e)
        {
            if (mSettingsPanel == null) return;

            Program.DeviceGen.Reset(null);

            int cnt = mSettingsPanel.Loops.Count;
            if(cnt<mSettingsPanel.DesiredLoops)
            {
                mSettingsPanel.CreateAnyReqLoops(mSettingsPanel.DesiredLoops);
            }
            else if (cnt > mSettingsPanel.DesiredLoops)
            {
                List<int> dels = new List<int>();
                for (int i = mSettingsPanel.DesiredLoops + 1; i <= cnt; i++) dels.Add(i);
                if(mSettingsAll.AreLoopsInUse(mSettingsPanel.Number, dels))
                {
                    if(MessageBox.Show(this, Resources.LoopsInUseDeleteMsg, Resources.PleaseConfirm, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
                    {
                        return;
                    }
                }
                mSettingsPanel.Loops.RemoveRange(mSettingsPanel.DesiredLoops, cnt - mSettingsPanel.DesiredLoops);
            }

            // After the loops are updated, a structure change is raised if it has subscribers;
            // otherwise a calculation request is raised. Only one of the two events fires.
            mSettingsAll.ProcessPanelLoops();
            if (OnStructureChange != null)
            {
                OnStructureChange(this);
            }
            else if (OnCalculationRequired != null)
            {
                OnCalculationRequired(this);
            }
            xDoDisables(); 
        }

        /// <summary>
        /// Drops every subscriber from the three events, so the hosts stop getting notifications
        /// from this control.
        /// </summary>
        public void ClearEvents()
        {
            OnCalculationRequired = null;
            OnStructureChange = null;
            OnSettingsChanged = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Each combo box's SelectedIndexChanged and the numeric box's
        /// ValueChanged go to data_Changed. The 1..32 loop range set here is replaced by
        /// xSetLoopRangeBySelected.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(UCPanelProps));
            cboPanelProd = new ComboBox();
            lblPanelProd = new Label();
            cboBatCap = new ComboBox();
            lblBatCap = new Label();
            cboBatStandby = new ComboBox();
            lblBatStandby = new Label();
            cboBatAlarm = new ComboBox();
            lblBatAlarm = new Label();
            grpLoopMismatch = new GroupBox();
            btFixLoops = new Button();
            lblLoopMismatch = new Label();
            numLoops = new NumericUpDown();
            lblDesiredLoops = new Label();
            grpLoopMismatch.SuspendLayout();
            ((ISupportInitialize)numLoops).BeginInit();
            SuspendLayout();

            resources.ApplyResources(cboPanelProd, "cboPanelProd");
            cboPanelProd.DropDownStyle = ComboBoxStyle.DropDownList;
            cboPanelProd.DropDownWidth = 320;
            cboPanelProd.FormattingEnabled = true;
            cboPanelProd.Name = "cboPanelProd";
            cboPanelProd.SelectedIndexChanged += new EventHandler(data_Changed);

            resources.ApplyResources(lblPanelProd, "lblPanelProd");
            lblPanelProd.Name = "lblPanelProd";

            resources.ApplyResources(cboBatCap, "cboBatCap");
            cboBatCap.DropDownStyle = ComboBoxStyle.DropDownList;
            cboBatCap.FormattingEnabled = true;
            cboBatCap.Name = "cboBatCap";
            cboBatCap.SelectedIndexChanged += new EventHandler(data_Changed);

            resources.ApplyResources(lblBatCap, "lblBatCap");
            lblBatCap.Name = "lblBatCap";

            resources.ApplyResources(cboBatStandby, "cboBatStandby");
            cboBatStandby.DropDownStyle = ComboBoxStyle.DropDownList;
            cboBatStandby.FormattingEnabled = true;
            cboBatStandby.Name = "cboBatStandby";
            cboBatStandby.SelectedIndexChanged += new EventHandler(data_Changed);

            resources.ApplyResources(lblBatStandby, "lblBatStandby");
            lblBatStandby.Name = "lblBatStandby";

            resources.ApplyResources(cboBatAlarm, "cboBatAlarm");
            cboBatAlarm.DropDownStyle = ComboBoxStyle.DropDownList;
            cboBatAlarm.FormattingEnabled = true;
            cboBatAlarm.Name = "cboBatAlarm";
            cboBatAlarm.SelectedIndexChanged += new EventHandler(data_Changed);

            resources.ApplyResources(lblBatAlarm, "lblBatAlarm");
            lblBatAlarm.Name = "lblBatAlarm";

            resources.ApplyResources(grpLoopMismatch, "grpLoopMismatch");
            grpLoopMismatch.Controls.Add(btFixLoops);
            grpLoopMismatch.Controls.Add(lblLoopMismatch);
            grpLoopMismatch.Name = "grpLoopMismatch";
            grpLoopMismatch.TabStop = false;

            resources.ApplyResources(btFixLoops, "btFixLoops");
            btFixLoops.Name = "btFixLoops";
            btFixLoops.UseVisualStyleBackColor = true;
            btFixLoops.Click += new EventHandler(btFixLoops_Click);

            resources.ApplyResources(lblLoopMismatch, "lblLoopMismatch");
            lblLoopMismatch.Name = "lblLoopMismatch";

            resources.ApplyResources(numLoops, "numLoops");
            numLoops.Maximum = new decimal(new int[] { 32, 0, 0, 0 });
            numLoops.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            numLoops.Name = "numLoops";
            numLoops.Value = new decimal(new int[] { 1, 0, 0, 0 });
            numLoops.ValueChanged += new EventHandler(data_Changed);

            resources.ApplyResources(lblDesiredLoops, "lblDesiredLoops");
            lblDesiredLoops.Name = "lblDesiredLoops";

            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(lblDesiredLoops);
            Controls.Add(numLoops);
            Controls.Add(grpLoopMismatch);
            Controls.Add(cboBatAlarm);
            Controls.Add(lblBatAlarm);
            Controls.Add(cboBatStandby);
            Controls.Add(lblBatStandby);
            Controls.Add(cboBatCap);
            Controls.Add(lblBatCap);
            Controls.Add(cboPanelProd);
            Controls.Add(lblPanelProd);
            Name = "UCPanelProps";
            grpLoopMismatch.ResumeLayout(false);
            ((ISupportInitialize)numLoops).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
