/*
 * Shows the child units of a Unit as large-icon items in a group box, with a toolbar for adding
 * and deleting children when the unit supports either. The constructor takes a Clone of the unit's
 * handler, points its OnDelete at tsbDelete_Click and calls xUpdate. xUpdate sets toolbar
 * visibility, icons and layout, then rebuilds the items through xFillChildren, and each item keeps
 * its Unit in Tag. Deleting from the button, from the Delete key or through the handler lent to a
 * popup all runs tsbDelete_Click, which confirms, deletes, rebuilds and selects the returned unit.
 * Double-click or Return selects the chosen child.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Lorletor.Utils.XML;
using Lorletor.Utils.Gfx;
using Lorletor.Utils;

namespace Lorletor.SI.Common
{
    public partial class UCChildList : UserControl
    {
        /// <summary>
        /// Owner window passed to PrintError, AskConfirmDeleteYesNo, ProcessDeleteChild and
        /// ShowPopup.
        /// </summary>
        private readonly Form mParent;
        private readonly Unit mUnit;
        /// <summary>
        /// When null, every child is listed; otherwise only children of exactly this type or of a
        /// subclass of it.
        /// </summary>
        private readonly Type mShowOnlyUnit;

        /// <summary>
        /// Cloned handler that is lent to each child while that child's popup is open.
        /// </summary>
        private ActionHandler mHandler;
        /// <summary>
        /// Designer position of lvChilds, saved so it can be restored when the toolbar row becomes
        /// visible again.
        /// </summary>
        private int mChildTop;

        private List<ToolStripButton> mExtraTreeButtons = new List<ToolStripButton>();

        private ImageList mImages = new ImageList();

        public UCChildList(Form parent, string title, Unit unit, Type showOnlyUnit)
        {
            mParent = parent;
            mUnit = unit;
            mShowOnlyUnit = showOnlyUnit;
            mHandler = unit.Handler.Clone() as ActionHandler;
            // Redirected so that deletes requested through this handler go through the
            // confirmation and rebuild in tsbDelete_Click.
            mHandler.OnDelete = tsbDelete_Click;
            //
            InitializeComponent();
            tsButtons.Renderer = new BordlessToolStrip();
            tsButtons.BackColor = Defines.BACKGROUND;
            // Read after InitializeComponent, because lvChilds only exists once that has run.
            mChildTop = lvChilds.Top;
            //
            mImages.ColorDepth = ColorDepth.Depth32Bit;
            mImages.ImageSize = new Size(32, 32);
            //
            grpMain.Text = title;
            xUpdate();
        }

        private void xUpdate()
        {
            // Remove previous extra buttons
            foreach (ToolStripButton tsb in mExtraTreeButtons) tsButtons.Items.Remove(tsb);
            mExtraTreeButtons.Clear();

            //
            pbUnit.Image = mUnit.Icon64;
            tsbAdd.Visible = mUnit.SupportsAdd;
            tsbDelete.Visible = mUnit.SupportsDelete;

            // If the unit supports neither add nor delete, the icon, separator panel and toolbar
            // are hidden and the list moves up to the icon's top. The height is then recomputed
            // from the new top, leaving 6 pixels below; for example, a group height of 300 with a
            // top of 60 gives 234.
            if (mUnit.SupportsAdd || mUnit.SupportsDelete)
            {
                pbUnit.Visible = pnlSplit.Visible = tsButtons.Visible = true;
                lvChilds.Top = mChildTop;
            }
            else
            {
                pbUnit.Visible = pnlSplit.Visible = tsButtons.Visible = false;
                lvChilds.Top = pbUnit.Top;
            }

            //
            lvChilds.Height = grpMain.Height - lvChilds.Top - 6;
            //
            tsbAdd.Text = mUnit.AddText;
            // With a default child icon, each button gets a composite image from
            // Drawing.sCreateCommandIcon; otherwise it gets the plain add or trash image.
            if (mUnit.DefaultChildIcon32 != null)
                tsbAdd.Image = Drawing.sCreateCommandIcon(mUnit.DefaultChildIcon32, Properties.Resources.add32);
            else
                tsbAdd.Image = Properties.Resources.add32;

            //
            tsbDelete.Text = mUnit.DeleteText;
            if (mUnit.DefaultChildIcon32 != null)
                tsbDelete.Image = Drawing.sCreateCommandIcon(mUnit.DefaultChildIcon32, Properties.Resources.trash32);
            else
                tsbDelete.Image = Properties.Resources.trash32;
            //
            xFillChildren();
            // Runs after xFillChildren, which leaves nothing selected, so delete starts out
            // disabled.
            xDoDisables();
        }

        private void xFillChildren()
        {
            lvChilds.Items.Clear();
            // The image list is detached before it is emptied and reattached only after all icons
            // are added, so the view never points at a list that is being rebuilt.
            lvChilds.LargeImageList = null;
            //
            foreach (Image img in mImages.Images) img.Dispose();
            mImages.Images.Clear();
            //
            List<Unit> childs = new List<Unit>();
            // Example: with mShowOnlyUnit set to a base type, a child of a derived type is kept,
            // while a child of an unrelated type is dropped.
            foreach (Unit child in mUnit.CreateChildren())
                if (mShowOnlyUnit == null || child.GetType() == mShowOnlyUnit || child.GetType().IsSubclassOf(mShowOnlyUnit))
                    childs.Add(child);
            //
            for (int i = 0; i < childs.Count; i++)
            {
                // Each icon is keyed by the child's index as a string, the same key its
                // ListViewItem is given below.
                mImages.Images.Add(i.ToString(), childs[i].Icon32);
            }
            //
            lvChilds.LargeImageList = mImages;
            //
            for (int i = 0; i < childs.Count; i++)
            {
                ListViewItem lvi = new ListViewItem(childs[i].Title, i.ToString());
                lvi.Tag = childs[i];
                lvChilds.Items.Add(lvi);
            }
        }

        private void xPrintError(string msg)
        {
            mUnit.PrintError(mParent, msg);
        }

        private void xPrintError(Exception ex)
        {
            mUnit.PrintError(mParent, ex);
        }

        private Unit xGetSelectedChild()
        {
            // Returns the first selected item's unit, or null when nothing is selected.
            if (lvChilds.SelectedItems.Count < 1) return null;
            return (Unit)lvChilds.SelectedItems[0].Tag;
        }

        private Unit[] xGetSelectedChildMulti()
        {
            List<Unit> list = new List<Unit>();
            foreach (ListViewItem lvi in lvChilds.SelectedItems)
                list.Add((Unit)lvi.Tag);
            return list.ToArray();
        }

        private void xDoDisables()
        {
            Unit selected = xGetSelectedChild();
            // Only the first selected child is tested here; tsbDelete_Click tests each selected
            // child again before deleting it.
            tsbDelete.Enabled = selected != null && mUnit.CanDeleteChild(selected);
        }

        private void tsbAdd_Click(object sender, EventArgs e)
        {
            if (mHandler.OnAdd == null) return;
            // The handler is called with tsbAdd as sender, carrying mUnit in its Tag.
            tsbAdd.Tag = mUnit;
            mHandler.OnAdd(tsbAdd, e);
        }

        /// <summary>
        /// Neither argument is read, so one routine serves the button, the Delete key and the
        /// handler's OnDelete.
        /// </summary>
        private void tsbDelete_Click(object sender, EventArgs e)
        {
            Unit[] selected = xGetSelectedChildMulti();
            if (selected.Length == 0)
                return;
            if (!mUnit.AskConfirmDeleteYesNo(mParent, selected)) return;
            //
            ISettingsIdentifiable ret = null;
            try
            {
                // Children rejected by CanDeleteChild are skipped; ret keeps only the result of
                // the last deletion, so at most one unit is selected afterwards.
                foreach (Unit child in selected)
                    if (mUnit.CanDeleteChild(child))
                        ret = mUnit.ProcessDeleteChild(mParent, child);
                //
                xUpdate();
            }
            catch(Exception ex)
            {
                // On an exception the error is reported, and neither the rebuild nor the selection
                // runs.
                xPrintError(ex);
                return; 
            }
            //
            if(ret != null)
                mUnit.SelectUnit(ret, null);
        }

        private void lvChilds_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            Unit child = xGetSelectedChild();
            if (child == null) return;
            // Selection goes through the child's ID, whereas after a delete the returned
            // identifiable is passed directly.
            mUnit.SelectUnit(child.ID, null);
        }

        private void lvChilds_SelectedIndexChanged(object sender, EventArgs e)
        {
            xDoDisables();
        }

        private void lvChilds_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                ListViewItem item = lvChilds.GetItemAt(e.X, e.Y);
                if (item == null) return;

                Unit unit = (Unit)item.Tag;

                // A right click replaces the selection with only the clicked item, so the popup
                // and the delete state both refer to it.
                lvChilds.SelectedItems.Clear();
                item.Selected = true;
                //
                ActionHandler old = unit.Handler;
                // The child's own handler is swapped for mHandler while the popup is shown and
                // restored in finally, even if ShowPopup throws.
                unit.Handler = mHandler;
                try
                {
                    unit.ShowPopup(mParent, unit, lvChilds, e.Location);
                }
                finally
                {
                    unit.Handler = old;
                }
            }
        }

        private void lvChilds_KeyUp(object sender, KeyEventArgs e)
        {
            // Delete works only while the button is both visible and enabled; Return reuses the
            // double-click path with null arguments, which that handler never reads.
            if (e.KeyCode == Keys.Delete && tsbDelete.Enabled && tsbDelete.Visible)
                tsbDelete_Click(sender, e);
            if (e.KeyCode == Keys.Return)
                lvChilds_MouseDoubleClick(sender, null);
        }
    }
}
