/*
 * Contracts between a surface that hosts draggable items and the items themselves. The host tracks
 * the hovered, selected and dragging items, the zoom and the mouse position, and each item reports
 * its state, moves by a vector and starts or stops dragging.
 */
using System.Windows;
using System.Windows.Controls;

namespace Lorletor.WPF.Dragging
{
	public interface IDragHost : ItemsHost
	{		
		IDragItem MouseHoverItem { get; set; }
		IDragItem SelectedItem { get; set; }
		IDragItem DraggingItem { get; set; }
		bool IsUserAddable { get; set; }
		bool IsUserDeletable { get; set; }
		double ZoomLevel { get; }
		void ObtainFocus();
		Point GetMousePosition();
		Point GetCentrePosition();
		double GetMinMoveDistanceForDrag();
		void ShowGridLines(bool show);
		/// <summary>
		/// Lets a host refuse a drag for a given item; UCDragHost refuses while Shift is held.
		/// </summary>
		bool GetAllowDragging(IDragItem sender);
	}
	public interface IDragItem
	{
		IDragHost Host { get; }
		bool IsHovered { get; set; }
		bool IsSelected { get; set; }
		bool IsDragging { get; }
		bool IsUserResizable { get; set; }
		bool IsUserResizableCorners { get; set; }
		bool IsUserDraggable { get; set; }
		DependencyObject Parent { get; }
		void Move(Vector direction);
		bool StartDragging();
		void StopDragging();
		void ZoomChanged(Point oldMousePos);
	}
	public interface ItemsHost
	{
		void RefreshItems();
	}
}
