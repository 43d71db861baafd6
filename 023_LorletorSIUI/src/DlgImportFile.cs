/*
 * Flattens the imports of every generator into one list box and preselects the first entry. Import
 * (button, Enter or double-click) opens a file dialog filtered by that entry's FileFilter. A
 * successful Import stores its result in ImportedSite and sets DialogResult to OK. A thrown
 * exception is reported through DlgMain.sPrintError and the dialog stays open, so another file or
 * kind can be tried.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Lorletor.SI.Config;
using static Lorletor.SI.Common.SiteUnit;

namespace Lorletor.SI.UI
{
	/// <summary>
	/// File › Import: lists the imports the site kinds offer, asks for a file of the chosen kind
	/// and reads it into a site (ImportedSite), which the main window adds to the configuration.
	/// </summary>
	public class DlgImportFile : Form
	{
		private Label lblImports;
		private ListBox lbImports;
		private Button btImport;
		private Button btCancel;

		public SISettings.Site ImportedSite { get; private set; }

		/// <summary>
		/// True when at least one site kind offers an import, so File › Import is worth showing.
		/// </summary>
		public static bool sAnySupportedImports(SupportedSiteGenerator[] generators)
		{
			return xSupportedImports(generators).Length > 0;
		}

		private static FileImport[] xSupportedImports(SupportedSiteGenerator[] generators)
		{
			// Each call asks the generators afresh, so sAnySupportedImports and the constructor
			// build separate arrays, both in generator order.
			return generators.SelectMany(r => r.GenerateSupportedImports()).ToArray();
		}

		public DlgImportFile(SupportedSiteGenerator[] generators)
		{
			InitializeComponent();
			lbImports.Items.AddRange(xSupportedImports(generators));
			if (lbImports.Items.Count > 0)
				lbImports.SelectedIndex = 0;
		}

		private void btImport_Click(object sender, EventArgs e)
		{
			var import = lbImports.SelectedItem as FileImport;
			// Null when the list is empty or nothing is selected.
			if (import == null)
				return;
			using (var ofd = new OpenFileDialog())
			{
				ofd.Filter = import.FileFilter;
				if (ofd.ShowDialog(this) != DialogResult.OK)
					return;
				try
				{
					ImportedSite = import.Import(ofd.FileName);
					DialogResult = DialogResult.OK;
				}
				catch (Exception ex)
				{
					DlgMain.sPrintError(this, ex);
				}
			}
		}

		private void InitializeComponent()
		{
			this.lblImports = new Label();
			this.lbImports = new ListBox();
			this.btImport = new Button();
			this.btCancel = new Button();
			this.SuspendLayout();
			this.lblImports.AutoSize = true;
			this.lblImports.Location = new Point(12, 12);
			this.lblImports.Text = "Import a site from:";
			this.lbImports.Location = new Point(12, 32);
			this.lbImports.Size = new Size(320, 108);
			this.lbImports.DoubleClick += new EventHandler(this.btImport_Click);
			this.btImport.Location = new Point(176, 150);
			this.btImport.Size = new Size(75, 26);
			this.btImport.Text = "Import...";
			this.btImport.Click += new EventHandler(this.btImport_Click);
			this.btCancel.DialogResult = DialogResult.Cancel;
			this.btCancel.Location = new Point(257, 150);
			this.btCancel.Size = new Size(75, 26);
			this.btCancel.Text = "Cancel";
			this.AcceptButton = this.btImport;
			this.CancelButton = this.btCancel;
			this.ClientSize = new Size(344, 188);
			this.Controls.AddRange(new Control[] { this.lblImports, this.lbImports, this.btImport, this.btCancel });
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Import";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
