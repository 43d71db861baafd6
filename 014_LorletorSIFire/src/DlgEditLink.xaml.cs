/*
 * Hosts a WPF control for editing a FireGridMapLink, whose XAML binds through DataContext to an
 * EditLink holding the link and two option flags.
 */
namespace Lorletor.SI.Fire
{
    using Lorletor.SI.Config;
    using System.Windows;
    using System.Windows.Controls;
    using static Lorletor.SI.Config.SISettings;

    /// <summary>
    /// Interaction logic for DlgEditLink.xaml
    /// </summary>
    public partial class DlgEditLink : UserControl
    {
        /// <summary>
        /// Holds the state the dialog edits; Link can be set only by a constructor.
        /// </summary>
        public class EditLink
        {
            public bool Enabled { get; set; }
            public bool ApplyToAllInputs { get; set; }
            public FireGridMapLink Link { get; private set; }
            /// <summary>
            /// Starts from a newly constructed link, enabled, applying to one input.
            /// </summary>
            public EditLink()
            {
                Enabled = true;
                ApplyToAllInputs = false;
                Link = new FireGridMapLink();
            }
            public EditLink(FireGridMapLink link, bool applyToAllInputs)
            {
                Enabled = true;
                ApplyToAllInputs = applyToAllInputs;
                Link = link;
            }
        }

        public DlgEditLink(EditLink stage)
        {
            InitializeComponent();
            // Setting DataContext after InitializeComponent points the XAML bindings at the
            // caller's stage.
            DataContext = stage;
        }

    }
}
