/*
 * Extension helpers for WPF windows. They extend the glass frame into the client area using the
 * DWM API scaled for DPI, size a window to its content on chosen axes, show owned and centred
 * dialogs, and report errors in message boxes. TryAction wraps an action so that any exception
 * becomes a warning box and a false result.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Interop;
using System.Runtime.InteropServices; 
using System.Drawing;

namespace Lorletor.WPF
{
	public static class WindowEx
	{
		[DllImport("DwmApi.dll", EntryPoint= "DwmExtendFrameIntoClientArea")]
		private static extern 
		int xExternDwmExtendFrameIntoClientArea( 
			IntPtr hwnd, 
			ref CLIENTAREAMARGINS pMarInset
		); 

		/// <summary>
		/// Ratio of physical pixels to 96-DPI WPF units; for example, 144 DPI gives 1.5 on that
		/// axis.
		/// </summary>
		public static Vector
		sCalcWPFPixelToPhysical(
			IntPtr			hWnd
		)
		{
			using (Graphics graphics = Graphics.FromHwnd(hWnd))
			{
				return new Vector(
					graphics.DpiX / 96,
					graphics.DpiY / 96
				);
			}
		}

		public static System.Windows.Forms.IWin32Window
		ToWin32Window(
			this Window		o
		)
		{
			return (new WPF32Window(o));
		}

		public static void 
		SetGlassEffectPadding(
			this Window			o,
			Thickness			padding
		)
		{
			try
			{
				// The composition background must be fully transparent for the glass frame to show
				// through.
				IntPtr hWnd = new WPF32Window(o).Handle;

				HwndSource source = HwndSource.FromHwnd(hWnd); 
				source.CompositionTarget.BackgroundColor = System.Windows.Media.Color.FromArgb(0, 0, 0, 0); 

				Vector vdpi = sCalcWPFPixelToPhysical(hWnd);

				CLIENTAREAMARGINS m;
				// Padding is given in WPF units and converted to pixels; for example, a left
				// padding of 10 at factor 1.5 becomes 15.
				m.cxLeftWidth = Convert.ToInt32(padding.Left * vdpi.X);
				m.cxRightWidth = Convert.ToInt32(padding.Right * vdpi.X);
				m.cyTopHeight = Convert.ToInt32(padding.Top * vdpi.Y);
				m.cyBottomHeight = Convert.ToInt32(padding.Bottom * vdpi.Y);

				xExternDwmExtendFrameIntoClientArea(
					source.Handle,
					ref m
				);
			} catch (DllNotFoundException)
			{ // windows versions < Vista do not have DwmApi.dll
				// This fallback changes the application's main window, not o.
				Application.Current.MainWindow.Background = System.Windows.Media.Brushes.White;
			}
		}

		public static void
		AutoSizeToContent(
			this Window				o,
			double?					width,
			double?					height
		)
		{
			// A null axis clears its explicit size so that axis follows the content; when both are
			// given, sizing is Manual.
			if (width == null)
			{
				o.ClearValue(Window.WidthProperty);
			} else
			{
				o.Width = width.Value;
			}

			if (height == null)
			{
				o.ClearValue(Window.HeightProperty);
			} else
			{
				o.Height = height.Value;
			}

			if (width == null && height == null)
			{
				o.SizeToContent = SizeToContent.WidthAndHeight;
			} else if (width == null)
			{
				o.SizeToContent = SizeToContent.Width;
			} else if (height == null)
			{
				o.SizeToContent = SizeToContent.Height;
			} else
			{
				o.SizeToContent = SizeToContent.Manual;
			}
		}

		public static bool?
		ShowDialog(
			this Window				o,
			Window					parent
		)
		{
			// The parent must be non-null, because its Icon and FontFamily are copied; the dialog
			// is centred on it and kept off the taskbar.
			o.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			o.WindowState			= WindowState.Normal;
			o.ShowInTaskbar			= false;
			o.Owner					= parent;
			o.Icon					= parent.Icon;
			o.FontFamily			= parent.FontFamily;
			return (o.ShowDialog());
		}

		public static bool
		TryAction(
			this Window				o,
			Action					action
		)
		{
			return (TryAction(o, Properties.Resources.GeneralError, action));
		}

		public static bool
		TryAction(
			this Window				o,
			string					title,
			Action					action
		)
		{
			// Exceptions are not rethrown: the message is shown as a warning and false is
			// returned.
			try
			{
				action();
			} catch (Exception ex)
			{
				MessageBox.Show(
					o,
					ex.Message,
					title,
					MessageBoxButton.OK,
					MessageBoxImage.Warning
				);
				return (false);
			}

			return (true);
		}

		public static void
		ShowError(
			this Window			parent,
			Exception			ex
		)
		{
			ShowError(parent, ex.Message);
		}

		public static void
		ShowError(
			this Window			parent,
			string				msg
		)
		{
			MessageBox.Show(
				parent,
				msg,
				Properties.Resources.GeneralError,
				MessageBoxButton.OK,
				MessageBoxImage.Exclamation,
				MessageBoxResult.OK,
				MessageBoxOptions.None
			);
		}

		public static void
		ShowError(
			Exception			ex
		)
		{
			ShowError(ex.Message);
		}

		public static void
		ShowError(
			string				msg
		)
		{
			// Without a parent the message box has no owner window.
			MessageBox.Show(
				msg,
				Properties.Resources.GeneralError,
				MessageBoxButton.OK,
				MessageBoxImage.Exclamation,
				MessageBoxResult.OK,
				MessageBoxOptions.None
			);
		}

		/// <summary>
		/// Field order matches the Win32 MARGINS layout that DwmExtendFrameIntoClientArea expects:
		/// left, right, top, bottom.
		/// </summary>
		private struct CLIENTAREAMARGINS
		{
			public int cxLeftWidth;
			public int cxRightWidth;
			public int cyTopHeight;
			public int cyBottomHeight;
		};
	}
}
