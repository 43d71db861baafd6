/*
 * A button with the tool-bar look that lays out an optional image and an optional text side by
 * side in a horizontal panel. Setting Image or Text to null or empty collapses that part. A
 * 4-pixel gap before the text appears only while an image is set.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Lorletor.WPF
{
	/// <summary>
	/// A flat tool-bar style button with an optional image (32x32 unless sized) and an optional
	/// text beside it. Either part is hidden while it is empty.
	/// </summary>
	public class UCFlatButton : Button
	{
		private readonly Image mImage = new Image { Width = 32, Height = 32, Visibility = Visibility.Collapsed };
		private readonly TextBlock mText = new TextBlock { VerticalAlignment = VerticalAlignment.Center, Visibility = Visibility.Collapsed };

		public UCFlatButton()
		{
			// A resource reference rather than a fixed style, so the tool-bar button style is
			// found in resources and replaced if they change.
			SetResourceReference(StyleProperty, ToolBar.ButtonStyleKey);
			Padding = new Thickness(2);
			var content = new StackPanel { Orientation = Orientation.Horizontal };
			content.Children.Add(mImage);
			content.Children.Add(mText);
			Content = content;
		}

		public ImageSource Image
		{
			get { return mImage.Source; }
			set
			{
				mImage.Source = value;
				mImage.Visibility = value != null ? Visibility.Visible : Visibility.Collapsed;
				xUpdateSpacing();
			}
		}

		public double ImageWidth
		{
			get { return mImage.Width; }
			set { mImage.Width = value; }
		}

		public double ImageHeight
		{
			get { return mImage.Height; }
			set { mImage.Height = value; }
		}

		public string Text
		{
			get { return mText.Text; }
			set
			{
				// A null value is stored as empty, so the getter returns an empty string rather
				// than null after Text = null.
				mText.Text = value ?? string.Empty;
				mText.Visibility = string.IsNullOrEmpty(value) ? Visibility.Collapsed : Visibility.Visible;
				xUpdateSpacing();
			}
		}

		private void xUpdateSpacing()
		{
			// Both setters call this because either change can alter it. Text without an image
			// gets no left margin; text after an image gets 4 pixels.
			mText.Margin = mImage.Source != null ? new Thickness(4, 0, 0, 0) : new Thickness(0);
		}
	}
}
