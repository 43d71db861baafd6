namespace Lorletor.Utils.XML
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Media;

    /// <summary>
    /// Describes a settings screen as a tree of element objects; it holds layout data only and
    /// renders nothing itself.
    /// </summary>
    public class SettingsUIMap : ISettingsUIMapFramepartMulti
    {
        #region "Enums"
        public enum DIMENSIONMODE
        {
            /// <summary>
            /// Target does not have a defined size. <para />
            /// Margin: Defined.
            /// </summary>
            Default,
            /// <summary>
            /// Target has a fixed size, defined by the Fixed variable of the relevant dimension. <para />
            /// Uses Margin property.
            /// </summary>
            Fixed,
            /// <summary>
            /// Target is allowed to stretch to fill all available space.
            /// </summary>
            Stretch,
            /// <summary>
            /// Target is centered.
            /// </summary>
            Center,
            /// <summary>
            /// Target is aligned to the left.
            /// </summary>
            Left,
            /// <summary>
            /// Target is aligned to the right.
            /// </summary>
            Right,
            /// <summary>
            /// Target is aligned to the top.
            /// </summary>
            Top,
            /// <summary>
            /// Target is aligned to the bottom.
            /// </summary>
            Bottom
        };
        public enum HORIZONTAL
        {
            Left,
            Center,
            Right,
            Justify
        }
        public enum VERTICAL
        {
            TOP,
            Center,
            Bottom
        }
        public enum DOCK
        {
            Left,
            Right,
            Top,
            Bottom,
            Fill
        }
        #endregion

        /// <summary>
        /// Top-level elements of the screen, starting empty.
        /// </summary>
        public List<Element> Children { get; set; }

        /// <summary>
        /// Generates a valid databinding path given a parent path and the target property name.
        /// </summary>
        /// <param name="parentPath">An EMPTY string if you are targeting a property on the given object. Or, some sub-property name path; for example if you are targeting a property on a settings object (EG: someSettingsObj.MyProp, then assign parentPath="SomeSettingsObj" and target="MyProp" as the actual databinding path.</param>
        /// <param name="target">The name of the property you wish to bind.</param>
        public static string sGenPropPath(string parentPath, string target)
        {
            // Empty parent returns the target unchanged; a parent already ending in a dot is not
            // given a second one, so "A." and "B" yield "A.B".
            if (string.IsNullOrEmpty(parentPath))
                return target;
            else if (string.IsNullOrEmpty(target))
                return parentPath;
            else if (parentPath.EndsWith("."))
                return parentPath + target;
            return parentPath + "." +  target;
        }

        /// <summary>
        /// Strips the first path segment, for example "Obj.Sub.Prop" gives "Sub.Prop"; a path with
        /// no dot, a leading dot or a trailing dot is returned unchanged.
        /// </summary>
        public static string sGenTarget(string fullPropPath)
        {
            if (string.IsNullOrEmpty(fullPropPath))
                return fullPropPath;
            var splitIdx = fullPropPath.IndexOf('.');
            if (splitIdx <= 0 || splitIdx + 1 >= fullPropPath.Length)
                return fullPropPath;
            return fullPropPath.Substring(splitIdx + 1);
        }

        public SettingsUIMap()
        {
            Children = new List<Element>();
        }
        public abstract class Element
        {
            public int ColumnIndex { get; set; }
            public int ColumnSpan { get; set; }
            public int RowIndex { get; set; }
            public int RowSpan { get; set; }
            public int Margin { get; set; }
            public object Tag { get; set; }
            public bool DefaultFocus { get; set; }
            public DIMENSIONMODE HeightMode { get; set; }
            public int FixedHeight { get; set; }
            public DIMENSIONMODE WidthMode { get; set; }
            public int FixedWidth { get; set; }
            public Color? Background { get; set; }
            public Color? Foreground { get; set; }
            public DOCK? Dock { get; set; }
            /// <summary>
            /// Defaults every element to a margin of 3; FixedHeight is 80 but only counts when
            /// HeightMode is Fixed, while width mode and fixed width keep their zero defaults.
            /// </summary>
            public Element()
            {
                Margin = 3;
                FixedHeight = 80;
                HeightMode = DIMENSIONMODE.Default;
            }
        }
        /// <summary>
        /// A selectable item whose ToString returns Display, so list controls showing the object
        /// show that text.
        /// </summary>
        public class Choice
        {
            public object Value
            {
                get;
                private set;
            }
            public string Display
            {
                get;
                private set;
            }
            public Choice(object value, string display)
            {
                Value = value;
                Display = display;
            }
            public override string ToString()
            {
                return Display;
            }
        }

        public abstract class FramepartMulti
            : Element
            , ISettingsUIMapFramepartMulti
        {
            public List<Element> Children { get; set; }
            public FramepartMulti()
                : base()
            {
                Children = new List<Element>();
            }
        }

        public abstract class FramepartSingle
            : Element
            , ISettingsUIMapFramepartSingle
        {
            public Element Child { get; set; }

            public FramepartSingle()
                : base()
            {
            }
        }



        /////// ELEMENTS \\\\\\\

        /// <summary>
        /// Something that, by default, databinds to an object. Could be a settings host, or a direct datasource if you
        /// are using the UIGen as a vanilla datasource->UI generator.
        /// See the CLabel.ICObjectDatasource, or ICSettingsHost, if you intend to use databinding for property paths.
        /// </summary>
        public abstract class BindingElement : Element
        {
            public object TargetObject { get; set; }

            public string SourceProperty { get; set; }
            public string TargetProperty { get; set; }

            /// <summary>
            /// Computed on each read from the parent path given at construction and the current
            /// TargetProperty.
            /// </summary>
            public string TargetPropertyFull { get { return sGenPropPath(mParentPath, TargetProperty); } }
            private string mParentPath;
            public string ParentPath { get { return mParentPath; } }

            public BindingElement(string parentPath)
                : base()
            {
                // The parent path is fixed at construction; only TargetProperty can change
                // afterwards.
                mParentPath = parentPath;
                TargetProperty = string.Empty;
                // A null SourceProperty, unlike the empty TargetProperty, marks no source property
                // being set.
                SourceProperty = null;
            }
        }

        //////// INFORMATION \\\\\\\\
        public class Label : BindingElement
        {
            public string Text { get; set; }
            public HORIZONTAL TextHorizontalAlignment { get; set; }
            public VERTICAL TextVerticalAlignment { get; set; }
            public bool UseWrapping { get; set; }
            public Label(string parentPath)
                : base(parentPath)
            {
                Text = string.Empty;
                TextHorizontalAlignment = HORIZONTAL.Left;
                TextVerticalAlignment = VERTICAL.Center;
            }
        }
        public class LabelTitle
            : BindingElement
        {
            public string Text { get; set; }

            public LabelTitle(string parentPath)
                : base(parentPath)
            {
            }
        }
        public class LabelCollapsibleTitle
            : LabelTitle
        {
            public Element Content { get; set; }
            public bool EnableCollapse { get; set; }

            public LabelCollapsibleTitle(string parentPath)
                : base(parentPath)
            {
                // Collapsing is on unless switched off.
                EnableCollapse = true;
            }
        }


        public abstract class ElementLabelled
            : BindingElement
            , ISettingsUIMapLabelled
        {
            public string Label { get; set; }
            public bool UseLeftLabel { get; set; }

            public ElementLabelled(string parentPath)
                : base(parentPath)
            {
                Label = string.Empty;
                // Labelled elements show their label on the left by default; several subclasses
                // turn this off.
                UseLeftLabel = true;
            }
        }

        ///////// CONTAINERS \\\\\\\\\

        public class Grid : FramepartMulti
        {
            public List<int> Columns { get; set; }
            public List<int> Rows { get; set; }
            public Grid()
                : base()
            {
                Columns = new List<int>();
                Rows = new List<int>();
            }
        }
        public class Stack
            : FramepartMulti
        {
            public enum DIRECTION
            {
                Horizontal,
                Vertical
            }
            public DIRECTION Direction { get; set; }
            public Stack()
                : base()
            {
                Direction = DIRECTION.Vertical;
            }
        }
        public class Dock
            : FramepartMulti
        {
            public Dock()
                : base()
            {
            }
        }

        public class GroupBox
            : FramepartSingle
        {
            public string Title { get; set; }

            public GroupBox()
                : base()
            {
                Title = string.Empty;
            }
        }

        /// <summary>
        /// A nested grid that also carries a label, duplicating the ElementLabelled members because
        /// it derives from Grid.
        /// </summary>
        public class SubGrid
            : Grid
            , ISettingsUIMapLabelled
        {
            public string Label { get; set; }
            public bool UseLeftLabel { get; set; }

            public SubGrid()
                : base()
            {
                Label = string.Empty;
                UseLeftLabel = true;
            }
        }

        public class Tab
            : FramepartMulti
        {
            public Tab()
                : base()
            {
            }
        }

        // STRINGS \\

        public class Textbox
            : ElementLabelled
        {
            public bool IsMultiLine { get; set; }
            public bool UseWrapping { get; set; }
            public bool IsReadonly { get; set; }
            public string Text { get; set; }

            public Textbox(string parentPath)
                : base(parentPath)
            {
                IsMultiLine = false;
                UseWrapping = false;
                IsReadonly = false;
                Text = string.Empty;
            }
        }
        public abstract class Path
            : ElementLabelled
        {
            public string FilterString { get; set; }

            public Path(string parentPath)
                : base(parentPath)
            {
                // Null means no file filter is set.
                FilterString = null;
            }
        }
        public class PathDirectory
            : Path
        {
            public PathDirectory(string parentPath)
                : base(parentPath)
            {
            }
        }
        public class PathFile
            : Path
        {
            public bool IsOpenMode { get; set; }
            public PathFile(string parentPath)
                : base(parentPath)
            {
                // Defaults to open mode rather than save mode.
                IsOpenMode = true;
            }
        }

        public class Password : Textbox
        {
            public Password(string parentPath)
                : base(parentPath)
            {
            }
        }

        ////////////// VALUES \\\\\\\\\\\\
        public abstract class Value<T>
            : ElementLabelled
        {
            public T MinValue { get; set; }
            public T MaxValue { get; set; }
            public T StepValue { get; set; }

            public Value(string parentPath, T min, T max, T step)
                : base(parentPath)
            {
                MinValue = min;
                MaxValue = max;
                StepValue = step;
            }
        }

        public class ValueDecimal : Value<decimal>
        {
            /// <summary>
            /// The default range spans the whole decimal type with a step of one; callers narrow it
            /// as needed.
            /// </summary>
            public ValueDecimal(string parentPath)
                : base(parentPath, Decimal.MinValue, Decimal.MaxValue, Decimal.One)
            {
            }
        }
        public class ValueDouble : Value<double>
        {
            public ValueDouble(string parentPath)
                : base(parentPath, Double.MinValue, Double.MaxValue, 1)
            {
            }
        }
        public class ValueInt : Value<int>
        {
            public ValueInt(string parentPath)
                : base(parentPath, Int32.MinValue, Int32.MaxValue, 1)
            {
            }
        }

        /// <summary>
        /// An element that will display a boolean check box. (Binding point: Check = Bool)
        /// </summary>
        public class Check
            : ElementLabelled
        {
            public bool InvertBool { get; set; }
            public bool UseClassLabel { get; set; }

            public Check(string parentPath)
                : base(parentPath)
            {
                InvertBool = false;
                UseClassLabel = false;
            }
        }

        public class CheckGroup
            : ElementLabelled
        {
            public Element Content { get; set; }
            public bool CheckBoxMode { get; set; }
            public bool InvertBool { get; set; }
            public string RadioGroupName { get; set; }

            public CheckGroup(string parentPath)
                : base(parentPath)
            {
                // The content's own label is used, so the group's left label is off by default and
                // the margin is zero.
                UseLeftLabel = false;
                CheckBoxMode = true;
                InvertBool = false;
                Margin = 0;
            }
        }
        public class CheckSetting
            : ElementLabelled
        {
            private ElementLabelled mContent;
            public ElementLabelled Content
            {
                get { return mContent; }
                // Assigning content forces its left label off and margin to zero so it nests
                // inside this row; changing those later on the content overrides this.
                set
                {
                    mContent = value;
                    if (mContent != null)
                    {
                        mContent.UseLeftLabel = false;
                        mContent.Margin = 0;
                    }
                }
            }
            public bool CheckBoxMode { get; set; }
            public bool InvertBool { get; set; }
            public string RadioGroupName { get; set; }

            public CheckSetting(string parentPath)
                : base(parentPath)
            {
                UseLeftLabel = false;
                CheckBoxMode = true;
                InvertBool = false;
            }
        }
        /// <summary>
        /// An element that will display a boolean check box. (Binding point: Check = Bool) as a radio button, with specific grouping options.
        /// </summary>
        public class RadioCheck
            : Check
        {
            public string GroupName { get; set; }


            public RadioCheck(string parentPath)
                : base(parentPath)
            {
            }
        }

        public class ColorPicker
            : ElementLabelled
        {
            public ColorPicker(string parentPath) : base(parentPath)
            {
            }
        }

        /// <summary>
        /// An element that displays a list of choices for the user.
        /// </summary>
        public class ListBox
            : ElementLabelled
        {
            public IEnumerable<object> Choices { get; set; }

            public string SortProperty { get; set; }
            public string DisplayProperty { get; set; }

            public ListBox(string parentPath)
                : base(parentPath)
            {
                // Starts as an empty array so the choices are never null by default.
                Choices = new object[0];
                SortProperty = null;
                DisplayProperty = null;
            }
        }
        public class ComboBox
            : ListBox
        {
            public ComboBox(string parentPath)
                : base(parentPath)
            {
            }
        }

        /// <summary>
        /// An element that will act as a push-button for the user.
        /// Set the OnClick event to define workflow.
        /// </summary>
        public class Button
            : BindingElement
        {
            public string Text { get; set; }

            public delegate void ButtonEvent(Button sender);
            public event ButtonEvent OnClick;
            public Button(string parentPath) : base(parentPath)
            {
                Text = string.Empty;
            }

            /// <summary>
            /// Raises OnClick; without subscribers a click does nothing.
            /// </summary>
            public void Clicked()
            {
                if (OnClick != null)
                    OnClick(this);
            }
        }
        public class ButtonLabelled
            : Button
            , ISettingsUIMapLabelled
        {
            public string Label { get; set; }
            public bool UseLeftLabel { get; set; }

            public ButtonLabelled(string parentPath) : base(parentPath)
            {
                Label = string.Empty;
                UseLeftLabel = true;
            }
        }

        /////// LISTS \\\\\\\\

        /// <summary>
        /// An element that displays a list of check marks with associated keys/values.
        /// When an item is checked, the resultant value of the collection will contain the paired key value for true at the pair's index (key = index, value = true) and vice versa.
        /// <para />
        /// IMPORTANT NOTE: All lists must initialize their data before display. Data can NOT change mid-display.
        /// </summary>
        public class CheckList
            : ElementLabelled
        {
            public string ItemCheckedProperty { get; set; }
            public string ItemEnabledProperty { get; set; }
            public string ItemTextProperty { get; set; }

            public CheckList(string parentPath)
                : base(parentPath)
            {
                // Null item property names mean no per-item binding for that aspect.
                UseLeftLabel = false;
                ItemCheckedProperty = null;
                ItemEnabledProperty = null;
                ItemTextProperty = null;
            }
        }
    }
}
