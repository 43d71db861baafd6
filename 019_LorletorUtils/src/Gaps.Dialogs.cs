/*
 * Builds the About dialog. InitializeComponent places four labels and an OK button at fixed
 * positions, and the constructor then fills them from the entry assembly's attributes.
 * sGetAttribute turns a missing or empty attribute into null, so the constructor can fall back
 * with ??. The OK button serves as both accept and cancel button, so Enter and Escape both close
 * the dialog with DialogResult.OK.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Lorletor.Utils
{
    /// <summary>
    /// The About box of the programs: the running program's name, version, description and
    /// copyright, read from its own assembly.
    /// </summary>
    public class DlgAbout : Form
    {
        private Label lblProduct;
        private Label lblVersion;
        private Label lblDescription;
        private Label lblCopyright;
        private Button btOK;

        public DlgAbout()
        {
            // This must run first, since the labels stay null until InitializeComponent creates
            // them.
            InitializeComponent();

            // Uses this library's own assembly when there is no entry assembly.
            Assembly entry = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
            // An empty Product falls through to Title, then to the assembly's simple name.
            string product = sGetAttribute<AssemblyProductAttribute>(entry, r => r.Product)
                ?? sGetAttribute<AssemblyTitleAttribute>(entry, r => r.Title)
                ?? entry.GetName().Name;
            Text = "About " + product;
            lblProduct.Text = product;
            lblVersion.Text = "Version " + entry.GetName().Version;
            lblDescription.Text = sGetAttribute<AssemblyDescriptionAttribute>(entry, r => r.Description) ?? string.Empty;
            lblCopyright.Text = sGetAttribute<AssemblyCopyrightAttribute>(entry, r => r.Copyright) ?? string.Empty;
        }

        /// <summary>
        /// The text of an assembly attribute, or null when it is missing or empty.
        /// </summary>
        public static string sGetAttribute<T>(Assembly assembly, Func<T, string> text) where T : Attribute
        {
            T attr = (T)Attribute.GetCustomAttribute(assembly, typeof(T));
            string value = attr == null ? null : text(attr);
            // Empty text becomes null so callers can chain ?? to a fallback.
            return string.IsNullOrEmpty(value) ? null : value;
        }

        private void InitializeComponent()
        {
            lblProduct = new Label { Location = new Point(12, 12), Size = new Size(336, 24), Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold) };
            lblVersion = new Label { Location = new Point(12, 40), Size = new Size(336, 18) };
            lblDescription = new Label { Location = new Point(12, 62), Size = new Size(336, 36) };
            lblCopyright = new Label { Location = new Point(12, 100), Size = new Size(336, 18) };
            btOK = new Button { Location = new Point(273, 126), Size = new Size(75, 24), Text = "OK", DialogResult = DialogResult.OK };
            SuspendLayout();
            AcceptButton = btOK;
            CancelButton = btOK;
            ClientSize = new Size(360, 162);
            Controls.AddRange(new Control[] { lblProduct, lblVersion, lblDescription, lblCopyright, btOK });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ResumeLayout(false);
        }
    }
}
