/*
 * Holds an addable entry that never changes after construction: 16, 32 and 64 pixel icons, a name,
 * a description and a tag object, exposed through read-only properties to satisfy IAddable.
 */
using System.Windows.Forms;

using System.Drawing;
using Lorletor.Panels.Common;
using Lorletor.SI.Config;

namespace Lorletor.SI.Common {
	public class Addable : IAddable {
		private Image mIcon16;
		private Image mIcon32;
		private Image mIcon64;
		private string mName;
		private string mDescription;
		private object mTag;

		public Image Icon16 { get { return mIcon16; } }
		public Image Icon32 { get { return mIcon32; } }
		public Image Icon64 { get { return mIcon64; } }
		public string Name { get { return mName; } }
		public string Description { get { return mDescription; } }
		public object Tag { get { return mTag; } }

		/// <summary>
		/// The arguments are stored exactly as given, with no checks, so any of them may be null.
		/// </summary>
		public Addable(Image icon16, Image icon32, Image icon64, string name, string description, object tag) {
			mIcon16 = icon16;
			mIcon32 = icon32;
			mIcon64 = icon64;
			mName = name;
			mDescription = description;
			mTag = tag;
		}
	}
}
