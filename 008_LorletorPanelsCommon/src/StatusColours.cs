/*
 * Supplies background colours for status states in the panel UI. Each default is fixed in a
 * readonly DEFAULT_ field, and the current value is held in a ThreadValue that a static property
 * reads and writes. Assigning a property changes only that ThreadValue and leaves the DEFAULT_
 * field as it was, so assigning the default back restores the starting colour. All eleven states
 * follow the same field, wrapper and property pattern.
 */
using System.Windows.Media;
using Lorletor.Utils;

namespace Lorletor.Panels.Common
{
	public static class StatusColours
	{
		/// <summary>
		/// These are System.Windows.Media colours, not the System.Drawing types used for panel
		/// images.
		/// </summary>
		public static readonly Color DEFAULT_COLOR_PASSIVE     = Colors.Bisque;
		public static readonly Color DEFAULT_COLOR_ALARM       = Colors.Red;
		public static readonly Color DEFAULT_COLOR_PREALARM    = Colors.HotPink;
		public static readonly Color DEFAULT_COLOR_SELECTED    = Colors.SkyBlue;
		public static readonly Color DEFAULT_COLOR_FAULT       = Colors.Gold;
		public static readonly Color DEFAULT_COLOR_DISABLE     = Colors.DarkGray;
		public static readonly Color DEFAULT_COLOR_ENABLE      = Colors.LightGreen;
		public static readonly Color DEFAULT_COLOR_TEST        = Colors.Tan;
		public static readonly Color DEFAULT_COLOR_NORMAL      = Colors.White;
		public static readonly Color DEFAULT_COLOR_ACTIVATED   = Colors.LightSalmon;
		public static readonly Color DEFAULT_COLOR_DEACTIVATED = Colors.Plum;

		/// <summary>
		/// Each ThreadValue is seeded with its matching DEFAULT_ colour, so a property returns the
		/// default until something assigns it.
		/// </summary>
		static ThreadValue<Color> mPassiveBG = new ThreadValue<Color>(DEFAULT_COLOR_PASSIVE);
		/// <summary>
		/// Getter and setter both go through Value, so every reader and writer of sPassiveBG sees
		/// whatever the ThreadValue holds.
		/// </summary>
		public static Color sPassiveBG { get => mPassiveBG.Value; set => mPassiveBG.Value = value; }

		static ThreadValue<Color> mAlarmBG = new ThreadValue<Color>(DEFAULT_COLOR_ALARM);
		public static Color sAlarmBG { get => mAlarmBG.Value; set => mAlarmBG.Value = value; }

		static ThreadValue<Color> mPreAlarmBG = new ThreadValue<Color>(DEFAULT_COLOR_PREALARM);
		public static Color sPreAlarmBG { get => mPreAlarmBG.Value; set => mPreAlarmBG.Value = value; }

		static ThreadValue<Color> mSelectedBG = new ThreadValue<Color>(DEFAULT_COLOR_SELECTED);
		public static Color sSelectedBG { get => mSelectedBG.Value; set => mSelectedBG.Value = value; }

		static ThreadValue<Color> mFaultBG = new ThreadValue<Color>(DEFAULT_COLOR_FAULT);
		public static Color sFaultBG { get => mFaultBG.Value; set => mFaultBG.Value = value; }

		static ThreadValue<Color> mDisableBG = new ThreadValue<Color>(DEFAULT_COLOR_DISABLE);
		public static Color sDisableBG { get => mDisableBG.Value; set => mDisableBG.Value = value; }

		static ThreadValue<Color> mEnableBG = new ThreadValue<Color>(DEFAULT_COLOR_ENABLE);
		public static Color sEnableBG { get => mEnableBG.Value; set => mEnableBG.Value = value; }

		static ThreadValue<Color> mTestBG = new ThreadValue<Color>(DEFAULT_COLOR_TEST);
		public static Color sTestBG { get => mTestBG.Value; set => mTestBG.Value = value; }

		static ThreadValue<Color> mNormalBG = new ThreadValue<Color>(DEFAULT_COLOR_NORMAL);
		public static Color sNormalBG { get => mNormalBG.Value; set => mNormalBG.Value = value; }

		static ThreadValue<Color> mActivatedBG = new ThreadValue<Color>(DEFAULT_COLOR_ACTIVATED);
		public static Color sActivatedBG { get => mActivatedBG.Value; set => mActivatedBG.Value = value; }

		static ThreadValue<Color> mDeactivatedBG = new ThreadValue<Color>(DEFAULT_COLOR_DEACTIVATED);
		public static Color sDeactivatedBG { get => mDeactivatedBG.Value; set => mDeactivatedBG.Value = value; }
	}
}
