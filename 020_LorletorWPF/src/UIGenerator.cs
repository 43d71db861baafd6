/*
 * Builds a WPF control tree from a SettingsUIMap and binds each control to a settings object. A
 * BuildInto overload sets the target as DataContext and stores it in mTargetSettings, which the
 * password creator reads later. Each map element goes through xCreate, which picks a per-type
 * creator and then xApplyBases, which recursively builds child elements, wraps the element in a
 * left label when asked, and applies grid, dock, size and colour settings. Creators flagged
 * DefaultFocus overwrite mDefaultFocus, so the last one created in depth-first order wins, and
 * BuildInto never clears it. PasswordBox values are copied by reflection in event handlers, and
 * button clicks are forwarded to the map element's Clicked method.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using Lorletor.Utils;
using Lorletor.Utils.XML;
using Xceed.Wpf.Toolkit;
using Binding = System.Windows.Data.Binding;
using Button = System.Windows.Controls.Button;
using CheckBox = System.Windows.Controls.CheckBox;
using ColorPicker = Xceed.Wpf.Toolkit.ColorPicker;
using ComboBox = System.Windows.Controls.ComboBox;
using Control = System.Windows.Controls.Control;
using Grid = System.Windows.Controls.Grid;
using RadioButton = System.Windows.Controls.RadioButton;
using UserControl = System.Windows.Controls.UserControl;

namespace Lorletor.WPF
{
	// auto generation of UI elements from a SettingsUIMap
	public class UIGenerator
	{
		#region Variables

		// target to bind to object
		private object mTargetSettings;

		// previously created and currently active default focus element (e.g. first password box)
		private UIElement mDefaultFocus;

		#endregion

		#region Properties

		// the map to generate from
		public SettingsUIMap Map { get; }

		// element, if any, created that should gain default focus
		public UIElement DefaultFocus => mDefaultFocus;

		#endregion

		#region Constructor

		// create UI Generator around a UI map
		public UIGenerator(SettingsUIMap map)
		{
			// Map is not checked here; a null map makes the Panel and ContentControl BuildInto
			// overloads return without doing anything.
			Map = map;
		}

		#endregion

		#region Methods (main)

		// build a UI element into a control, autodetect management
		public void BuildInto(UIElement element, object targetSettings)
		{
			// try panel functions
			Panel elementPanel = element as Panel;
			// Dispatches on the runtime type of the element, so callers holding only a UIElement
			// reach the right overload.
			if (elementPanel != null)
			{
				BuildInto(elementPanel, targetSettings);
				return;
			}

			// try content functions
			ContentControl elementContent = element as ContentControl;
			if (elementContent != null)
			{
				// The target is converted with 'as', so an object that does not implement
				// ISettings becomes null and all generated bindings have no source.
				BuildInto(elementContent, targetSettings as ISettings);
				return;
			}

			// Any element that is neither a Panel nor a ContentControl ends up here; a null
			// element also fails here, with a NullReferenceException from GetType.
			throw new InvalidOperationException("Unknown UIElement type: " + element.GetType().Name);
		}

		// generate and build into a target panel
		public void BuildInto(Panel element, object targetSettings)
		{
			// stop if bad map
			if (Map == null)
				return;

			// set data context for automatic bindings
			element.DataContext = targetSettings;
			// The target must be stored before any children are created, because the password
			// creator reads mTargetSettings while building.
			mTargetSettings = targetSettings;

			// create UI
			xApplyBasesFrameMulti(element, Map);
		}

		/// <summary>
		/// Only the first child of the map is built, because a ContentControl holds a single
		/// content; an empty Children list leaves the existing Content unchanged.
		/// </summary>
		public void BuildInto(ContentControl element, ISettings targetSettings)
		{
			// stop if bad map
			if (Map == null)
				return;

			// set data context for automatic bindings
			element.DataContext = targetSettings;
			mTargetSettings = targetSettings;

			// create UI
			if (Map.Children.Count > 0)
				element.Content = xCreate(Map.Children[0]);
		}
		#endregion

		#region Methods (part)

		// get UIElement for a child element
		private UIElement xCreate(SettingsUIMap.Element settings)
		{
			// The first matching 'is' test wins, so a map type derived from another must be tested
			// before its base. SubGrid is tested before Grid for this reason, and its creator then
			// treats it as a Grid.
			if (settings is SettingsUIMap.CheckGroup)
				return xApplyBases(xCreate((SettingsUIMap.CheckGroup)settings), settings);
			if (settings is SettingsUIMap.CheckSetting)
				return xApplyBases(xCreate((SettingsUIMap.CheckSetting)settings), settings);
			if (settings is SettingsUIMap.RadioCheck)
				return xApplyBases(xCreate((SettingsUIMap.RadioCheck)settings), settings);
			if (settings is SettingsUIMap.Check)
				return xApplyBases(xCreate((SettingsUIMap.Check)settings), settings);
			if (settings is SettingsUIMap.ComboBox)
				return xApplyBases(xCreate((SettingsUIMap.ComboBox)settings), settings);
			if (settings is SettingsUIMap.ListBox)
				return xApplyBases(xCreate((SettingsUIMap.ListBox)settings), settings);
			if (settings is SettingsUIMap.SubGrid)
				return xApplyBases(xCreate((SettingsUIMap.SubGrid)settings), settings);
			if (settings is SettingsUIMap.Grid)
				return xApplyBases(xCreate((SettingsUIMap.Grid)settings), settings);
			if (settings is SettingsUIMap.Dock)
				return xApplyBases(xCreate((SettingsUIMap.Dock)settings), settings);
			if (settings is SettingsUIMap.GroupBox)
			    return xApplyBases(xCreate((SettingsUIMap.GroupBox)settings), settings);
            if (settings is SettingsUIMap.Password)
				return xApplyBases(xCreate((SettingsUIMap.Password)settings), settings);
			if (settings is SettingsUIMap.PathDirectory)
				return xApplyBases(xCreate((SettingsUIMap.PathDirectory)settings), settings);
			if (settings is SettingsUIMap.PathFile)
				return xApplyBases(xCreate((SettingsUIMap.PathFile)settings), settings);
			if (settings is SettingsUIMap.Stack)
				return xApplyBases(xCreate((SettingsUIMap.Stack)settings), settings);
			if (settings is SettingsUIMap.Tab)
				return xApplyBases(xCreate((SettingsUIMap.Tab)settings), settings);
			if (settings is SettingsUIMap.Textbox)
				return xApplyBases(xCreate((SettingsUIMap.Textbox)settings), settings);
			if (settings is SettingsUIMap.LabelCollapsibleTitle)
				return xApplyBases(xCreate((SettingsUIMap.LabelCollapsibleTitle)settings), settings);
			if (settings is SettingsUIMap.LabelTitle)
				return xApplyBases(xCreate((SettingsUIMap.LabelTitle)settings), settings);
			if (settings is SettingsUIMap.Label)
				return xApplyBases(xCreate((SettingsUIMap.Label)settings), settings);
			if (settings is SettingsUIMap.ValueDecimal)
				return xApplyBases(xCreate((SettingsUIMap.ValueDecimal)settings), settings);
			if (settings is SettingsUIMap.ValueDouble)
				return xApplyBases(xCreate((SettingsUIMap.ValueDouble)settings), settings);
			if (settings is SettingsUIMap.ValueInt)
				return xApplyBases(xCreate((SettingsUIMap.ValueInt)settings), settings);
			if (settings is SettingsUIMap.ColorPicker)
				return xApplyBases(xCreate((SettingsUIMap.ColorPicker)settings), settings);

			// order matters
			if (settings is SettingsUIMap.ButtonLabelled)
				return xApplyBases(xCreate((SettingsUIMap.Button)settings), settings);
			if (settings is SettingsUIMap.Button)
				return xApplyBases(xCreate((SettingsUIMap.Button)settings), settings);
			if (settings is SettingsUIMap.CheckList)
				return xApplyBases(xCreate((SettingsUIMap.CheckList)settings), settings);

			// Reached for unrecognised map types; a null settings value also ends here and throws
			// a NullReferenceException from GetType.
			throw new InvalidOperationException("Unknown element type: " + settings.GetType().Name);
		}

		// apply common base elements to an element
		// e.g. label, dimension, color...
		private UIElement xApplyBases(UIElement element, SettingsUIMap.Element settings)
		{
			// check stuff
			if (settings is ISettingsUIMapFramepartMulti)
				xApplyBasesFrameMulti(element, (ISettingsUIMapFramepartMulti)settings);
			// Children are built into the bare control first. A control can get both a multi-child
			// and a single-child frame if its map type implements both interfaces.
			if (settings is ISettingsUIMapFramepartSingle)
				xApplyBasesFrameSingle(element, (ISettingsUIMapFramepartSingle)settings);
			// The labelled wrapper replaces the element. Because xApplyBasesCommon runs
			// afterwards, grid position, dock and size land on the wrapper, which is the object
			// that actually sits in the parent panel.
			if (settings is ISettingsUIMapLabelled)
				element = xCreateLabelled(element, (ISettingsUIMapLabelled)settings);

			// apply common
			xApplyBasesCommon(element, settings);

			// done
			return element;
		}

		// apply common base elements to a UI element -- on sub-elements
		private void xApplyBasesCommon(UIElement element, SettingsUIMap.Element settings)
		{
			// check grid stuff
			if (settings.ColumnIndex != 0)
				Grid.SetColumn(element, settings.ColumnIndex);
			// Zero is treated as unset for all four grid values, so the WPF defaults (index 0,
			// span 1) remain. A span can therefore never be set to 0 through the map.
			if (settings.ColumnSpan != 0)
				Grid.SetColumnSpan(element, settings.ColumnSpan);
			if (settings.RowIndex != 0)
				Grid.SetRow(element, settings.RowIndex);
			if (settings.RowSpan != 0)
				Grid.SetRowSpan(element, settings.RowSpan);

			// Margin is uniform; for example Margin 4 gives Thickness(4,4,4,4). Size and alignment
			// apply only to FrameworkElements.
			FrameworkElement elementDim = element as FrameworkElement;
			if (elementDim != null)
			{
				// apply margin
				if (settings.Margin != 0)
					elementDim.Margin = new Thickness(settings.Margin);

				// apply dimensions
				switch (settings.HeightMode)
				{
					// Enum values with no case here, such as Left or Right used as a height mode,
					// leave height and vertical alignment at their defaults. Fixed sets an
					// explicit Height and leaves the alignment alone.
					case SettingsUIMap.DIMENSIONMODE.Fixed:
						elementDim.Height = settings.FixedHeight;
						break;
					case SettingsUIMap.DIMENSIONMODE.Stretch:
						elementDim.VerticalAlignment = VerticalAlignment.Stretch;
						break;
					case SettingsUIMap.DIMENSIONMODE.Center:
						elementDim.VerticalAlignment = VerticalAlignment.Center;
						break;
					case SettingsUIMap.DIMENSIONMODE.Top:
						elementDim.VerticalAlignment = VerticalAlignment.Top;
						break;
					case SettingsUIMap.DIMENSIONMODE.Bottom:
						elementDim.VerticalAlignment = VerticalAlignment.Bottom;
						break;
				}
				switch (settings.WidthMode)
				{
					// Mirrors the height switch: Fixed sets Width, and any mode without a case
					// here, such as Top, leaves the defaults untouched.
					case SettingsUIMap.DIMENSIONMODE.Fixed:
						elementDim.Width = settings.FixedWidth;
						break;
					case SettingsUIMap.DIMENSIONMODE.Stretch:
						elementDim.HorizontalAlignment = HorizontalAlignment.Stretch;
						break;
					case SettingsUIMap.DIMENSIONMODE.Center:
						elementDim.HorizontalAlignment = HorizontalAlignment.Center;
						break;
					case SettingsUIMap.DIMENSIONMODE.Left:
						elementDim.HorizontalAlignment = HorizontalAlignment.Left;
						break;
					case SettingsUIMap.DIMENSIONMODE.Right:
						elementDim.HorizontalAlignment = HorizontalAlignment.Right;
						break;
				}

				// check dock stuff
				if (settings.Dock != null)
				{
					// DOCK.Fill has no case, so such an element keeps DockPanel's default attached
					// dock value. Its filling comes from being inserted last in
					// xApplyBasesFrameMulti, because DockPanel stretches its last child by
					// default.
					switch ((SettingsUIMap.DOCK)settings.Dock)
					{
						case SettingsUIMap.DOCK.Left:
							elementDim.SetValue(DockPanel.DockProperty, System.Windows.Controls.Dock.Left);
							break;
						case SettingsUIMap.DOCK.Right:
							elementDim.SetValue(DockPanel.DockProperty, System.Windows.Controls.Dock.Right);
							break;
						case SettingsUIMap.DOCK.Top:
							elementDim.SetValue(DockPanel.DockProperty, System.Windows.Controls.Dock.Top);
							break;
						case SettingsUIMap.DOCK.Bottom:
							elementDim.SetValue(DockPanel.DockProperty, System.Windows.Controls.Dock.Bottom);
							break;
					}
				}
			}

			// Controls take both colours. Panels take only the background, because Panel has no
			// Foreground. Elements that are neither, such as TextBlock, ignore both colours.
			Control elementColor = element as Control;
			if (elementColor != null)
			{
				// color settings
				if (settings.Background != null)
					elementColor.Background = new SolidColorBrush((Color)settings.Background);
				if (settings.Foreground != null)
					elementColor.Foreground = new SolidColorBrush((Color)settings.Foreground);
			}

			// Panels such as the generated Grid, DockPanel and StackPanel are not Controls, so
			// they need this separate check to receive a background.
			Panel elementBackColor = element as Panel;
			if (elementBackColor != null)
			{
				// color settings
				if (settings.Background != null)
					elementBackColor.Background = new SolidColorBrush((Color)settings.Background);
			}
		}

		// build a multi-content frame into an existing element given its settings
		private void xApplyBasesFrameMulti(UIElement element, ISettingsUIMapFramepartMulti settings)
		{
			// build up children
			Panel parent = element as Panel;
			// Only Panels receive children here; the list is silently skipped for any other
			// control.
			if (parent != null)
			{
				// important to delay insert DOCK.FILL last
				List<UIElement> lockFill = new List<UIElement>();

				// normal
				foreach (SettingsUIMap.Element child in settings.Children)
				{
					// Each child is created completely, including its own children and bases,
					// before it is inserted.
					UIElement childElement = xCreate(child);
					// Fill children are deferred. For example, children A(Fill), B(Top) and C(no
					// dock) are added in the order B, C, A, so A becomes the last child and fills
					// the remaining space.
					if (child.Dock != null)
						if ((SettingsUIMap.DOCK) child.Dock == SettingsUIMap.DOCK.Fill)
						{
							lockFill.Add(childElement);
							continue;
						}

					parent.Children.Add(childElement);
				}

				// lastly-insert fills
				foreach (UIElement element2 in lockFill)
					parent.Children.Add(element2);
			}
		}

		// build a single-content frame into an existing element given its settings
		private void xApplyBasesFrameSingle(UIElement element, ISettingsUIMapFramepartSingle settings)
		{
			// build up child
			ContentControl parent = element as ContentControl;
			// Nothing happens unless the element is a ContentControl and a child is defined; any
			// existing Content is replaced.
			if (parent != null)
				if (settings.Child != null)
					parent.Content = xCreate(settings.Child);
		}

		// apply labels
		private UIElement xCreateLabelled(UIElement element, ISettingsUIMapLabelled settings)
		{
			// default check
			if (!settings.UseLeftLabel)
				return element;

			// create
			UCGeneratedSetting elementLabelled = new UCGeneratedSetting(element);

			// set label
			elementLabelled.LabelText = settings.Label;

			// done
			return elementLabelled;
		}
		#endregion

		#region UI Creators

		// check
		private UIElement xCreate(SettingsUIMap.Check settings)
		{
			// create
			CheckBox element = new CheckBox {HorizontalAlignment = HorizontalAlignment.Left};

			// bind to the target and invert maybe
			if (settings.InvertBool)
			{
				// With InvertBool the converter flips the value both ways, so a true setting shows
				// an unchecked box and checking the box writes false.
				element.SetBinding(ToggleButton.IsCheckedProperty,
					new Binding(settings.TargetPropertyFull) {Converter = new InverseBoolConverter()});
			}
			else
			{
				// The string overload binds the path relative to the inherited DataContext, which
				// is the target set in BuildInto.
				element.SetBinding(ToggleButton.IsCheckedProperty, settings.TargetPropertyFull);
			}

			// set content
			if (settings.UseClassLabel)
			{
				// When UseClassLabel is set, the label is shown on the checkbox itself in bold
				// rather than through a left-label wrapper.
				element.Content = settings.Label;
				element.FontWeight = FontWeights.Bold;
			}

			// done
			if (settings.DefaultFocus)
				mDefaultFocus = element;

			// done
			return element;
		}

		// checkgroup
		private UIElement xCreate(SettingsUIMap.CheckGroup settings)
		{
			// create, force style
			UCGeneratedCheckGroup element = new UCGeneratedCheckGroup(settings.CheckBoxMode);

			// configure
			element.CheckSetting.LabelText = settings.Label ?? string.Empty;

			// setup the check setting
			if (settings.InvertBool)
			{
				// The bool binding goes on the group's inner check setting rather than on the
				// group control, so the header toggle drives the stored value.
				element.CheckSetting.SetBinding(UCGeneratedSetting.IsCheckedProperty,
					new Binding(settings.TargetPropertyFull) {Converter = new InverseBoolConverter()});
			}
			else
			{
				element.CheckSetting.SetBinding(UCGeneratedSetting.IsCheckedProperty, settings.TargetPropertyFull);
			}

			// A radio group name is applied only in radio mode; in checkbox mode the group name
			// from the map is ignored.
			if (!settings.CheckBoxMode)
				element.CheckSetting.RadioGroupName = settings.RadioGroupName;

			// add setting
			UIElement elementSetting = xCreate(settings.Content);

			// set style
			if (elementSetting != null)
			{
				// The content is indented 6 units to the left and pulled 3 units into the right
				// edge of the group.
				element.AddSettingElement(elementSetting);
				FrameworkElement elementFrame = elementSetting as FrameworkElement;
				if (elementFrame != null)
					elementFrame.Margin = new Thickness(6, 0, -3, 0);
			}

			// done
			return element;
		}

		// check list
		private UIElement xCreate(SettingsUIMap.CheckList settings)
		{
			// factory
			UCGeneratedCheckList element = new UCGeneratedCheckList();

			// config
			element.LabelText = settings.Label ?? string.Empty;

			// bind basic
			element.SetBinding(settings.TargetPropertyFull,
				SettingsUIMap.sGenPropPath(settings.ParentPath, settings.ItemCheckedProperty),
				SettingsUIMap.sGenPropPath(settings.ParentPath, settings.ItemTextProperty),
				SettingsUIMap.sGenPropPath(settings.ParentPath, settings.ItemEnabledProperty));

			// done
			if (settings.DefaultFocus)
				mDefaultFocus = element;

			// done
			return element;
		}

		// checksetting
		private UIElement xCreate(SettingsUIMap.CheckSetting settings)
		{
			// create
			UCGeneratedSetting element = new UCGeneratedSetting(xCreate(settings.Content));

			// config
			element.LabelText = settings.Label ?? string.Empty;
			// Both mode flags derive from one bool, so exactly one of check mode and radio mode is
			// active.
			element.IsCheckMode = settings.CheckBoxMode;
			element.IsRadioMode = !settings.CheckBoxMode;
			if (settings.InvertBool)
			{
				element.SetBinding(UCGeneratedSetting.IsCheckedProperty,
					new Binding(settings.TargetPropertyFull) {Converter = new InverseBoolConverter()});
			}
			else
			{
				element.SetBinding(UCGeneratedSetting.IsCheckedProperty, settings.TargetPropertyFull);
			}
			// The group name is assigned in both modes, even though it only has an effect while
			// radio mode is active.
			element.RadioGroupName = settings.RadioGroupName;

			// done
			return element;
		}

		// listbox
		private UIElement xCreate(SettingsUIMap.ListBox settings)
		{
			// create
			ListBox element = new ListBox();
			
			// bind items source
			if (string.IsNullOrEmpty(settings.SortProperty))
			{
				// Choices are used as an explicit Source, so the item list comes from the map
				// element rather than from the DataContext.
				element.SetBinding(ItemsControl.ItemsSourceProperty, new Binding {Source = settings.Choices});
			}
			else
			{
				// do sort
				CollectionViewSource sort = new CollectionViewSource {SortDescriptions = {new System.ComponentModel.SortDescription {PropertyName = settings.SortProperty}}};
				// The choices are wrapped in a CollectionViewSource with a single SortDescription
				// on SortProperty, which uses the default ascending direction. The list binds to
				// that view, so the underlying Choices collection itself is not reordered.
				BindingOperations.SetBinding(sort, CollectionViewSource.SourceProperty, new Binding {Source = settings.Choices});
				element.SetBinding(ItemsControl.ItemsSourceProperty, new Binding {Source = sort});
			}

			// set search paths
			if (!string.IsNullOrEmpty(settings.DisplayProperty))
				element.DisplayMemberPath = settings.DisplayProperty;
			if (!string.IsNullOrEmpty(settings.SourceProperty))
				element.SelectedValuePath = settings.SourceProperty;
			// Without SourceProperty, SelectedValue is the whole chosen item, so the target
			// property must then accept the item type.
			element.SetBinding(Selector.SelectedValueProperty, settings.TargetPropertyFull);

			// done
			if (settings.DefaultFocus)
				mDefaultFocus = element;

			// done
			return element;
		}

		// combobox
		private UIElement xCreate(SettingsUIMap.ComboBox settings)
		{
			// create
			ComboBox element = new ComboBox();

			// create template
			FrameworkElementFactory template = new FrameworkElementFactory(typeof(TextBlock));
			// No DisplayMemberPath is set on the combo box, because this item template handles
			// display instead. The factory is given its values and bindings below, after being
			// placed in the template.
			element.ItemTemplate = new DataTemplate(typeof(TextBlock))
				{
					VisualTree = template
				};

			// set style
			template.SetValue(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis);
			template.SetValue(TextBlock.TextWrappingProperty, TextWrapping.NoWrap);

			// handle display crap
			template.SetBinding(TextBlock.TextProperty, new Binding {Path = new PropertyPath(settings.DisplayProperty ?? string.Empty)});
			// MaxWidth follows the combo box's ActualWidth, so long item text is cut with an
			// ellipsis instead of widening the popup rows.
			template.SetBinding(TextBlock.MaxWidthProperty, new Binding {Source = element, Path = new PropertyPath(FrameworkElement.ActualWidthProperty)});
			
			// bind items source
			if (string.IsNullOrEmpty(settings.SortProperty))
			{
				element.SetBinding(ItemsControl.ItemsSourceProperty, new Binding { Source = settings.Choices });
			}
			else
			{
				// do sort
				CollectionViewSource sort = new CollectionViewSource { SortDescriptions = { new System.ComponentModel.SortDescription { PropertyName = settings.SortProperty } } };
				BindingOperations.SetBinding(sort, CollectionViewSource.SourceProperty, new Binding { Source = settings.Choices });
				element.SetBinding(ItemsControl.ItemsSourceProperty, new Binding { Source = sort });
			}

			// set search paths
			if (!string.IsNullOrEmpty(settings.SourceProperty))
				element.SelectedValuePath = settings.SourceProperty;
			element.SetBinding(Selector.SelectedValueProperty, settings.TargetPropertyFull);

			// done
			if (settings.DefaultFocus)
				mDefaultFocus = element;

			// done
			return element;
		}

		// grid
		private UIElement xCreate(SettingsUIMap.Grid settings)
		{
			// create
			Grid element = new Grid();

			// add rows
			foreach (int row in settings.Rows)
				element.RowDefinitions.Add(new RowDefinition {Height = new GridLength(row, GridUnitType.Star)});

			// add columns
			foreach (int col in settings.Columns)
				element.ColumnDefinitions.Add(new ColumnDefinition {Width = new GridLength(col, GridUnitType.Star)});

			// done
			return element;
		}

		// dock
		private UIElement xCreate(SettingsUIMap.Dock settings)
		{
			// create
			DockPanel element = new DockPanel();

			// done
			return element;
		}

        /// <summary>
        /// Creates a GroupBox whose header is the map element's Title; its body is filled only
        /// through xApplyBases if the map type carries a frame part.
        /// </summary>
        private UIElement xCreate(SettingsUIMap.GroupBox settings)
        {
            // create
            GroupBox element = new GroupBox();

            // set title
            element.Header = settings.Title;

            // done
            return element;
        }

		// password
		private UIElement xCreate(SettingsUIMap.Password settings)
		{
			// create
			PasswordBox element = new PasswordBox();

			// configure
			element.DataContext = mTargetSettings;
			// The Tag carries the map element so the static PasswordChanged handler can find the
			// property name. The explicit DataContext pins the target that was current when this
			// box was created.
			element.Tag = settings;

			// add events (can't do binding)
			element.PasswordChanged += xsPasswordChanged;
			// The handler is attached first, so assigning Password during the load raises
			// PasswordChanged and writes the loaded value back through xsSavePassword.
			xsLoadPassword(element, settings, mTargetSettings);

			// done
			if (settings.DefaultFocus)
				mDefaultFocus = element;

			// done
			return element;
		}

		// radio button
		private UIElement xCreate(SettingsUIMap.RadioCheck settings)
		{
			// create
			RadioButton element = new RadioButton();

			// bind
			element.SetBinding(ToggleButton.IsCheckedProperty, settings.TargetPropertyFull);

			// style
			element.GroupName = settings.GroupName;

			// default focus
			if (settings.DefaultFocus)
				mDefaultFocus = element;

			// done
			return element;
		}

		// color
		private UIElement xCreate(SettingsUIMap.ColorPicker settings)
		{
			// create
			ColorPicker element = new ColorPicker();

			// bind
			element.SetBinding(ColorPicker.SelectedColorProperty, settings.TargetPropertyFull);

			// default focus
			if (settings.DefaultFocus)
				mDefaultFocus = element;

			// done
			return element;
		}

		// subgrid
		private UIElement xCreate(SettingsUIMap.SubGrid settings)
		{
			// treat as grid
			return xCreate((SettingsUIMap.Grid)settings);
		}

		// stack
		private UIElement xCreate(SettingsUIMap.Stack settings)
		{
			// create
			StackPanel element = new StackPanel {Orientation = settings.Direction == SettingsUIMap.Stack.DIRECTION.Horizontal ? Orientation.Horizontal : Orientation.Vertical};

			// done
			return element;
		}

		// tab
		private UIElement xCreate(SettingsUIMap.Tab settings)
		{
			// create
			TabControl element = new TabControl();

			// done
			return element;
		}

		// textbox
		private UIElement xCreate(SettingsUIMap.Textbox settings)
		{
			// check -- use labels
			if (settings.IsReadonly && !settings.IsMultiLine)
			{
				// create
				TextBlock elementBlock = new TextBlock();
				
				// bind
				if (string.IsNullOrEmpty(settings.Text)) {
					// A read-only single-line textbox becomes a plain TextBlock. A non-empty fixed
					// Text takes precedence over binding to the target property.
					elementBlock.SetBinding(TextBlock.TextProperty,
						new Binding {Path = new PropertyPath(settings.TargetPropertyFull), UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged});
				} else {
					elementBlock.Text = settings.Text;
				}

				// done
				return elementBlock;
			}

			// create
			TextBox element = new TextBox();

			// multiline
			if (settings.IsMultiLine)
			{
				// Multi-line boxes accept Enter as a newline and always show a vertical scrollbar,
				// even when the text fits.
				element.AcceptsReturn = true;
				element.VerticalScrollBarVisibility = ScrollBarVisibility.Visible;
			}

			element.TextWrapping = settings.UseWrapping ? TextWrapping.Wrap : TextWrapping.NoWrap;
			// A read-only multi-line setting stays a TextBox so it keeps the scrollbar and allows
			// text selection.
			element.IsReadOnly = settings.IsReadonly;
			
			// bind
			if (string.IsNullOrEmpty(settings.Text)) {
				// The PropertyChanged trigger writes to the target on every keystroke rather than
				// when focus is lost.
				element.SetBinding(TextBox.TextProperty,
					new Binding {Path = new PropertyPath(settings.TargetPropertyFull), UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged});
			} else {
				element.Text = settings.Text;
			}

			// default focus
			if (settings.DefaultFocus)
				mDefaultFocus = element;

			// done
			return element;
		}

		// label
		private UIElement xCreate(SettingsUIMap.Label settings)
		{
			// create
			TextBlock element = new TextBlock {TextWrapping = TextWrapping.Wrap};

			// style -- alignments
			switch (settings.TextHorizontalAlignment)
			{
				// Only the four listed alignments are accepted; any other enum value throws
				// ArgumentOutOfRangeException while the UI is being built.
				case SettingsUIMap.HORIZONTAL.Left:
					element.TextAlignment = TextAlignment.Left;
					break;
				case SettingsUIMap.HORIZONTAL.Center:
					element.TextAlignment = TextAlignment.Center;
					break;
				case SettingsUIMap.HORIZONTAL.Right:
					element.TextAlignment = TextAlignment.Right;
					break;
				case SettingsUIMap.HORIZONTAL.Justify:
					element.TextAlignment = TextAlignment.Justify;
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}

			// As with horizontal alignment, any other vertical value throws and aborts the build.
			switch (settings.TextVerticalAlignment)
			{
				case SettingsUIMap.VERTICAL.TOP:
					element.VerticalAlignment = VerticalAlignment.Top;
					break;
				case SettingsUIMap.VERTICAL.Center:
					element.VerticalAlignment = VerticalAlignment.Center;
					break;
				case SettingsUIMap.VERTICAL.Bottom:
					element.VerticalAlignment = VerticalAlignment.Bottom;
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}

			// style -- text wrapping
			if (settings.UseWrapping)
			    element.TextWrapping = TextWrapping.Wrap;
			
			// bind
			if (string.IsNullOrEmpty(settings.Text)) {
				// Static Text wins over binding here too; an empty or null Text binds the
				// TextBlock to TargetPropertyFull.
				element.SetBinding(TextBlock.TextProperty,
					new Binding {Path = new PropertyPath(settings.TargetPropertyFull), UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged});
			} else {
				element.Text = settings.Text;
			}

			// done
			return element;
		}

		// label -- title
		private UIElement xCreate(SettingsUIMap.LabelTitle settings)
		{
			// create
			UCGeneratedLabel element = new UCGeneratedLabel(true, false);

			// bind
			if (string.IsNullOrEmpty(settings.Text)) {
				// The binding targets the label control's inner TextBox member, using TextBlock's
				// Text property, rather than the label control itself.
				element.TextBox.SetBinding(TextBlock.TextProperty, settings.TargetPropertyFull);
			}
			else {
				element.LabelText = settings.Text;
			}

			// done
			return element;
		}

		// label -- collapsible title
		private UIElement xCreate(SettingsUIMap.LabelCollapsibleTitle settings)
		{
			// The second constructor argument mirrors EnableCollapse, so the expand element is
			// used only when collapsing is enabled.
			UCGeneratedLabel element = new UCGeneratedLabel(true, settings.EnableCollapse);

			if (settings.EnableCollapse && !string.IsNullOrEmpty(settings.TargetPropertyFull))
			{
				// The expanded state is bound only when collapsing is on and a property path
				// exists.
				element.ExpandElement.SetBinding(UCGeneratedLabel.ExpandedProperty, settings.TargetPropertyFull);
				// This DataContext is set to TargetObject from the map, so the expand binding
				// resolves against that object instead of the DataContext inherited from
				// BuildInto.
				element.ExpandElement.DataContext = settings.TargetObject;
			}
			
			// bind
			if (string.IsNullOrEmpty(settings.Text))
			{
				// When no static Text is given, the title text is bound to the same
				// TargetPropertyFull path, resolved through the inherited DataContext.
				element.TextBox.SetBinding(TextBlock.TextProperty, settings.TargetPropertyFull);
			}
			else {
				element.LabelText = settings.Text;
			}

			// The content is built through the full xCreate dispatch, so it gets its own bases,
			// children and label wrapper.
			UIElement elementSetting = xCreate(settings.Content);

			// set style
			if (elementSetting != null)
			{
				element.AddSettingElement(elementSetting);
				FrameworkElement elementFrame = elementSetting as FrameworkElement;
				// The content is pulled out by 3 units on both sides and given 3 units of vertical
				// space.
				if (elementFrame != null)
					elementFrame.Margin = new Thickness(-3, 3, -3, 3);
			}

			return element;
		}

		#region Path Elements
		// pathfile
		private UIElement xCreate(SettingsUIMap.PathFile settings)
		{
			// create
			UCTextBoxBrowse element = new UCTextBoxBrowse {IsOpenMode = settings.IsOpenMode, IsDirectoryMode = false};

			// set filter
			if (!string.IsNullOrEmpty(settings.FilterString))
				element.FilterString = settings.FilterString;

			// bind
			element.SetBinding(UCTextBoxBrowse.DirFilePathProperty, settings.TargetPropertyFull);

			// default focus
			if (settings.DefaultFocus)
				mDefaultFocus = element;

			// done
			return element;
		}

		// pathdir
		private UIElement xCreate(SettingsUIMap.PathDirectory settings)
		{
			// create
			UCTextBoxBrowse element = new UCTextBoxBrowse {IsDirectoryMode = true};

			// set filter
			if (!string.IsNullOrEmpty(settings.FilterString))
				element.FilterString = settings.FilterString;

			// bind
			element.SetBinding(UCTextBoxBrowse.DirFilePathProperty, settings.TargetPropertyFull);

			// default focus
			if (settings.DefaultFocus)
				mDefaultFocus = element;

			// done
			return element;
		}
		#endregion

		#region Ups
		// updown
		private UIElement xCreate(SettingsUIMap.ValueDecimal settings)
		{
			// create
			DecimalUpDown element = new DecimalUpDown();

			// configure
			element.HorizontalContentAlignment = HorizontalAlignment.Left;
			// The bounds and step come straight from the map element; the up-down control limits
			// values the user enters to this range.
			element.Minimum = settings.MinValue;
			element.Maximum = settings.MaxValue;
			element.Increment = settings.StepValue;

			// bind
			element.SetBinding(DecimalUpDown.ValueProperty, settings.TargetPropertyFull);

			// default focus
			if (settings.DefaultFocus)
				mDefaultFocus = element;

			// done
			return element;
		}

		// updown
		private UIElement xCreate(SettingsUIMap.ValueDouble settings)
		{
			// create
			DoubleUpDown element = new DoubleUpDown();

			// configure
			element.HorizontalContentAlignment = HorizontalAlignment.Left;
			// Same setup as the decimal variant, but for double values.
			element.Minimum = settings.MinValue;
			element.Maximum = settings.MaxValue;
			element.Increment = settings.StepValue;

			// bind
			element.SetBinding(DoubleUpDown.ValueProperty, settings.TargetPropertyFull);

			// default focus
			if (settings.DefaultFocus)
				mDefaultFocus = element;

			// done
			return element;
		}

		// updown
		private UIElement xCreate(SettingsUIMap.ValueInt settings)
		{
			// create
			IntegerUpDown element = new IntegerUpDown();

			// configure
			element.Minimum = settings.MinValue;
			// Unlike the decimal and double variants, the content alignment is left at the
			// control's default here.
			element.Maximum = settings.MaxValue;
			element.Increment = settings.StepValue;

			// bind
			element.SetBinding(IntegerUpDown.ValueProperty, settings.TargetPropertyFull);

			// default focus
			if (settings.DefaultFocus)
				mDefaultFocus = element;

			// done
			return element;
		}
		#endregion

		// button
		private UIElement xCreate(SettingsUIMap.Button settings)
		{
			// create
			System.Windows.Controls.Button element = new Button();

			// set content
			if (string.IsNullOrEmpty(settings.Text)) {
				// Without static Text, the caption is bound to the target property, so the button
				// label follows the settings object.
				element.SetBinding(ContentControl.ContentProperty,
					new Binding {Path = new PropertyPath(settings.TargetPropertyFull), UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged});
			} else {
				element.Content = settings.Text;
			}

			// event callback
			element.Tag = settings;
			// The handler is static and finds the map element through the Tag set just above, so
			// it holds no reference to this generator.
			element.Click += xsButtonClick;

			// default focus
			if (settings.DefaultFocus)
				mDefaultFocus = element;

			// done
			return element;
		}
		#endregion

		#region Controls
		// callback when password changed
		private static void xsPasswordChanged(object sender, RoutedEventArgs e)
		{
			// get my box
			PasswordBox sent = sender as PasswordBox;
			// Both guards make the handler do nothing if it is attached to a different control or
			// a box without a Password map element in its Tag.
			if (sent == null)
				return;

			// get my data
			SettingsUIMap.Password settings = sent.Tag as SettingsUIMap.Password;
			// The save target is the box's DataContext, set at creation, rather than
			// mTargetSettings, which a later BuildInto may have replaced.
			if (settings == null)
				return;

			// save mode
			xsSavePassword(sent, settings, sent.DataContext);
		}

		// load password
		private static void xsLoadPassword(PasswordBox element, SettingsUIMap.Password settings, object context)
		{
			// fetch stuff
			try
			{
				// get property handle
				PropertyInfo info = context.GetType().GetProperty(settings.TargetPropertyFull);
				// GetProperty looks up TargetPropertyFull as one property name on the context
				// type. A dotted path or a missing name returns null, and then nothing is loaded.
				// Any exception, including from a null context, is swallowed.
				if (info == null)
					return;

				// get password -- assume string
				element.Password = info.GetValue(context) as string;
			}
			catch
			{ }
		}

		// save password
		private static void xsSavePassword(PasswordBox element, SettingsUIMap.Password settings, object context)
		{
			// fetch stuff
			try
			{
				// get property handle
				PropertyInfo info = context.GetType().GetProperty(settings.TargetPropertyFull);
				// Same lookup as the load. A missing property is skipped, and a read-only property
				// or a null context throws an exception that is swallowed, leaving the target
				// unchanged.
				if (info == null)
					return;

				// set
				info.SetValue(context, element.Password);
			}
			catch
			{ }
		}

		// callback when button clicked
		private static void xsButtonClick(object sender, RoutedEventArgs e)
		{
			Button element = sender as Button;
			if (element != null)
			{
				SettingsUIMap.Button settings = element.Tag as SettingsUIMap.Button;
				if (settings != null)
				{
					// The click is forwarded to the map element, which stays reachable through the
					// button's Tag for as long as the button exists.
					settings.Clicked();
				}
			}
		}
		#endregion
	}
}
