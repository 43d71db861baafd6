/*
 * Lets the user move objects between a source list and an allocated list using four arrow buttons,
 * with an optional cap on how many can be allocated. Init stores the cap and the available and
 * locked lists, then fills both ListViews. Each item shows its object's ToString and keeps the
 * object in its Tag. Each button moves ListViewItems through xAdd or xAddAll, which skip locked
 * objects, stop at the cap and raise OnRellocation when anything moved. The click handler then
 * refreshes the column headers. Allocated reads the result back from the Tags in the allocated
 * ListView.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.XPath;

namespace Lorletor.SI.Common
{
    public partial class UCAllocationList : UserControl
    {
        /// <summary>
        /// Int32.MaxValue is the default and is treated as no cap; xSetText then shows only a plain
        /// count instead of a count against the maximum.
        /// </summary>
        private int mMaxAllocation = Int32.MaxValue;
        /// <summary>
        /// Label text inserted into both column headers; set by xRefresh on each Init.
        /// </summary>
        private string mName = string.Empty;

        #region Properties

        /// <summary>
        /// The list passed to Init, kept by reference; xRefresh puts into the source list each
        /// entry that is not Equal to an allocated object.
        /// </summary>
        public List<object> Available { get; private set; }
        /// <summary>
        /// Objects whose items neither xAdd nor xAddAll will move, in either direction; matched by
        /// reference with ==, not with Equals. The shorter Init overload sets this to an empty
        /// list.
        /// </summary>
        public List<object> Locked { get; private set; }
        /// <summary>
        /// Builds a fresh list of the allocated items' Tags, in display order, on every read, so
        /// changing the returned list does not change the control.
        /// </summary>
        public List<object> Allocated
        {
            get
            {
                List<object> ret = new List<object>(lvAllocated.Items.Count);
                foreach (ListViewItem lvi in lvAllocated.Items)
                {
                    ret.Add(lvi.Tag);
                }

                return ret;
            }
        }

        public int AllocatedCount { get { return lvAllocated.Items.Count; } }

        /// <summary>
        /// The getter reports only btAdd, while the setter switches all four buttons together.
        /// </summary>
        public bool EnableButtons { get { return btAdd.Enabled; } set { btAddAll.Enabled = btAdd.Enabled = btRemove.Enabled = btRemoveAll.Enabled = value; } }
		#endregion Properties

		/// <summary>
		/// Raised once per button operation that moved at least one item, before any max-reached
		/// message; Init never raises it.
		/// </summary>
		public event EventHandler OnRellocation;

		#region Constructor
		public UCAllocationList()
        {
            InitializeComponent();
            xDoDisables();
        }
        #endregion Constructor

        #region GUI
        public void Init(int maxAllocation, List<object> avail, List<object> allocated, string name)
        {
            Init(maxAllocation, avail, allocated, new List<object>(), name);
        }

        public void Init(int maxAllocation, List<object> avail, List<object> allocated, List<object> locked, string name)
        {
            mMaxAllocation = maxAllocation;
            Available = avail;
            Locked = locked;
            // Both ListViews are cleared and refilled, so anything shown before is replaced.
            xRefresh(name, allocated);
        }

        private void xRefresh(string name, List<object> allocated)
        {
            mName = name;
            //
            xReset();
            // Headers get zero counts here and are set again by xDoDisables once both lists are
            // filled.
            xSetText();
            //
            foreach (object obj in allocated)
            {
                ListViewItem lvi = new ListViewItem(obj.ToString());
                lvi.Tag = obj;
                lvAllocated.Items.Add(lvi);
            }
            //
            foreach (object obj in Available)
            {
                // Allocated is rebuilt from lvAllocated for every available object, so membership
                // is tested with Equals against the items just added. Example: available {A,B,C}
                // with allocated {B} puts A and C in the source list.
                if (!Allocated.Any(o => o.Equals(obj)))
                {
                    //
                    ListViewItem lvi = new ListViewItem(obj.ToString());
                    lvi.Tag = obj;
                    lvSource.Items.Add(lvi);
                }
            }
            //
            xDoDisables();
        }

        private void xDoDisables()
        {
            UCAllocationList_ClientSizeChanged(null, null);
            xSetText();
        }

        private void xReset()
        {
            lvSource.Items.Clear();
            lvAllocated.Items.Clear();
        }

        private void xSetText()
        {
            colSource.Text = string.Format(Properties.Resources.SourceTextNumber, mName, lvSource.Items.Count);
            colAllocated.Text = string.Format(Properties.Resources.AllocatedTextNumber, mName,
                (mMaxAllocation != Int32.MaxValue ? string.Format(Properties.Resources.TextOfText, lvAllocated.Items.Count, mMaxAllocation) : lvAllocated.Items.Count.ToString()));
        }

        private void xAdd(ListView source, ListView dest)
        {
            bool maxReached = false;
            List<ListViewItem> rows = new List<ListViewItem>();

            foreach (ListViewItem lvi in source.SelectedItems)
            {
                // The cap applies only when moving into lvAllocated and is checked before each
                // item is taken. Example: cap 3, two allocated, three selected: the first is taken
                // (2+0<3), the second meets 2+1>=3, so one item moves and the message appears.
                // Selecting exactly enough to fill the cap never shows it.
                if (dest == lvAllocated && lvAllocated.Items.Count + rows.Count >= mMaxAllocation)
                {
                    maxReached = true;
                    break;
                }

                // Locked items stay where they are without any message, but they still pass
                // through the cap check above.
                if (!Locked.Any(r => r == lvi.Tag))
                    rows.Add(lvi);
            }

            //
            if (rows.Count > 0)
            {
                // Items are gathered first and moved afterwards, because an item must leave one
                // ListView before another can take it, and the source collection is not changed
                // while it is being enumerated.
                foreach (ListViewItem lvi in rows) source.Items.Remove(lvi);
                dest.Items.AddRange(rows.ToArray());
                if (OnRellocation != null)
                {
                    OnRellocation(this, new EventArgs());
                }
            }

            // Shown after the move, so the items that fitted are already transferred.
            if (maxReached) MessageBox.Show(this, Properties.Resources.MaxAllocationReached, Properties.Resources.MaxReached, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void xAddAll(ListView source, ListView dest)
        {
            bool maxReached = false;
            List<ListViewItem> rows = new List<ListViewItem>();

            // Same rules as xAdd, but over every item in the source list, selected or not.
            foreach (ListViewItem lvi in source.Items)
            {
                if (dest == lvAllocated && lvAllocated.Items.Count + rows.Count >= mMaxAllocation)
                {
                    maxReached = true;
                    break;
                }

                if (!Locked.Any(r => r == lvi.Tag))
                    rows.Add(lvi);
            }

            //
            if (rows.Count > 0)
            {
                foreach (ListViewItem lvi in rows) source.Items.Remove(lvi);
                dest.Items.AddRange(rows.ToArray());
                if (OnRellocation != null)
                {
                    OnRellocation(this, new EventArgs());
                }
            }

            if (maxReached) MessageBox.Show(this, Properties.Resources.MaxAllocationReached, Properties.Resources.MaxReached, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        #endregion GUI

        #region GUI - Events
        private void btAdd_Click(object sender, EventArgs e)
        {
            xAdd(lvSource, lvAllocated);
            // Each button handler runs this after moving, so the headers show the new counts.
            xDoDisables();
        }

        private void btAddAll_Click(object sender, EventArgs e)
        {
            xAddAll(lvSource, lvAllocated);
            xDoDisables();
        }

        private void btRemove_Click(object sender, EventArgs e)
        {
            xAdd(lvAllocated, lvSource);
            xDoDisables();
        }

        private void btRemoveAll_Click(object sender, EventArgs e)
        {
            xAddAll(lvAllocated, lvSource);
            xDoDisables();
        }

        private void UCAllocationList_ClientSizeChanged(object sender, EventArgs e)
        {
        }

        private void UCAllocationList_SizeChanged(object sender, EventArgs e)
        {
            // Each column fills its list's client width less room for a vertical scroll bar, kept
            // at 1 pixel or more. Example: a client width of 307 with a 17-pixel scroll bar gives
            // 290.
            colSource.Width = Math.Max(lvSource.ClientSize.Width - SystemInformation.VerticalScrollBarWidth, 1);
            colAllocated.Width = Math.Max(lvAllocated.ClientSize.Width - SystemInformation.VerticalScrollBarWidth, 1);
        }
        #endregion GUI - Events
    }
}
