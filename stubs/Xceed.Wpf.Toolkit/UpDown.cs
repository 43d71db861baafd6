// Small stand-in for the Extended WPF Toolkit's numeric up/down boxes (the package is not served
// here). Only what the suite uses: Value, Minimum, Maximum, Increment and their dependency
// properties. A text box with two repeat buttons; Value is clamped to Minimum..Maximum.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]

namespace Xceed.Wpf.Toolkit
{
    public abstract class NumericUpDown<T> : ContentControl where T : struct, IComparable<T>
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(T?), typeof(NumericUpDown<T>),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((NumericUpDown<T>)d).xValueChanged(e), (d, v) => ((NumericUpDown<T>)d).xClamp((T?)v)));
        public static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent("ValueChanged", RoutingStrategy.Bubble,
            typeof(RoutedPropertyChangedEventHandler<object>), typeof(NumericUpDown<T>));
        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register("Minimum", typeof(T), typeof(NumericUpDown<T>),
            new FrameworkPropertyMetadata(default(T), (d, e) => d.CoerceValue(ValueProperty)));
        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register("Maximum", typeof(T), typeof(NumericUpDown<T>),
            new FrameworkPropertyMetadata(default(T), (d, e) => d.CoerceValue(ValueProperty)));
        public static readonly DependencyProperty IncrementProperty = DependencyProperty.Register("Increment", typeof(T), typeof(NumericUpDown<T>),
            new FrameworkPropertyMetadata(default(T)));

        public T? Value { get { return (T?)GetValue(ValueProperty); } set { SetValue(ValueProperty, value); } }
        /// <summary>
        /// Minimum, Maximum and Increment are plain T here, so they cannot be set to null. In the
        /// toolkit's DoubleUpDown, DecimalUpDown and IntegerUpDown they are nullable.
        /// </summary>
        public T Minimum { get { return (T)GetValue(MinimumProperty); } set { SetValue(MinimumProperty, value); } }
        public T Maximum { get { return (T)GetValue(MaximumProperty); } set { SetValue(MaximumProperty, value); } }
        public T Increment { get { return (T)GetValue(IncrementProperty); } set { SetValue(IncrementProperty, value); } }

        public event RoutedPropertyChangedEventHandler<object> ValueChanged { add { AddHandler(ValueChangedEvent, value); } remove { RemoveHandler(ValueChangedEvent, value); } }

        private void xValueChanged(DependencyPropertyChangedEventArgs e)
        {
            xShow();
            RaiseEvent(new RoutedPropertyChangedEventArgs<object>(e.OldValue, e.NewValue, ValueChangedEvent));
        }

        private readonly TextBox mText = new TextBox { VerticalContentAlignment = VerticalAlignment.Center };

        protected NumericUpDown(T min, T max, T increment)
        {
            Minimum = min;
            Maximum = max;
            Increment = increment;

            var up = new RepeatButton { Content = "\u25B2", FontSize = 7, Padding = new Thickness(3, 0, 3, 0) };
            var down = new RepeatButton { Content = "\u25BC", FontSize = 7, Padding = new Thickness(3, 0, 3, 0) };
            up.Click += (s, e) => xStep(true);
            down.Click += (s, e) => xStep(false);
            var buttons = new UniformGrid { Rows = 2, Columns = 1 };
            buttons.Children.Add(up);
            buttons.Children.Add(down);

            var grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            Grid.SetColumn(buttons, 1);
            grid.Children.Add(mText);
            grid.Children.Add(buttons);
            Content = grid;

            mText.LostFocus += (s, e) => xCommit();
            mText.KeyDown += (s, e) => { if (e.Key == Key.Enter) xCommit(); };
            mText.PreviewKeyDown += (s, e) =>
            {
                if (e.Key == Key.Up) { xStep(true); e.Handled = true; }
                else if (e.Key == Key.Down) { xStep(false); e.Handled = true; }
            };
            GotKeyboardFocus += (s, e) => { if (e.NewFocus == this) mText.Focus(); };
            mText.SetBinding(Control.HorizontalContentAlignmentProperty, new System.Windows.Data.Binding("HorizontalContentAlignment") { Source = this });
        }

        protected abstract T Add(T a, T b, bool subtract);
        protected abstract bool TryParse(string text, out T value);
        protected abstract string Format(T value);

        private object xClamp(T? value)
        {
            if (value == null) return null;
            T v = value.Value;
            if (v.CompareTo(Minimum) < 0) v = Minimum;
            if (v.CompareTo(Maximum) > 0) v = Maximum;
            return v;
        }

        private void xShow()
        {
            mText.Text = Value == null ? string.Empty : Format(Value.Value);
        }

        private void xCommit()
        {
            T parsed;
            if (string.IsNullOrWhiteSpace(mText.Text)) Value = null;
            else if (TryParse(mText.Text, out parsed)) Value = parsed;
            xShow();
        }

        private void xStep(bool up)
        {
            xCommit();
            T current = Value ?? default(T);
            try { Value = Add(current, Increment, !up); }
            catch (OverflowException) { Value = up ? Maximum : Minimum; }
        }
    }

    public class DoubleUpDown : NumericUpDown<double>
    {
        public DoubleUpDown() : base(double.MinValue, double.MaxValue, 1) { }
        protected override double Add(double a, double b, bool subtract) { return subtract ? a - b : a + b; }
        protected override bool TryParse(string text, out double value) { return double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out value); }
        protected override string Format(double value) { return value.ToString(CultureInfo.CurrentCulture); }
    }

    public class DecimalUpDown : NumericUpDown<decimal>
    {
        public DecimalUpDown() : base(decimal.MinValue, decimal.MaxValue, 1) { }
        protected override decimal Add(decimal a, decimal b, bool subtract) { return subtract ? a - b : a + b; }
        protected override bool TryParse(string text, out decimal value) { return decimal.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out value); }
        protected override string Format(decimal value) { return value.ToString(CultureInfo.CurrentCulture); }
    }

    public class IntegerUpDown : NumericUpDown<int>
    {
        public IntegerUpDown() : base(int.MinValue, int.MaxValue, 1) { }
        protected override int Add(int a, int b, bool subtract) { return checked(subtract ? a - b : a + b); }
        protected override bool TryParse(string text, out int value) { return int.TryParse(text, NumberStyles.Integer, CultureInfo.CurrentCulture, out value); }
        protected override string Format(int value) { return value.ToString(CultureInfo.CurrentCulture); }
    }
}
