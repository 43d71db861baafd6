/*
 * Contracts for units of an editable tree shown by UCEditTree. IReused pairs Associate and
 * Disassociate calls, and IAttachableView lets a view be rebound to a TreeUnit. ITreeUnit
 * describes a node: its ID, title and parent, icons at 16 to 128 pixels for itself and its default
 * child, and capability flags. It also has factories for children, commands, buttons, menu items,
 * tools and its view, plus add, delete and duplicate Process methods that each return a TreeID.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.Windows.Media;
using Lorletor.WPF.Gfx;

namespace Lorletor.WPF.EditTree
{
	public interface IReused
	{
		void Associate();
		void Disassociate();
	}
	public interface IAttachableView
	{
		void Reattach(TreeUnit unit);
	}

	public interface ITreeUnit
	{
		bool AutoExpand { get; }
		Color? BackColor { get; }
		string ChildUnitType { get; }
		TreeID ID { get; }
		ImageSource LoadChildDefaultIcon128 { get; }
		ImageSource LoadChildDefaultIcon16 { get; }
		ImageSource LoadChildDefaultIcon32 { get; }
		ImageSource LoadChildDefaultIcon64 { get; }
		ImageSource LoadIcon128 { get; }
		ImageSource LoadIcon16 { get; }
		ImageSource LoadIcon32 { get; }
		ImageSource LoadIcon64 { get; }		
		bool SupportsAdd { get; }
		bool SupportsDelete { get; }
		bool SupportsDuplicate { get; }
		string Title { get; }
		UCEditTree Tree { get; }
		string UnitType { get; }
		ScalingImageUri UriIcon { get; }
		ScalingImageUri UriChildDefaultIcon { get; }
		TreeUnit Parent { get; }
		bool IsSelected { get; set; }

		IEnumerable<TreeUnit> CreateChildren();
		IEnumerable<TreeCommand> CreateCommands();
		IEnumerable<TreeCommand> CreateMainButtons();
		IEnumerable<TreeCommand> CreatePopupMenuItems();
		IEnumerable<TreeCommand> CreateTools();
		IEnumerable<TreeCommand> CreateTreeButtons();
		ViewPanel CreateView(TreeID subID);
		bool PrintConfirmDeleteYesNo(IEnumerable<TreeUnit> selectedChild);
		MessageBoxResult PrintError(string msg);
		MessageBoxResult PrintError(Exception ex);
		MessageBoxResult PrintQuestion(string msg, string title, MessageBoxButton buttons);
		TreeID ProcessAddChild();
		TreeID ProcessDeleteChild(TreeUnit selectedChild);
		TreeID ProcessDuplicateChild(TreeUnit selectedChild);
	}
}
