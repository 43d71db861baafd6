/*
 * Contract for the docking coordinator. It tracks the IDockProps being dragged and the host under
 * the cursor, loads and saves the layout through DockSettings, and adds items on the left or
 * right.
 */
using System.Windows;
using Lorletor.WPF.XML;

namespace Lorletor.WPF.DockProps
{
	public enum DOCKLOCATION { Left, Right, }

	public interface IDockMain
	{
		IHostDockProps DraggingOverHost { get; set; }
		IDockProps DraggingProps { get; }		
		bool IsDraggingProps { get; }
		Point MousePosition { get; }
		UIElement View { get; set; }
		void LoadProps(IManageProps overrides, DockSettings settings);
		void SaveProps(DockSettings settings);

		void AddDraggingProps(IDockProps props);
		void RemoveDraggingProps();

		void PropsClosed(IDockProps props);

		void AddProps(DOCKLOCATION location, IDockProps props);
	}
}
