/*
 * Shows the branding from Defines while site discovery runs, then closes itself. Shown starts a
 * 100 ms timer. Its first Tick stops the timer, runs sDiscoverSites with the splash as parent and
 * calls Close, so discovery starts only after the window has been shown.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Lorletor.SI.Common;
using Lorletor.Utils;
using static Lorletor.SI.Common.SiteUnit;

namespace Lorletor.SI.UI
{
	/// <summary>
	/// The start-up window: shows the product while the site kinds are discovered, then closes
	/// itself, which lets Program go on to the main window.
	/// </summary>
	public class DlgSplash : Form
	{
		private PictureBox pbLogo;
		private Label lblTitle;
		private Label lblCompany;
		private Label lblStatus;
		private Timer tmrLoad;
		private System.ComponentModel.IContainer components;

		public DlgSplash()
		{
			InitializeComponent();
			pbLogo.Image = Defines.Branding.Product.ProductLogo128;
			lblTitle.Text = Text = Defines.Branding.Product.ProductTitle;
			lblCompany.Text = Defines.Branding.CompanyTitle;
		}

		/// <summary>
		/// Finds every SupportedSiteGenerator beside the program (through Reflection), lets each
		/// load what it needs (ProgramLoad) and adds it, ordered by GetOrderIndex, with the site
		/// kind it generates to Program.sSiteGenerators and Program.sSites.
		/// </summary>
		public static void sDiscoverSites(Control parent)
		{
			var generators = Reflection.ImplementorsOf(typeof(SupportedSiteGenerator))
				.Select(r => Reflection.CreateObject<SupportedSiteGenerator>(r))
				.OrderBy(r => r.GetOrderIndex)
				.ToArray();
			// Nothing here clears the Program lists first. An exception from ProgramLoad or
			// Generate ends the loop with the earlier generators already added.
			foreach (var generator in generators)
			{
				generator.ProgramLoad(parent);
				Program.sSiteGenerators.Add(generator);
				Program.sSites.Add(generator.Generate());
			}
		}

		private void DlgSplash_Shown(object sender, EventArgs e)
		{
			tmrLoad.Start();
		}

		private void tmrLoad_Tick(object sender, EventArgs e)
		{
			// Stopping first keeps a second Tick, which a message loop run during discovery could
			// deliver, from starting discovery again.
			tmrLoad.Stop();
			sDiscoverSites(this);
			Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.pbLogo = new PictureBox();
			this.lblTitle = new Label();
			this.lblCompany = new Label();
			this.lblStatus = new Label();
			this.tmrLoad = new Timer(this.components);
			((System.ComponentModel.ISupportInitialize)(this.pbLogo)).BeginInit();
			this.SuspendLayout();
			this.pbLogo.Location = new Point(16, 16);
			this.pbLogo.Size = new Size(128, 128);
			this.pbLogo.SizeMode = PictureBoxSizeMode.Zoom;
			this.lblTitle.Font = new Font("Microsoft Sans Serif", 18F, FontStyle.Bold);
			this.lblTitle.Location = new Point(156, 20);
			this.lblTitle.Size = new Size(300, 34);
			this.lblCompany.Location = new Point(158, 64);
			this.lblCompany.Size = new Size(298, 20);
			this.lblStatus.Location = new Point(16, 160);
			this.lblStatus.Size = new Size(440, 20);
			this.lblStatus.Text = "Loading site kinds...";
			this.tmrLoad.Interval = 100;
			this.tmrLoad.Tick += new EventHandler(this.tmrLoad_Tick);
			this.BackColor = Color.White;
			this.ClientSize = new Size(472, 196);
			this.Controls.AddRange(new Control[] { this.pbLogo, this.lblTitle, this.lblCompany, this.lblStatus });
			this.ControlBox = false;
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Shown += new EventHandler(this.DlgSplash_Shown);
			((System.ComponentModel.ISupportInitialize)(this.pbLogo)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
