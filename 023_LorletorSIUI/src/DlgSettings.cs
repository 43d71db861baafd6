/*
 * Fills the port box with the ports present now plus the stored port, and the size box from the
 * stored cell size. OK writes both back to the shared SettingsApp<UIData>.sDefault and sets
 * DialogResult to OK; Cancel leaves them unchanged. The port box stays editable, so a stored or
 * typed port that is not attached keeps its name.
 */
using System;
using System.Drawing;
using System.IO.Ports;
using System.Windows.Forms;
using Lorletor.Utils.XML;

namespace Lorletor.SI.UI
{
	/// <summary>
	/// Tools › Settings: the serial (COM) port transfers use and the size of the device cells in
	/// the loop views. OK writes both into the app settings; the caller applies them
	/// (UIData.ApplyToDefines).
	/// </summary>
	public class DlgSettings : Form
	{
		private Label lblPort;
		private ComboBox cboPort;
		private Label lblCellSize;
		private ComboBox cboCellSize;
		private Button btOK;
		private Button btCancel;

		public DlgSettings()
		{
			InitializeComponent();
			foreach (string port in SerialPort.GetPortNames())
				cboPort.Items.Add(port);
			cboPort.Text = SettingsApp<UIData>.sDefault.CommPort;
			// 0 gives the small cells, 1 the large ones (see UCLoop).
			cboCellSize.SelectedIndex = SettingsApp<UIData>.sDefault.DeviceCellSize > 0 ? 1 : 0;
		}

		private void btOK_Click(object sender, EventArgs e)
		{
			SettingsApp<UIData>.sDefault.CommPort = cboPort.Text.Trim();
			SettingsApp<UIData>.sDefault.DeviceCellSize = cboCellSize.SelectedIndex;
			DialogResult = DialogResult.OK;
		}

		private void InitializeComponent()
		{
			this.lblPort = new Label();
			this.cboPort = new ComboBox();
			this.lblCellSize = new Label();
			this.cboCellSize = new ComboBox();
			this.btOK = new Button();
			this.btCancel = new Button();
			this.SuspendLayout();
			this.lblPort.AutoSize = true;
			this.lblPort.Location = new Point(12, 16);
			this.lblPort.Text = "COM port:";
			this.cboPort.Location = new Point(120, 12);
			this.cboPort.Size = new Size(180, 21);
			this.cboPort.Name = "cboPort";
			this.lblCellSize.AutoSize = true;
			this.lblCellSize.Location = new Point(12, 48);
			this.lblCellSize.Text = "Device cell size:";
			this.cboCellSize.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cboCellSize.Items.AddRange(new object[] { "Small", "Large" });
			this.cboCellSize.Location = new Point(120, 44);
			this.cboCellSize.Size = new Size(180, 21);
			this.cboCellSize.Name = "cboCellSize";
			this.btOK.Location = new Point(144, 84);
			this.btOK.Size = new Size(75, 26);
			this.btOK.Text = "OK";
			this.btOK.Click += new EventHandler(this.btOK_Click);
			this.btCancel.DialogResult = DialogResult.Cancel;
			this.btCancel.Location = new Point(225, 84);
			this.btCancel.Size = new Size(75, 26);
			this.btCancel.Text = "Cancel";
			this.AcceptButton = this.btOK;
			this.CancelButton = this.btCancel;
			this.ClientSize = new Size(312, 122);
			this.Controls.AddRange(new Control[] { this.lblPort, this.cboPort, this.lblCellSize, this.cboCellSize, this.btOK, this.btCancel });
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
