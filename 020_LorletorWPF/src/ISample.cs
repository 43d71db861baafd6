using System.Windows;
using System.Windows.Media;

namespace Lorletor.WPF
{
	/// <summary>
	/// Interface to load images from some external system and manage their lifetime.
	/// </summary>
	public interface ILoadImages
	{
		/// <summary>
		/// Images obtained here are handed back through RemoveImage when no longer needed.
		/// </summary>
		ImageSource LoadImage(System.Uri uri);
		void RemoveImage(System.Uri uri);
	}
	/// <summary>
	/// Interface that declares a Content UIElement.
	/// </summary>
	public interface ISingleView
	{
		UIElement View { get; set; }
	}
	public interface ISupportHosted
	{
		void ClickOK();
		void ClickCancel();
		void PrintErrorMessage(string msg);
	}
	/// <summary>
	/// Holds the ISupportHosted that ClickOK, ClickCancel and PrintErrorMessage go to.
	/// </summary>
	public interface ISupportHosting
	{
		ISupportHosted Host { get; set; }
	}
}
