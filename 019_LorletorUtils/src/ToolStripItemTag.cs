using System;
using System.Windows.Forms;

namespace Lorletor.Utils {
	/// <summary>
	/// Tag class for toolstrip items that preserves the visibility the item was last set to.
	/// When a program sets a toolstrip's item's Visible property to false, the
	/// program loses track of what it was requesting (value-wise).
	/// This class can be used as the Tag object on such toolstrip items, and it allows you
	/// to get back to inquiring the intended value of Visible even if the Visible property
	/// has since changed.
	/// </summary>
	public class ToolStripItemTag<T> : IToolStripItemTag {
		/// <summary>
		/// Toolstrip item that owns this implementation.
		/// </summary>
		public ToolStripItem Item { get; set; }
		/// <summary>
		/// Generic subtag that anybody can use to store miscellaneous information.
		/// </summary>
		public T SubTag { get; set; }
		/// <summary>
		/// Value the item was set to last.
		/// </summary>
		public bool IntendedVisible { get; private set; }
		/// <summary>
		/// Constructs the object.
		/// </summary>
		/// <param name="subTag">Value to set the sub-tag to during construction.</param>
		public ToolStripItemTag(T subTag) {
			// Item stays null with this constructor, so the parameterless SetVisible throws until
			// Item is assigned.
			SubTag = subTag;
		}
		/// <summary>
		/// Constructs the object.
		/// </summary>
		/// <param name="item">Value to set the owning ToolstripItem to during construction.</param>
		/// <param name="subTag">Value to set the sub-tag to during construction.</param>
		public ToolStripItemTag(ToolStripItem item, T subTag) {
			Item			= item;
			SubTag			= subTag;
		}
		/// <summary>
		/// Sets an item's visibility and keeps track of the intended value.
		/// </summary>
		/// <param name="item">Toolstrip item to set properties on.</param>
		/// <param name="visible">Value to set the toolstrip item visibility to.</param>
		public void SetVisible(ToolStripItem item, bool visible) {
			// IntendedVisible is recorded before the Visible assignment, so it holds the requested
			// value even though the Visible getter also reports false while a parent is hidden.
			IntendedVisible	= visible;
			item.Visible	= visible;
		}
		/// <summary>
		/// Sets the owning item's visibility while keeping track of the new visibility.
		/// </summary>
		/// <param name="visible">Value to set the toolstrip item to.</param>
		public void SetVisible(bool visible) {
			// The overload taking an item works without an owner; only this one depends on Item
			// being set.
			if (Item == null) {
				throw new InvalidOperationException("ToolStripItemTag Item is null.");
			}
			// Goes through the same path as the explicit overload, so IntendedVisible and Visible
			// are updated together.
			SetVisible(Item, visible);
		}
	}
}
