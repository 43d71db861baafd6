/*
 * Shows a modal form listing the given addables as large-icon items, with a description label and
 * a name box. After ShowDialog returns OK, the caller reads ValueItem and ValueName. The
 * constructor builds the controls, fills the list, selects the first entry and runs the selection
 * handler once, so the description, the suggested name and the OK state all start consistent.
 * Selection changes and name edits both end in xDoDisables. mSuggestedName remembers the last name
 * filled in automatically, so an untouched name can be told apart from a typed one.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Lorletor.SI.Common.Properties;

namespace Lorletor.SI.Common
{
    /// <summary>
    /// Asks which kind of item to add (from the given addables, e.g. the supported site kinds) and
    /// the new item's name. The name follows the chosen kind until the user types one.
    /// </summary>
    public class DlgAddItem : Form
    {
        private readonly IAddable[] mItems;
        private readonly ImageList mImages = new ImageList();
        private readonly GroupBox grpItems = new GroupBox();
        private readonly ListView lvItems = new ListView();
        private readonly Label lblDescription = new Label();
        private readonly Label lblName = new Label();
        private readonly TextBox txtName = new TextBox();
        private readonly Button btnOK = new Button();
        private readonly Button btnCancel = new Button();
        /// <summary>
        /// Starts empty, so the first selection always fills the still-empty name box.
        /// </summary>
        private string mSuggestedName = string.Empty;

        /// <summary>
        /// The chosen item, or null when none is selected.
        /// </summary>
        public IAddable ValueItem
        {
            // Tag holds the IAddable attached when the list was filled. With MultiSelect off there
            // is at most one selection, and clicking empty space leaves none, giving null.
            get { return lvItems.SelectedItems.Count > 0 ? (IAddable)lvItems.SelectedItems[0].Tag : null; }
        }

        /// <summary>
        /// The name given to the new item.
        /// </summary>
        public string ValueName
        {
            // Trimmed, so a name of only spaces counts as empty and keeps OK disabled.
            get { return txtName.Text.Trim(); }
        }

        public DlgAddItem(IAddable[] items, string title, string label)
        {
            // A null array becomes empty: the list shows nothing, ValueItem stays null and OK
            // stays disabled.
            mItems = items ?? new IAddable[0];

            SuspendLayout();
            Text = string.Format(Resources.AddText, title);
            ClientSize = new Size(420, 330);
            MinimumSize = new Size(300, 260);
            StartPosition = FormStartPosition.CenterParent;
            ShowIcon = false;
            ShowInTaskbar = false;
            MinimizeBox = false;
            MaximizeBox = false;

            mImages.ColorDepth = ColorDepth.Depth32Bit;
            mImages.ImageSize = new Size(32, 32);

            grpItems.Text = label;
            grpItems.Location = new Point(8, 8);
            grpItems.Size = new Size(404, 220);
            grpItems.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lvItems.Location = new Point(8, 18);
            lvItems.Size = new Size(388, 156);
            lvItems.Anchor = grpItems.Anchor;
            lvItems.MultiSelect = false;
            lvItems.HideSelection = false;
            lvItems.LargeImageList = mImages;
            lvItems.SelectedIndexChanged += lvItems_SelectedIndexChanged;
            // A double-click accepts the dialog only when OK itself would be allowed.
            lvItems.DoubleClick += (s, e) => { if (btnOK.Enabled) btnOK.PerformClick(); };
            lblDescription.Location = new Point(8, 178);
            lblDescription.Size = new Size(388, 36);
            lblDescription.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            grpItems.Controls.Add(lvItems);
            grpItems.Controls.Add(lblDescription);

            lblName.Text = Resources.Name;
            lblName.AutoSize = true;
            lblName.Location = new Point(8, 243);
            lblName.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            txtName.Location = new Point(80, 240);
            txtName.Size = new Size(332, 20);
            txtName.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            txtName.TextChanged += (s, e) => xDoDisables();

            btnOK.Text = Resources.OK;
            btnOK.Image = Resources.yes;
            btnOK.ImageAlign = ContentAlignment.MiddleLeft;
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Size = new Size(90, 28);
            btnOK.Location = new Point(224, 292);
            btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnCancel.Text = Resources.Cancel;
            btnCancel.Image = Resources.no;
            btnCancel.ImageAlign = ContentAlignment.MiddleLeft;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Size = new Size(90, 28);
            btnCancel.Location = new Point(322, 292);
            btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            AcceptButton = btnOK;
            CancelButton = btnCancel;

            Controls.Add(grpItems);
            Controls.Add(lblName);
            Controls.Add(txtName);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            ResumeLayout(false);
            PerformLayout();

            // Each image is keyed by the item's index as text, and the list item uses the same
            // key. Items without Icon32 still get a key, which simply has no image behind it.
            for (int i = 0; i < mItems.Length; i++)
            {
                if (mItems[i].Icon32 != null)
                    mImages.Images.Add(i.ToString(), mItems[i].Icon32);
                lvItems.Items.Add(new ListViewItem(mItems[i].Name, i.ToString()) { Tag = mItems[i] });
            }
            if (lvItems.Items.Count > 0)
                lvItems.Items[0].Selected = true;
            // Called directly so the initial state is set even for an empty list, where no
            // selection event would fire.
            lvItems_SelectedIndexChanged(lvItems, EventArgs.Empty);
        }

        private void lvItems_SelectedIndexChanged(object sender, EventArgs e)
        {
            IAddable item = ValueItem;
            lblDescription.Text = item != null ? item.Description : string.Empty;
            // The suggested name follows the chosen kind unless the user has typed another name.
            if (item != null && (txtName.Text.Length == 0 || txtName.Text == mSuggestedName))
            {
                // Example: selecting "Site" fills "Site". Then selecting "Panel" replaces it,
                // because the text still equals the suggestion. If the user types "North", later
                // selections leave "North" alone.
                mSuggestedName = item.Name;
                txtName.Text = item.Name;
            }
            xDoDisables();
        }

        private void xDoDisables()
        {
            // OK needs both a chosen kind and a non-blank trimmed name. Because AcceptButton is
            // OK, Enter does nothing while it is disabled.
            btnOK.Enabled = ValueItem != null && ValueName.Length > 0;
        }

        protected override void Dispose(bool disposing)
        {
            // The image list is not among Controls, so base disposal does not reach it. It is
            // released here, only on explicit disposal.
            if (disposing)
                mImages.Dispose();
            base.Dispose(disposing);
        }
    }
}
