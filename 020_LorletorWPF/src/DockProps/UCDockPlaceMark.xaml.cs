/*
 * Empty placeholder panel that UCDockSide.AddMarker inserts as a props row, with a fixed
 * "placemark" ID, no title, and WPF's rendered height reported through IDockProps.
 */
using System.Windows;
using System.Windows.Controls;

namespace Lorletor.WPF.DockProps
{
    public partial class UCDockPlaceMark : UserControl, IDockProps
    {
        public IHostDockProps Host { get; set; }

        public IDockMain Main { get; set; }

        public string ID
        {
            get { return "placemark"; }
        }

        public string Title
        {
            get { return string.Empty; }
            // Assignments are ignored, so Title always reads empty.
            set { }
        }

        public bool Locked { get; set; }

        double IDockProps.ActualHeight
        {
            get { return base.ActualHeight; }
        }


        public UCDockPlaceMark()
        {
            InitializeComponent();
        }
    }
}
