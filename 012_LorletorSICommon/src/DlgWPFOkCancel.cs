using System;
using System.Drawing;
using System.Windows.Forms;
using Lorletor.SI.Common.Properties;
using Lorletor.WPF;

namespace Lorletor.SI.Common
{
    /// <summary>
    /// Windows Forms dialog that hosts a WPF user control above OK and Cancel buttons. The hosted
    /// control edits its own data; the caller reads ShowDialog's result. A fixed-size dialog takes
    /// the size the control asks for; okOnly leaves just the OK button, which then also closes on
    /// Escape.
    /// </summary>
    public class DlgWPFOkCancel : Form
    {
        private const int BUTTONS_HEIGHT = 40;

        private readonly System.Windows.Forms.Panel pnlButtons = new System.Windows.Forms.Panel();
        private readonly Button btnOK = new Button();
        private readonly Button btnCancel = new Button();

        public DlgWPFOkCancel(string title, System.Windows.Controls.UserControl content, bool resizable, bool okOnly)
        {
            SuspendLayout();
            Text = title;
            ShowIcon = false;
            ShowInTaskbar = false;
            MinimizeBox = false;
            MaximizeBox = resizable;
            FormBorderStyle = resizable ? FormBorderStyle.Sizable : FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;

            btnOK.Text = Resources.OK;
            btnOK.Image = Resources.yes;
            btnOK.ImageAlign = ContentAlignment.MiddleLeft;
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Size = new Size(90, 28);
            btnOK.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnCancel.Text = Resources.Cancel;
            btnCancel.Image = Resources.no;
            btnCancel.ImageAlign = ContentAlignment.MiddleLeft;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Size = new Size(90, 28);
            btnCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnCancel.Visible = !okOnly;
            pnlButtons.Dock = DockStyle.Bottom;
            pnlButtons.Height = BUTTONS_HEIGHT;
            pnlButtons.Controls.Add(btnOK);
            pnlButtons.Controls.Add(btnCancel);
            AcceptButton = btnOK;
            CancelButton = okOnly ? btnOK : btnCancel;

            var host = new UCWPFHost(content);
            host.Dock = DockStyle.Fill;
            Controls.Add(host);
            Controls.Add(pnlButtons);

            // Start at the size the WPF content asks for, with room for the buttons.
            content.Measure(new System.Windows.Size(double.PositiveInfinity, double.PositiveInfinity));
            ClientSize = new Size(Math.Max(220, (int)Math.Ceiling(content.DesiredSize.Width)),
                (int)Math.Ceiling(content.DesiredSize.Height) + BUTTONS_HEIGHT);
            xPlaceButtons();
            pnlButtons.Resize += (s, e) => xPlaceButtons();
            ResumeLayout(false);
        }

        /// <summary>
        /// Opens the dialog beside the mouse pointer instead of centred on its owner.
        /// </summary>
        public void sSetLocation()
        {
            StartPosition = FormStartPosition.Manual;
            Utils.MouseEx.sSetLocation(this, 6, 6);
        }

        private void xPlaceButtons()
        {
            int right = pnlButtons.ClientSize.Width - 8;
            if (CancelButton == btnCancel)
            {
                btnCancel.Location = new Point(right - btnCancel.Width, 6);
                right = btnCancel.Left - 8;
            }
            btnOK.Location = new Point(right - btnOK.Width, 6);
        }
    }
}
