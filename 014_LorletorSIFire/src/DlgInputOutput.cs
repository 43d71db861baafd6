/*
 * Modal dialog for editing one fire device's inputs and outputs, with one tab per input and per
 * output, each holding a UCDeviceInput or UCDeviceOutput control built from that entry. When the
 * site's grid map is enabled, the constructor marks tabs covered by an input or output set as
 * managed and stores a clone of their starting settings in the tab's Tag. It also grows the form
 * so the largest control fits. On OK, each managed tab is compared with its clone; if any differ,
 * the user is warned, and on confirmation the clone is copied back before the dialog closes with
 * OK.
 */
using Lorletor.SI.Common;
using Lorletor.SI.Config;
using static Lorletor.SI.Config.SISettings;
using Lorletor.SI.Fire.Properties;
using Lorletor.Utils.XML;
using Lorletor.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Lorletor.SI.Fire
{
    public class DlgInputOutput : Form
    {
        /// <summary>
        /// Height reserved for the tab headers, taken off the usable page height when checking
        /// whether a control fits.
        /// </summary>
        public const int TAB_HEIGHT = 36;

        public readonly FireSite SiteSettings;
        public readonly FirePanel PanelSettings;
        public readonly FireLoop LoopSettings;
        public readonly FireDevice Settings;
        public readonly Devices.Common.Device Device;
        public readonly Panels.Common.Panel Panel;

        private IContainer components;
        private TabControl tabIOs;
        private Button btnOK;
        private Button btnCancel;
        private PictureBox pbDevice;
        private Label lblText;
        private Label lblDescription;
        private PictureBox pictureBox1;
        private ImageList imageList;
        private Label lblErrorMsg;
        private Button btCopy;

        public DlgInputOutput(FireSite siteSettings, FirePanel panelSettings, FireLoop loopSettings, FireDevice settings, Devices.Common.Device device, Panels.Common.Panel panel)
        {
            this.SiteSettings = siteSettings;
            this.PanelSettings = panelSettings;
            this.LoopSettings = loopSettings;
            this.Settings = settings;
            this.Device = device;
            this.Panel = panel;

            // Must run first, since every control field is null until it has been created here.
            InitializeComponent();

            tabIOs.ImageList = imageList;

            // These keys are the ones used by tab.ImageKey when the input and output tabs are
            // added.
            imageList.Images.Add("input", Properties.Resources.input32);
            imageList.Images.Add("output", Properties.Resources.output32);

            pbDevice.Image = this.Device.DeviceImage64;
            lblText.Text = Settings.Text;
            lblDescription.Text = string.Format(Properties.Resources.TextSlashText, string.Format(Resources.AddressNumber, Settings.Address), Device.DeviceTypeName);

            // The input set is looked up once for the whole device, with no input number, so
            // either every input tab is managed or none is.
            FireInputSet inputSet = null;
            if (SiteSettings.GridMap.Enabled)
            {
                inputSet = SiteSettings.InputSets.FindSetForDevice(PanelSettings.Address, LoopSettings.Number, Settings.Address);
                // Only used for the warning; outputs are looked up again per output number further
                // down.
                var outputSet = SiteSettings.OutputSets.FindSetForDevice(PanelSettings.Address, LoopSettings.Number, Settings.Address);
                if (inputSet!=null || outputSet!=null)
                {
                    lblErrorMsg.Visible = true;
                    lblErrorMsg.Text = Properties.Resources.GridMapSomeManagedSettings;
                    // Shrinks the tab control by the label height plus a 3 pixel gap to make room
                    // for the warning. This runs before the sizing loops, so the fit checks use
                    // the reduced height.
                    tabIOs.Height -= lblErrorMsg.Height + 3;
                }
            }
            else
            {
                // With the grid map enabled but no set found, the label keeps its designer
                // visibility.
                lblErrorMsg.Visible = false;
            }

            int requiredWidth = 0;
            int requiredHeight = 0;
            foreach (var input in Settings.Inputs)
            {
                var ucInput = new UCDeviceInput(SiteSettings, PanelSettings, LoopSettings, input, Device, Panel);
                var sz = ucInput.ClientSize;
                ucInput.Dock = DockStyle.Fill;
                // A lone input gets the plain caption; with two or more, each caption carries its
                // input number.
                var text = Settings.Inputs.Count > 1 ? string.Format(Properties.Resources.InputNumber, input.Number) : Properties.Resources.Input;

                var tab = new TabPage(inputSet!=null ? string.Format(Properties.Resources.TextManaged, text) : text);
                tab.BackColor = ucInput.BackColor;
                tab.UseVisualStyleBackColor = true;
                tab.Controls.Add(ucInput);
                tabIOs.TabPages.Add(tab);
                tab.ImageKey = "input";
                if(inputSet != null)
                {
                    // A non-null Tag is what marks the tab as managed for btnOK_Click; the clone
                    // is the snapshot its edits are compared with and restored from.
                    tab.Tag = input.Clone() as FireInput;
                }
                // Space left for the control inside the tab. For example, a client width of 400
                // with 3 pixel margins on each side of both tab and control gives cw = 388, so a
                // 450 wide control needs 62 more.
                var cw = tabIOs.ClientSize.Width - tab.Margin.Left - tab.Margin.Right - ucInput.Margin.Left - ucInput.Margin.Right;
                var ch = tabIOs.ClientSize.Height - tab.Margin.Top - tab.Margin.Bottom - ucInput.Margin.Top - ucInput.Margin.Bottom - TAB_HEIGHT;
                if (cw < sz.Width)
                {
                    // Keeps the largest shortfall over all tabs, so the form grows once, by the
                    // worst case.
                    requiredWidth = Math.Max(requiredWidth, sz.Width - cw);
                }
                if (ch < sz.Height)
                {
                    requiredHeight = Math.Max(requiredHeight, sz.Height - ch);
                }
            }

            foreach (var output in Settings.Outputs)
            {
                var ucOutput = new UCDeviceOutput(SiteSettings, PanelSettings, LoopSettings, output, Device, Panel);
                var sz = ucOutput.ClientSize;
                ucOutput.Dock = DockStyle.Fill;
                var text = Settings.Outputs.Count > 1 ? string.Format(Properties.Resources.OutputNumber, output.Number) : Properties.Resources.Output;
                FireOutputSet outputSet = null;
                if (SiteSettings.GridMap.Enabled)
                {
                    // Outputs are looked up per output number, so single outputs of a device can
                    // be managed while others are not.
                    outputSet = siteSettings.OutputSets.FindSetForDevice(PanelSettings.Address, LoopSettings.Number, Settings.Address, output.Number);
                }

                var tab = new TabPage(outputSet != null ? string.Format(Properties.Resources.TextManaged, text) : text);
                tab.BackColor = ucOutput.BackColor;
                tab.UseVisualStyleBackColor = true;
                tab.Controls.Add(ucOutput);
                tabIOs.TabPages.Add(tab);
                tab.ImageKey = "output";
                if(outputSet != null)
                {
                    tab.Tag = output.Clone() as FireOutput;
                }
                var cw = tabIOs.ClientSize.Width - tab.Margin.Left - tab.Margin.Right - ucOutput.Margin.Left - ucOutput.Margin.Right;
                var ch = tabIOs.ClientSize.Height - tab.Margin.Top - tab.Margin.Bottom - ucOutput.Margin.Top - ucOutput.Margin.Bottom - TAB_HEIGHT;
                if (cw < sz.Width)
                {
                    requiredWidth = Math.Max(requiredWidth, sz.Width - cw);
                }
                if (ch < sz.Height)
                {
                    requiredHeight = Math.Max(requiredHeight, sz.Height - ch);
                }
            }

            // The form only grows, and only when some control did not fit; it is never shrunk.
            if (requiredWidth > 0 || requiredHeight > 0)
            {
                Width += requiredWidth;
                Height += requiredHeight;
            }

        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            var names = new List<string>();
            var iosToOverwrite = new List<Paired<ISettingsIdentifiable, ISettingsIdentifiable>>();

            foreach (TabPage tab in tabIOs.TabPages)
            {
                // Unmanaged tabs have a null Tag, so both casts give null and the tab is skipped.
                var managedInput = tab.Tag as FireInput;
                var managedOutput = tab.Tag as FireOutput;

                if(managedInput != null || managedOutput != null)
                {
                    if (managedInput != null)
                    {
                        // The device control is the only control the constructor adds to each
                        // page, so index 0 is it.
                        var ucInput = tab.Controls[0] as UCDeviceInput;
                        var input = ucInput.Settings;
                        // Whether an edit counts as a change depends on FireInput.Equals.
                        if (!managedInput.Equals(input))
                        {
                            names.Add(tab.Text);
                            iosToOverwrite.Add(new Paired<ISettingsIdentifiable, ISettingsIdentifiable>(managedInput, input));
                        }
                    }
                    else // output
                    {
                        var ucOutput = tab.Controls[0] as UCDeviceOutput;
                        var output = ucOutput.Settings;
                        if (!managedOutput.Equals(output))
                        {
                            names.Add(tab.Text);
                            iosToOverwrite.Add(new Paired<ISettingsIdentifiable, ISettingsIdentifiable>(managedOutput, output));
                        }
                    }
                    
                }
            }

            if(names.Count > 0)
            {
                if (MessageBox.Show(this, Resources.ManagedChangesDiscarded + Environment.NewLine +Environment.NewLine + string.Join(Environment.NewLine, names),
                    Resources.GeneralWarning, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
                {
                    // Cancelling the warning leaves the dialog open with all edits as they were.
                    return;
                }
                foreach (var pair in iosToOverwrite)
                {
                    // Copies the snapshot back over the edited settings, discarding the user's
                    // changes to managed entries.
                    pair.Second.CopyFrom(pair.First);
                }
            }

            // Setting DialogResult closes the modal dialog; unmanaged edits are kept as made.
            DialogResult = DialogResult.OK;
        }

        private void btCopy_Click(object sender, EventArgs e)
        {
            // The copy dialog works on the device's settings directly. Its result is ignored, and
            // the using block disposes it when it closes.
            using (var dlg = new DlgCopyInputsOutputs(SiteSettings, PanelSettings, Settings))
            {
                dlg.ShowDialog(this);
            }
        }

        /// <summary>
        /// Disposes the designer components container, which owns the image list.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: sizes, positions and texts come from the form's resources, and only OK
        /// and Copy get click handlers, while Cancel closes through its DialogResult.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            var resources = new ComponentResourceManager(typeof(DlgInputOutput));
            this.tabIOs = new TabControl();
            this.imageList = new ImageList(this.components);
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.pbDevice = new PictureBox();
            this.lblText = new Label();
            this.lblDescription = new Label();
            this.pictureBox1 = new PictureBox();
            this.lblErrorMsg = new Label();
            this.btCopy = new Button();
            ((ISupportInitialize)this.pbDevice).BeginInit();
            ((ISupportInitialize)this.pictureBox1).BeginInit();
            this.SuspendLayout();
            // 
            // tabIOs
            // 
            resources.ApplyResources(this.tabIOs, "tabIOs");
            this.tabIOs.Name = "tabIOs";
            this.tabIOs.SelectedIndex = 0;
            // 
            // imageList
            // 
            this.imageList.ColorDepth = ColorDepth.Depth32Bit;
            resources.ApplyResources(this.imageList, "imageList");
            this.imageList.TransparentColor = Color.Transparent;
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Image = Properties.Resources.yes;
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Image = Properties.Resources.no;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // pbDevice
            // 
            resources.ApplyResources(this.pbDevice, "pbDevice");
            this.pbDevice.Name = "pbDevice";
            this.pbDevice.TabStop = false;
            // 
            // lblText
            // 
            resources.ApplyResources(this.lblText, "lblText");
            this.lblText.Name = "lblText";
            // 
            // lblDescription
            // 
            resources.ApplyResources(this.lblDescription, "lblDescription");
            this.lblDescription.Name = "lblDescription";
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Image = Properties.Resources.editioarrows64;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // lblErrorMsg
            // 
            resources.ApplyResources(this.lblErrorMsg, "lblErrorMsg");
            this.lblErrorMsg.ForeColor = SystemColors.ControlText;
            this.lblErrorMsg.Name = "lblErrorMsg";
            // 
            // btCopy
            // 
            resources.ApplyResources(this.btCopy, "btCopy");
            this.btCopy.Image = Properties.Resources.copysettings32;
            this.btCopy.Name = "btCopy";
            this.btCopy.UseVisualStyleBackColor = true;
            this.btCopy.Click += new EventHandler(this.btCopy_Click);
            // 
            // DlgInputOutput
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.btCopy);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.lblText);
            this.Controls.Add(this.pbDevice);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.tabIOs);
            this.Controls.Add(this.lblErrorMsg);
            this.Name = "DlgInputOutput";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            ((ISupportInitialize)this.pbDevice).EndInit();
            ((ISupportInitialize)this.pictureBox1).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
