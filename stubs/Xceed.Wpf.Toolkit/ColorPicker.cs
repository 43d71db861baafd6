// Small stand-in for the Extended WPF Toolkit's ColorPicker (the package is not served here).
// Only what the suite uses: SelectedColor and its dependency property. A drop-down of the named
// colours, each shown with a swatch; a colour set from code that has no name is added to the list.
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Xceed.Wpf.Toolkit
{
    /// <summary>
    /// Derives from ComboBox here, so it has members such as Items and SelectionChanged. The
    /// toolkit's ColorPicker derives from Control and has no such items list.
    /// </summary>
    public class ColorPicker : ComboBox
    {
        public static readonly DependencyProperty SelectedColorProperty = DependencyProperty.Register("SelectedColor", typeof(Color?), typeof(ColorPicker),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((ColorPicker)d).xSelectedColorChanged(e)));
        public static readonly RoutedEvent SelectedColorChangedEvent = EventManager.RegisterRoutedEvent("SelectedColorChanged", RoutingStrategy.Bubble,
            typeof(RoutedPropertyChangedEventHandler<Color?>), typeof(ColorPicker));

        public event RoutedPropertyChangedEventHandler<Color?> SelectedColorChanged { add { AddHandler(SelectedColorChangedEvent, value); } remove { RemoveHandler(SelectedColorChangedEvent, value); } }

        private void xSelectedColorChanged(DependencyPropertyChangedEventArgs e)
        {
            xShow();
            RaiseEvent(new RoutedPropertyChangedEventArgs<Color?>((Color?)e.OldValue, (Color?)e.NewValue, SelectedColorChangedEvent));
        }

        public Color? SelectedColor { get { return (Color?)GetValue(SelectedColorProperty); } set { SetValue(SelectedColorProperty, value); } }

        public ColorPicker()
        {
            foreach (PropertyInfo p in typeof(Colors).GetProperties(BindingFlags.Public | BindingFlags.Static))
                Items.Add(xItem((Color)p.GetValue(null), p.Name));
            SelectionChanged += (s, e) =>
            {
                var item = SelectedItem as ComboBoxItem;
                if (item != null) SelectedColor = (Color)item.Tag;
            };
        }

        private static ComboBoxItem xItem(Color color, string name)
        {
            var row = new StackPanel { Orientation = Orientation.Horizontal };
            row.Children.Add(new Rectangle { Width = 24, Height = 12, Fill = new SolidColorBrush(color), Stroke = Brushes.Gray, Margin = new Thickness(0, 0, 4, 0) });
            row.Children.Add(new TextBlock { Text = name });
            return new ComboBoxItem { Content = row, Tag = color };
        }

        private void xShow()
        {
            if (SelectedColor == null) { SelectedItem = null; return; }
            Color c = SelectedColor.Value;
            ComboBoxItem item = Items.OfType<ComboBoxItem>().FirstOrDefault(i => (Color)i.Tag == c);
            if (item == null) Items.Add(item = xItem(c, c.ToString()));
            SelectedItem = item;
        }
    }
}
