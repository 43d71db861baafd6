using System.Linq;
using System.Windows.Forms;

namespace Lorletor.Utils {
	/// <summary>
	/// Extensions to toolstrip items.
	/// </summary>
	public static class MenuItemEx {
		/// <summary>
		/// Sets the visibility of a toolstrip item while keeping track of the new visibility.
		/// </summary>
		/// <param name="item">Item to set the visibility on.</param>
		/// <param name="visible">Value to set the visibility to.</param>
		public static void SetVisible(this ToolStripItem item, bool visible) {
			// A Tag of any other type is replaced, and whatever it held is lost.
			IToolStripItemTag tag = item.Tag as IToolStripItemTag;
			if (tag == null) {
				// The new tag holds the item as its owner and a null sub-tag.
				item.Tag = tag = new ToolStripItemTag<object>(item, null);
			}
			tag.SetVisible(item, visible);
		}
		/// <summary>
		/// Returns the last value that the toolstrip item's visibility property was set to.
		/// Unlike the Visible property, this is unaffected by setting a parent invisible.
		/// </summary>
		/// <param name="item">Item to get the value from.</param>
		/// <returns>The last value the Visible property was set to.</returns>
		public static bool GetIntendedVisible(this ToolStripItem item) {
			// Reading creates a tag as a side effect; an item never set through these helpers
			// reports false, not its current Visible value.
			IToolStripItemTag tag = item.Tag as IToolStripItemTag;
			if (tag == null) {
				item.Tag = tag = new ToolStripItemTag<object>(item, null);
			}
			return tag.IntendedVisible;
		}
		/// <summary>
		/// Iterates a collection and creates a ToolStripItemTag for every item in it.
		/// </summary>
		/// <typeparam name="T">Value to give to `subTag` when creating ToolStripItemTag.</typeparam>
		/// <param name="items">Collection to iterate.</param>
		/// <param name="defaultVisibility">Visibility to set each item in the collection to (if any.)</param>
		/// <param name="subTag">The tag to give to all the menu items within.</param>
		public static void sCreateToolStripItemTag<T>(ToolStripItemCollection items, bool defaultVisibility, T subTag) {
			// Every item in the collection, separators included, gets a tag and the given
			// visibility.
			foreach (ToolStripItem item in items.OfType<ToolStripItem>()) {
				// Only a tag of exactly ToolStripItemTag<T> is reused; a tag with a different T is
				// replaced.
				ToolStripItemTag<T> tag = item.Tag as ToolStripItemTag<T>;
				if (tag == null) {
					item.Tag = tag = new ToolStripItemTag<T>(item, subTag);
				} else {
					tag.Item = item;
					tag.SubTag = subTag;
				}
				tag.SetVisible(item, defaultVisibility);

				var subItem = item as ToolStripMenuItem;
				if (subItem != null) {
					// Recursion reaches only ToolStripMenuItem drop-downs, with the same
					// visibility and sub-tag all the way down.
					sCreateToolStripItemTag(subItem.DropDownItems, defaultVisibility, subTag);
				}
			}
		}
		/// <summary>
		/// Looks for separator items with an associated ToolStripItemTag and makes sure
		/// that they are only visible if visible items are definitely between non-separator
		/// items.
		/// </summary>
		public static void sHideShowSeparators(ToolStripItemCollection items) {
			// Items without a tag are left out entirely, so they never count as content between
			// separators.
			var itemTags = items.OfType<ToolStripItem>().Select(r => new { Item = r, Tag = r.Tag as IToolStripItemTag }).Where(r => r.Tag != null).ToArray();
			// Separators are kept even when hidden, so a separator hidden on an earlier pass can
			// be shown again.
			var itemTagsVisibles = itemTags.Where(r => r.Tag.IntendedVisible || r.Item is ToolStripSeparator).ToArray();

			bool foundNonSep = false;
			foreach (var itemTag in itemTagsVisibles) {
				if (itemTag.Item is ToolStripSeparator) {
					// A separator is shown only after at least one visible non-separator since the
					// last shown separator; leading and back-to-back separators are hidden.
					if (foundNonSep) {
						itemTag.Tag.SetVisible(itemTag.Item, true);
						foundNonSep = false;
					} else {
						itemTag.Tag.SetVisible(itemTag.Item, false);
					}
				} else {
					foundNonSep = true;
				}
			}

			// A trailing shown separator is hidden, then the next last visible item is checked,
			// until the last visible item is not a separator or nothing is visible.
			var lastTagItem = itemTagsVisibles.LastOrDefault(r => r.Tag.IntendedVisible);
			while (lastTagItem?.Item is ToolStripSeparator) {
				lastTagItem.Tag.SetVisible(lastTagItem.Item, false);
				lastTagItem = itemTagsVisibles.LastOrDefault(r => r.Tag.IntendedVisible);
			}

			// Only menu items intended to be visible are walked; hidden sub-menus keep their
			// separator states.
			foreach (var subMenuItem in itemTags.Where(r => r.Tag.IntendedVisible).Select(r => r.Item).OfType<ToolStripMenuItem>()) {
				sHideShowSeparators(subMenuItem.DropDownItems);
			}
		}
	}
}
