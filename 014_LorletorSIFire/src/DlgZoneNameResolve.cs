/*
 * Finds zone numbers that zones on several fire panels share under different names, and asks the
 * user to settle each one. The static sResolveNamesIfReq groups the site's zones by calculated
 * zone number into Conflict entries, one per distinct name. For each number with two or more names
 * it shows this dialog modally. It then reads Choice and SelectedName and, on Accept, writes the
 * chosen name to every related zone. Choice is set only by the button handlers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Lorletor.SI.Config;
using Lorletor.SI.Fire.Properties;
namespace Lorletor.SI.Fire
{
	public class DlgZoneNameResolve : Form
	{
		/// <summary>
		/// One distinct zone name for a zone number, with the addresses of the panels whose zones
		/// carry that name.
		/// </summary>
		public class Conflict
		{
			public List<int> Panels = new List<int> ();
			public string Name = string.Empty;
		}

		public enum CHOICE
		{
			Skip,
			Accept,
			Cancel
		};

		public readonly int ZoneNumber;

		public readonly List<Conflict> Zones;

		/// <summary>
		/// Starts as Cancel, so a dialog closed by its title-bar button reports Cancel without any
		/// handler running.
		/// </summary>
		public CHOICE Choice = CHOICE.Cancel;

		private IContainer components;

		private Button btnOK;

		private Button btnCancel;

		private Button btSkip;

		private GroupBox grpDetails;

		private PictureBox pictureBox1;

		private Label lblTitle;

		private ListView lvNames;

		private ColumnHeader colPanel;

		private ColumnHeader colName;


		/// <summary>
		/// Reads the name column (sub-item 1) of the selected row. MultiSelect is off, so index 0
		/// is the only selection; it returns empty when no row is selected.
		/// </summary>
		public string SelectedName
		{
			get
			{
				if (lvNames.SelectedItems.Count == 0)
				{
					return string.Empty;
				}
				return lvNames.SelectedItems [0].SubItems [1].Text;
			}
		}


		/// <summary>
		/// Returns true once any accepted zone number is found in the site's combined related-zone
		/// map and its zones are renamed. Cancelling any dialog stops the walk, and later numbers
		/// are left unasked.
		/// </summary>
		public static bool sResolveNamesIfReq (Control parentForm, global::Lorletor.SI.Config.SISettings.FireSite site)
		{
			// SortedList keeps the keys ordered, so conflicts are asked about in ascending
			// zone-number order.
			SortedList<int, List<Conflict>> sortedList = new SortedList<int, List<Conflict>> ();
			bool result = false;
			foreach (global::Lorletor.SI.Config.SISettings.FirePanel current in site.EnumerateFirePanels (true))
			{
				foreach (global::Lorletor.SI.Config.SISettings.FireZone current2 in current.EnumerateFireZones (true))
				{
					int key = current.CalculateZone (current2);
					List<Conflict> list;
					if (!sortedList.TryGetValue (key, out list))
					{
						sortedList [key] = (list = new List<Conflict> ());
					}
					// Zones with equal number and equal text merge into one Conflict that gathers
					// panel addresses. Only a different text adds a new entry, and that is what
					// makes a number conflicting.
					bool flag = true;
					foreach (Conflict current3 in list)
					{
						if (current3.Name.Equals (current2.Text))
						{
							current3.Panels.Add (current.Address);
							flag = false;
							break;
						}
					}
					if (flag)
					{
						Conflict conflict = new Conflict ();
						conflict.Name = current2.Text;
						conflict.Panels.Add (current.Address);
						list.Add (conflict);
					}
				}
			}
			// Built lazily, at most once, and only if some dialog is accepted, so no map is
			// generated when every conflict is skipped.
			SortedList<int, List<global::Lorletor.SI.Config.SISettings.FireZone>> sortedList2 = null;
			foreach (KeyValuePair<int, List<Conflict>> current4 in sortedList)
			{
				if (current4.Value.Count > 1)
				{
					using (DlgZoneNameResolve dlgZoneNameResolve = new DlgZoneNameResolve (site, current4.Key, current4.Value))
					{
						// The Cancel button's own DialogResult and closing the window both return
						// Cancel here. Skip and OK return OK and are told apart by Choice.
						if (dlgZoneNameResolve.ShowDialog (parentForm) == DialogResult.Cancel)
						{
							break;
						}
						if (dlgZoneNameResolve.Choice == CHOICE.Accept)
						{
							if (sortedList2 == null)
							{
								sortedList2 = site.GenerateCombinedRelatedZones (false, null);
							}
							List<global::Lorletor.SI.Config.SISettings.FireZone> list2;
							// A number missing from the combined map renames nothing and leaves
							// the result unchanged.
							if (sortedList2.TryGetValue (current4.Key, out list2))
							{
								result = true;
								using (List<global::Lorletor.SI.Config.SISettings.FireZone>.Enumerator enumerator3 = list2.GetEnumerator ())
								{
									while (enumerator3.MoveNext ())
									{
										global::Lorletor.SI.Config.SISettings.FireZone current5 = enumerator3.Current;
										current5.Text = dlgZoneNameResolve.SelectedName;
									}
								}
							}
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// InitializeComponent must run first, because the title label, list view and column header
		/// are created there.
		/// </summary>
		public DlgZoneNameResolve (global::Lorletor.SI.Config.SISettings.FireSite site, int zoneNumber, List<Conflict> zones)
		{
			this.ZoneNumber = zoneNumber;
			this.Zones = zones;
			this.InitializeComponent ();
			this.lblTitle.Text = string.Format (Properties.Resources.TextSlashText, site.Name, string.Format (Properties.Resources.ZoneNumber, zoneNumber));
			this.xFillZones ();
			// The column header text set by ApplyResources is passed once more through
			// Translations.Format.
			this.colPanel.Text = global::Lorletor.Utils.Translations.Format (this.colPanel.Text);
		}

		/// <summary>
		/// Adds one row per Conflict: its panel addresses joined by commas, then its name. It
		/// preselects the name used by the most panels, and because the test is strictly greater, a
		/// tie goes to the earliest row. Example: A on panels 1 and 3 and B on panel 2 gives rows
		/// "1, 3 | A" and "2 | B", with A selected.
		/// </summary>
		private void xFillZones ()
		{
			ListViewItem listViewItem = null;
			int num = 0;
			foreach (Conflict current in this.Zones)
			{
				List<string> list = new List<string> ();
				foreach (int current2 in current.Panels)
				{
					list.Add (current2.ToString ());
				}
				string[] items = new string[]
				{
					string.Join (", ", list.ToArray ()),
					current.Name
				};
				ListViewItem listViewItem2 = new ListViewItem (items);
				this.lvNames.Items.Add (listViewItem2);
				if (current.Panels.Count > num)
				{
					listViewItem = listViewItem2;
					num = current.Panels.Count;
				}
			}
			if (listViewItem != null)
			{
				listViewItem.Selected = true;
			}
		}

		/// <summary>
		/// With no row selected the click does nothing and the dialog stays open. btnOK has no
		/// DialogResult of its own, so only this handler closes the dialog.
		/// </summary>
		private void btnOK_Click (object sender, EventArgs e)
		{
			if (this.lvNames.SelectedItems.Count == 0)
			{
				return;
			}
			this.Choice = CHOICE.Accept;
			// Setting DialogResult on a modal form closes it and becomes ShowDialog's return
			// value.
			this.DialogResult = DialogResult.OK;
		}

		private void btSkip_Click (object sender, EventArgs e)
		{
			// Skip still returns OK, so the caller goes on to the next conflict without renaming
			// anything.
			this.Choice = CHOICE.Skip;
			this.DialogResult = DialogResult.OK;
		}

		private void btnCancel_Click (object sender, EventArgs e)
		{
			this.Choice = CHOICE.Cancel;
			this.DialogResult = DialogResult.Cancel;
		}

		protected override void Dispose (bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose ();
			}
			base.Dispose (disposing);
		}

		private void InitializeComponent ()
		{
			ComponentResourceManager componentResourceManager = new ComponentResourceManager (typeof(DlgZoneNameResolve));
			this.btnOK = new Button ();
			this.btnCancel = new Button ();
			this.btSkip = new Button ();
			this.grpDetails = new GroupBox ();
			this.lvNames = new ListView ();
			this.colPanel = new ColumnHeader ();
			this.colName = new ColumnHeader ();
			this.pictureBox1 = new PictureBox ();
			this.lblTitle = new Label ();
			this.grpDetails.SuspendLayout ();
			((System.ComponentModel.ISupportInitialize)this.pictureBox1).BeginInit ();
			base.SuspendLayout ();
			componentResourceManager.ApplyResources (this.btnOK, "btnOK");
			this.btnOK.Image = Resources.yes;
			this.btnOK.Name = "btnOK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new EventHandler (this.btnOK_Click);
			componentResourceManager.ApplyResources (this.btnCancel, "btnCancel");
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Image = Resources.no;
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new EventHandler (this.btnCancel_Click);
			componentResourceManager.ApplyResources (this.btSkip, "btSkip");
			this.btSkip.Image = Resources.arrowsingleright24;
			this.btSkip.Name = "btSkip";
			this.btSkip.UseVisualStyleBackColor = true;
			this.btSkip.Click += new EventHandler (this.btSkip_Click);
			componentResourceManager.ApplyResources (this.grpDetails, "grpDetails");
			this.grpDetails.Controls.Add (this.lvNames);
			this.grpDetails.Name = "grpDetails";
			this.grpDetails.TabStop = false;
			this.lvNames.Columns.AddRange (new ColumnHeader[]
			{
				this.colPanel,
				this.colName
			});
			componentResourceManager.ApplyResources (this.lvNames, "lvNames");
			this.lvNames.FullRowSelect = true;
			// Keeps the preselected row highlighted while the list does not have focus.
			this.lvNames.HideSelection = false;
			this.lvNames.MultiSelect = false;
			this.lvNames.Name = "lvNames";
			this.lvNames.UseCompatibleStateImageBehavior = false;
			this.lvNames.View = View.Details;
			componentResourceManager.ApplyResources (this.colPanel, "colPanel");
			componentResourceManager.ApplyResources (this.colName, "colName");
			componentResourceManager.ApplyResources (this.pictureBox1, "pictureBox1");
			this.pictureBox1.Image = Resources.zonecross64;
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			componentResourceManager.ApplyResources (this.lblTitle, "lblTitle");
			this.lblTitle.Name = "lblTitle";
			// Enter presses Skip, not OK, so a keyboard confirm leaves the names unchanged.
			base.AcceptButton = this.btSkip;
			componentResourceManager.ApplyResources (this, "$this");
			base.AutoScaleMode = AutoScaleMode.Font;
			base.Controls.Add (this.lblTitle);
			base.Controls.Add (this.pictureBox1);
			base.Controls.Add (this.grpDetails);
			base.Controls.Add (this.btSkip);
			base.Controls.Add (this.btnOK);
			base.Controls.Add (this.btnCancel);
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "DlgZoneNameResolve";
			base.ShowIcon = false;
			base.ShowInTaskbar = false;
			this.grpDetails.ResumeLayout (false);
			((System.ComponentModel.ISupportInitialize)this.pictureBox1).EndInit ();
			base.ResumeLayout (false);
			base.PerformLayout ();
		}
	}
}
