/*
 * Shows one row per recovered file with its display title and LastSaveTime, keeping a Recovered
 * wrapper in each row's Tag for the caller to read through Selected after closing. The pressed
 * button's DialogResult (Yes, No or Cancel) carries the choice. Recover is enabled only while a
 * row is selected, rechecked on every selection change.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Lorletor.SI.Config;

namespace Lorletor.SI.UI
{
	/// <summary>
	/// Lists site files left unsaved by an earlier run. Recover (Yes) keeps the selected one,
	/// Discard all (No) gives all of them up, and Later (Cancel) decides nothing.
	/// </summary>
	public class DlgRecoveredFiles : Form
	{
		public class Recovered
		{
			public string Sites { get; }
			public SISettingsZip Settings { get; }

			public Recovered(SISettingsZip settings)
			{
				Settings = settings;
				Sites = settings.DisplayTitle;
			}
		}

		private Label lblInfo;
		private ListView lvFiles;
		private ColumnHeader colSites;
		private ColumnHeader colSaved;
		private Button btRecover;
		private Button btDiscard;
		private Button btLater;

		public Recovered Selected
		{
			get { return lvFiles.SelectedItems.Count > 0 ? lvFiles.SelectedItems[0].Tag as Recovered : null; }
		}

		public DlgRecoveredFiles(List<SISettingsZip> recovered)
		{
			InitializeComponent();
			foreach (var settings in recovered)
			{
				var rec = new Recovered(settings);
				var item = new ListViewItem(new[] { rec.Sites, settings.LastSaveTime.ToString() });
				item.Tag = rec;
				lvFiles.Items.Add(item);
			}
			// With several files none is preselected, so Recover stays disabled until one is
			// picked.
			if (lvFiles.Items.Count == 1)
				lvFiles.Items[0].Selected = true;
			btRecover.Enabled = Selected != null;
		}

		private void lvFiles_SelectedIndexChanged(object sender, EventArgs e)
		{
			btRecover.Enabled = Selected != null;
		}

		private void InitializeComponent()
		{
			this.lblInfo = new Label();
			this.lvFiles = new ListView();
			this.colSites = new ColumnHeader();
			this.colSaved = new ColumnHeader();
			this.btRecover = new Button();
			this.btDiscard = new Button();
			this.btLater = new Button();
			this.SuspendLayout();
			this.lblInfo.Location = new Point(12, 12);
			this.lblInfo.Size = new Size(456, 20);
			this.lblInfo.Text = "These sites were not saved when the program last ended:";
			this.colSites.Text = "Sites";
			this.colSites.Width = 280;
			this.colSaved.Text = "Last saved";
			this.colSaved.Width = 160;
			this.lvFiles.Columns.AddRange(new[] { this.colSites, this.colSaved });
			this.lvFiles.FullRowSelect = true;
			this.lvFiles.HideSelection = false;
			this.lvFiles.MultiSelect = false;
			this.lvFiles.View = View.Details;
			this.lvFiles.Location = new Point(12, 36);
			this.lvFiles.Size = new Size(456, 180);
			this.lvFiles.SelectedIndexChanged += new EventHandler(this.lvFiles_SelectedIndexChanged);
			this.btRecover.DialogResult = DialogResult.Yes;
			this.btRecover.Location = new Point(226, 226);
			this.btRecover.Size = new Size(80, 26);
			this.btRecover.Text = "Recover...";
			this.btDiscard.DialogResult = DialogResult.No;
			this.btDiscard.Location = new Point(307, 226);
			this.btDiscard.Size = new Size(80, 26);
			this.btDiscard.Text = "Discard all";
			this.btLater.DialogResult = DialogResult.Cancel;
			this.btLater.Location = new Point(388, 226);
			this.btLater.Size = new Size(80, 26);
			this.btLater.Text = "Later";
			this.AcceptButton = this.btRecover;
			this.CancelButton = this.btLater;
			this.ClientSize = new Size(480, 264);
			this.Controls.AddRange(new Control[] { this.lblInfo, this.lvFiles, this.btRecover, this.btDiscard, this.btLater });
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Recovered files";
			this.ResumeLayout(false);
		}
	}
}
