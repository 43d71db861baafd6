/*
 * Lets the user pick the hybrid's serial port from those the machine lists, or type one, and on OK
 * stores the trimmed text in the shared settings. sIsValidPort checks a name against the same list
 * or the file system.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Windows.Forms;
using Lorletor.SI.Config;

namespace Lorletor.SI.Hybrid
{
    /// <summary>
    /// Picks the serial port the hybrid is on. OK writes it to the settings' Port.
    /// </summary>
    public class DlgSettings : Form
    {
        private readonly SISettings.HybridSettings mSettings;
        private Label lblPort;
        private ComboBox cboPort;
        private Button btnOK;
        private Button btCancel;

        public DlgSettings(DlgMain main, SISettings.HybridSettings settings)
        {
            mSettings = settings;
            InitializeComponent();
            DlgMain.sApplyStyle(main, this);
            foreach (string port in SerialPort.GetPortNames())
                cboPort.Items.Add(port);
            lock (mSettings)
            {
                // Read under a lock on the settings object, which DlgPacketError also locks; a
                // saved port that is not in the list still shows as text.
                cboPort.Text = mSettings.Port;
            }
        }

        /// <summary>
        /// A port is valid when it names a serial port of this machine, or (as Mono names ports) a
        /// device path that exists.
        /// </summary>
        public static bool sIsValidPort(string port)
        {
            if (string.IsNullOrEmpty(port)) return false;
            // The name must match a listed port exactly, or else name an existing file.
            return Array.IndexOf(SerialPort.GetPortNames(), port) >= 0 || File.Exists(port);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            lock (mSettings)
            {
                mSettings.Port = cboPort.Text.Trim();
            }
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            this.lblPort = new Label();
            this.cboPort = new ComboBox();
            this.btnOK = new Button();
            this.btCancel = new Button();
            this.SuspendLayout();
            this.lblPort.AutoSize = true;
            this.lblPort.Location = new System.Drawing.Point(12, 16);
            this.lblPort.Text = "Serial port:";
            this.cboPort.Location = new System.Drawing.Point(100, 12);
            this.cboPort.Size = new System.Drawing.Size(200, 21);
            this.cboPort.Name = "cboPort";
            this.btnOK.Location = new System.Drawing.Point(144, 52);
            this.btnOK.Size = new System.Drawing.Size(75, 26);
            this.btnOK.Text = "OK";
            this.btnOK.Image = Properties.Resources.yes;
            this.btnOK.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.btCancel.DialogResult = DialogResult.Cancel;
            this.btCancel.Location = new System.Drawing.Point(225, 52);
            this.btCancel.Size = new System.Drawing.Size(75, 26);
            this.btCancel.Text = "Cancel";
            this.btCancel.Image = Properties.Resources.no;
            this.btCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btCancel;
            this.ClientSize = new System.Drawing.Size(312, 90);
            this.Controls.Add(this.lblPort);
            this.Controls.Add(this.cboPort);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Settings";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
