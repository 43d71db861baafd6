/*
 * Exposes a WPF window's native handle through the WinForms IWin32Window interface.
 */
using System;

namespace Lorletor.WPF
{
	public class WPF32Window :
		System.Windows.Forms.IWin32Window
	{
		public IntPtr Handle { get; private set; }

		public WPF32Window(
			System.Windows.Window wpfWindow
		)
		{
			// Read once here; it is zero if the window has no native handle yet.
			Handle = new System.Windows.Interop.WindowInteropHelper(wpfWindow).Handle;
		}
	}
}
