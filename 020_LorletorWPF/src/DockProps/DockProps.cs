/*
 * Contracts for the docking system. IDockProps is a dockable item linked to a host and an
 * IDockMain. IHostDockProps holds items, exposes their IDs, tracks mouse-over and shows a drop
 * marker. IManageProps lists the available IDs and creates an item for a given ID.
 */
using System.Collections.Generic;
using System.Windows;
using System.Xml.Serialization;
using Lorletor.Utils;
using Lorletor.WPF.XML;

namespace Lorletor.WPF.DockProps
{
	public interface IDockProps
	{
		IHostDockProps Host { get; set; }
		IDockMain Main { get; set; }

		double ActualHeight { get; }
		string ID { get; }
		string Title { get; set; }
		bool Locked { get; set; }
	}
	public interface IHostDockProps
	{
		IDockMain Main { get; set; }
		bool IsMouseEntered { get; set; }
		IEnumerable<string> PropIDs { get; }
		void ClearProps();
		void AddProps(IDockProps props);
		void RemoveProps(IDockProps id);
		void MouseEntered();
		void MouseLeft();
		void AddMarker(double height);
		void RemoveMarker();		
	}	
	public interface IManageProps
	{
		void LoadDefaultProps(IDockMain main);
		string[] GetAvailablePropIDs();
		IDockProps CreateProps(IDockMain main, string id);
	}
}
