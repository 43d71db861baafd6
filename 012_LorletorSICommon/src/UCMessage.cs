using System.Drawing;
using System.Windows.Forms;

namespace Lorletor.SI.Common
{
    /// <summary>
    /// Panel that only shows a message: the unit's title as the frame caption, its icon and the
    /// text. Unit's default panel for units with nothing to edit.
    /// </summary>
    public class UCMessage : UserControl
    {
        private readonly GroupBox grpMain = new GroupBox();
        private readonly PictureBox pbIcon = new PictureBox();
        private readonly Label lblMessage = new Label();

        public UCMessage(string title, string message, Image image)
        {
            SuspendLayout();
            pbIcon.Location = new Point(10, 22);
            pbIcon.Size = new Size(64, 64);
            pbIcon.SizeMode = PictureBoxSizeMode.CenterImage;
            pbIcon.Image = image;
            lblMessage.Location = new Point(84, 22);
            lblMessage.Size = new Size(300, 64);
            lblMessage.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lblMessage.TextAlign = ContentAlignment.MiddleLeft;
            lblMessage.Text = message;
            grpMain.Dock = DockStyle.Fill;
            grpMain.Text = title;
            grpMain.Controls.Add(pbIcon);
            grpMain.Controls.Add(lblMessage);
            Size = new Size(400, 300);
            Controls.Add(grpMain);
            ResumeLayout(false);
        }
    }
}
