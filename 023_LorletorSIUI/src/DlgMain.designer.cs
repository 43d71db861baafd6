namespace Lorletor.SI.UI
{
  partial class DlgMain
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }

      mDisposer.Dispose();

      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgMain));
      this.tlpMain = new System.Windows.Forms.TableLayoutPanel();
      this.tlpTop = new System.Windows.Forms.TableLayoutPanel();
      this.tsMain = new System.Windows.Forms.ToolStrip();
      this.tsbNew = new System.Windows.Forms.ToolStripButton();
      this.tsbOpen = new System.Windows.Forms.ToolStripButton();
      this.tsbSave = new System.Windows.Forms.ToolStripButton();
      this.tsbSend = new System.Windows.Forms.ToolStripButton();
      this.tsbRetrieve = new System.Windows.Forms.ToolStripButton();
      this.tsbSepAddDelete = new System.Windows.Forms.ToolStripSeparator();
      this.tsbAdd2 = new System.Windows.Forms.ToolStripButton();
      this.tsbDelete2 = new System.Windows.Forms.ToolStripButton();
      this.pbTopRightLogo = new System.Windows.Forms.PictureBox();
      this.mnuMain = new System.Windows.Forms.MenuStrip();
      this.tsmFile = new System.Windows.Forms.ToolStripMenuItem();
      this.tsmNew = new System.Windows.Forms.ToolStripMenuItem();
      this.tsmOpen = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.tsmSave = new System.Windows.Forms.ToolStripMenuItem();
      this.tsmSaveAs = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSepImport = new System.Windows.Forms.ToolStripSeparator();
      this.importToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.recentlyOpenedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
      this.tsmExit = new System.Windows.Forms.ToolStripMenuItem();
      this.tsmCommands = new System.Windows.Forms.ToolStripMenuItem();
      this.tsmRetrieve = new System.Windows.Forms.ToolStripMenuItem();
      this.tsmSend = new System.Windows.Forms.ToolStripMenuItem();
      this.tsmTools = new System.Windows.Forms.ToolStripMenuItem();
      this.tsmSettings = new System.Windows.Forms.ToolStripMenuItem();
      this.tsmGenReport = new System.Windows.Forms.ToolStripMenuItem();
      this.tsmHelp = new System.Windows.Forms.ToolStripMenuItem();
      this.tsmHelpManual = new System.Windows.Forms.ToolStripMenuItem();
      this.tsmLicense = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
      this.tsmAbout = new System.Windows.Forms.ToolStripMenuItem();
      this.statusStrip1 = new System.Windows.Forms.StatusStrip();
      this.lblFile = new System.Windows.Forms.ToolStripStatusLabel();
      this.lblStatus = new System.Windows.Forms.ToolStripStatusLabel();
      this.scMain = new System.Windows.Forms.SplitContainer();
      this.tlpTree = new System.Windows.Forms.TableLayoutPanel();
      this.tsTree = new System.Windows.Forms.ToolStrip();
      this.tsbAdd1 = new System.Windows.Forms.ToolStripButton();
      this.tsbDelete1 = new System.Windows.Forms.ToolStripButton();
      this.tvTree = new System.Windows.Forms.TreeView();
      this.tmrPulse = new System.Windows.Forms.Timer(this.components);
      this.ilTree = new System.Windows.Forms.ImageList(this.components);
      this.tlpMain.SuspendLayout();
      this.tlpTop.SuspendLayout();
      this.tsMain.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pbTopRightLogo)).BeginInit();
      this.mnuMain.SuspendLayout();
      this.statusStrip1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.scMain)).BeginInit();
      this.scMain.Panel1.SuspendLayout();
      this.scMain.SuspendLayout();
      this.tlpTree.SuspendLayout();
      this.tsTree.SuspendLayout();
      this.SuspendLayout();
      // 
      // tlpMain
      // 
      resources.ApplyResources(this.tlpMain, "tlpMain");
      this.tlpMain.Controls.Add(this.tlpTop, 0, 0);
      this.tlpMain.Controls.Add(this.statusStrip1, 0, 2);
      this.tlpMain.Controls.Add(this.scMain, 0, 1);
      this.tlpMain.Name = "tlpMain";
      // 
      // tlpTop
      // 
      this.tlpTop.BackColor = System.Drawing.Color.Black;
      resources.ApplyResources(this.tlpTop, "tlpTop");
      this.tlpMain.SetColumnSpan(this.tlpTop, 2);
      this.tlpTop.Controls.Add(this.tsMain, 0, 1);
      this.tlpTop.Controls.Add(this.pbTopRightLogo, 1, 0);
      this.tlpTop.Controls.Add(this.mnuMain, 0, 0);
      this.tlpTop.Name = "tlpTop";
      // 
      // tsMain
      // 
      resources.ApplyResources(this.tsMain, "tsMain");
      this.tsMain.BackColor = System.Drawing.Color.Transparent;
      this.tsMain.CanOverflow = false;
      this.tsMain.GripMargin = new System.Windows.Forms.Padding(0);
      this.tsMain.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.tsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbNew,
            this.tsbOpen,
            this.tsbSave,
            this.tsbSend,
            this.tsbRetrieve,
            this.tsbSepAddDelete,
            this.tsbAdd2,
            this.tsbDelete2});
      this.tsMain.Name = "tsMain";
      this.tsMain.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
      // 
      // tsbNew
      // 
      this.tsbNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.tsbNew.Image = global::Lorletor.SI.UI.Properties.Resources.newfile;
      resources.ApplyResources(this.tsbNew, "tsbNew");
      this.tsbNew.Name = "tsbNew";
      this.tsbNew.Click += new System.EventHandler(this.tsmNew_Click);
      // 
      // tsbOpen
      // 
      this.tsbOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.tsbOpen.Image = global::Lorletor.SI.UI.Properties.Resources.open;
      resources.ApplyResources(this.tsbOpen, "tsbOpen");
      this.tsbOpen.Name = "tsbOpen";
      this.tsbOpen.Click += new System.EventHandler(this.tsmOpen_Click);
      // 
      // tsbSave
      // 
      this.tsbSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.tsbSave.Image = global::Lorletor.SI.UI.Properties.Resources.save;
      resources.ApplyResources(this.tsbSave, "tsbSave");
      this.tsbSave.Name = "tsbSave";
      this.tsbSave.Click += new System.EventHandler(this.tsmSave_Click);
      // 
      // tsbSend
      // 
      this.tsbSend.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
      this.tsbSend.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.tsbSend.Image = global::Lorletor.SI.UI.Properties.Resources.uparrow;
      resources.ApplyResources(this.tsbSend, "tsbSend");
      this.tsbSend.Name = "tsbSend";
      this.tsbSend.Click += new System.EventHandler(this.tsmSend_Click);
      // 
      // tsbRetrieve
      // 
      this.tsbRetrieve.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
      this.tsbRetrieve.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.tsbRetrieve.Image = global::Lorletor.SI.UI.Properties.Resources.downarrow;
      resources.ApplyResources(this.tsbRetrieve, "tsbRetrieve");
      this.tsbRetrieve.Name = "tsbRetrieve";
      this.tsbRetrieve.Click += new System.EventHandler(this.tsmRetrieve_Click);
      // 
      // tsbSepAddDelete
      // 
      this.tsbSepAddDelete.Name = "tsbSepAddDelete";
      resources.ApplyResources(this.tsbSepAddDelete, "tsbSepAddDelete");
      // 
      // tsbAdd2
      // 
      this.tsbAdd2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.tsbAdd2.Image = global::Lorletor.SI.UI.Properties.Resources.add32;
      resources.ApplyResources(this.tsbAdd2, "tsbAdd2");
      this.tsbAdd2.Name = "tsbAdd2";
      this.tsbAdd2.Click += new System.EventHandler(this.tsbAdd_Click);
      // 
      // tsbDelete2
      // 
      this.tsbDelete2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.tsbDelete2.Image = global::Lorletor.SI.UI.Properties.Resources.trash32;
      resources.ApplyResources(this.tsbDelete2, "tsbDelete2");
      this.tsbDelete2.Name = "tsbDelete2";
      this.tsbDelete2.Click += new System.EventHandler(this.tsbDelete_Click);
      // 
      // pbTopRightLogo
      // 
      this.pbTopRightLogo.BackColor = System.Drawing.Color.Transparent;
      resources.ApplyResources(this.pbTopRightLogo, "pbTopRightLogo");
      this.pbTopRightLogo.Name = "pbTopRightLogo";
      this.tlpTop.SetRowSpan(this.pbTopRightLogo, 2);
      this.pbTopRightLogo.TabStop = false;
      // 
      // mnuMain
      // 
      this.mnuMain.BackColor = System.Drawing.Color.Transparent;
      resources.ApplyResources(this.mnuMain, "mnuMain");
      this.mnuMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmFile,
            this.tsmCommands,
            this.tsmTools,
            this.tsmHelp});
      this.mnuMain.Name = "mnuMain";
      // 
      // tsmFile
      // 
      this.tsmFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmNew,
            this.tsmOpen,
            this.toolStripSeparator1,
            this.tsmSave,
            this.tsmSaveAs,
            this.toolStripSepImport,
            this.importToolStripMenuItem,
            this.recentlyOpenedToolStripMenuItem,
            this.toolStripSeparator2,
            this.tsmExit});
      this.tsmFile.ForeColor = System.Drawing.Color.White;
      this.tsmFile.Name = "tsmFile";
      resources.ApplyResources(this.tsmFile, "tsmFile");
      // 
      // tsmNew
      // 
      this.tsmNew.Image = global::Lorletor.SI.UI.Properties.Resources.newfile_small;
      this.tsmNew.Name = "tsmNew";
      resources.ApplyResources(this.tsmNew, "tsmNew");
      this.tsmNew.Click += new System.EventHandler(this.tsmNew_Click);
      // 
      // tsmOpen
      // 
      this.tsmOpen.Image = global::Lorletor.SI.UI.Properties.Resources.open_small;
      this.tsmOpen.Name = "tsmOpen";
      resources.ApplyResources(this.tsmOpen, "tsmOpen");
      this.tsmOpen.Click += new System.EventHandler(this.tsmOpen_Click);
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
      // 
      // tsmSave
      // 
      this.tsmSave.Image = global::Lorletor.SI.UI.Properties.Resources.save_small;
      this.tsmSave.Name = "tsmSave";
      resources.ApplyResources(this.tsmSave, "tsmSave");
      this.tsmSave.Click += new System.EventHandler(this.tsmSave_Click);
      // 
      // tsmSaveAs
      // 
      this.tsmSaveAs.Image = global::Lorletor.SI.UI.Properties.Resources.save_small;
      this.tsmSaveAs.Name = "tsmSaveAs";
      resources.ApplyResources(this.tsmSaveAs, "tsmSaveAs");
      this.tsmSaveAs.Click += new System.EventHandler(this.tsmSaveAs_Click);
      // 
      // toolStripSepImport
      // 
      this.toolStripSepImport.Name = "toolStripSepImport";
      resources.ApplyResources(this.toolStripSepImport, "toolStripSepImport");
      // 
      // importToolStripMenuItem
      // 
      this.importToolStripMenuItem.Image = global::Lorletor.SI.UI.Properties.Resources.sync16;
      this.importToolStripMenuItem.Name = "importToolStripMenuItem";
      resources.ApplyResources(this.importToolStripMenuItem, "importToolStripMenuItem");
      this.importToolStripMenuItem.Click += new System.EventHandler(this.importToolStripMenuItem_Click);
      // 
      // recentlyOpenedToolStripMenuItem
      // 
      this.recentlyOpenedToolStripMenuItem.Image = global::Lorletor.SI.UI.Properties.Resources.recentdocument16;
      this.recentlyOpenedToolStripMenuItem.Name = "recentlyOpenedToolStripMenuItem";
      resources.ApplyResources(this.recentlyOpenedToolStripMenuItem, "recentlyOpenedToolStripMenuItem");
      // 
      // toolStripSeparator2
      // 
      this.toolStripSeparator2.Name = "toolStripSeparator2";
      resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
      // 
      // tsmExit
      // 
      this.tsmExit.Image = global::Lorletor.SI.UI.Properties.Resources.cross_small;
      this.tsmExit.Name = "tsmExit";
      resources.ApplyResources(this.tsmExit, "tsmExit");
      this.tsmExit.Click += new System.EventHandler(this.tsmExit_Click);
      // 
      // tsmCommands
      // 
      this.tsmCommands.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmRetrieve,
            this.tsmSend});
      this.tsmCommands.ForeColor = System.Drawing.Color.White;
      this.tsmCommands.Name = "tsmCommands";
      resources.ApplyResources(this.tsmCommands, "tsmCommands");
      // 
      // tsmRetrieve
      // 
      this.tsmRetrieve.Image = global::Lorletor.SI.UI.Properties.Resources.downarrow_small;
      this.tsmRetrieve.Name = "tsmRetrieve";
      resources.ApplyResources(this.tsmRetrieve, "tsmRetrieve");
      this.tsmRetrieve.Click += new System.EventHandler(this.tsmRetrieve_Click);
      // 
      // tsmSend
      // 
      this.tsmSend.Image = global::Lorletor.SI.UI.Properties.Resources.uparrow_small;
      this.tsmSend.Name = "tsmSend";
      resources.ApplyResources(this.tsmSend, "tsmSend");
      this.tsmSend.Click += new System.EventHandler(this.tsmSend_Click);
      // 
      // tsmTools
      // 
      this.tsmTools.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmSettings,
            this.tsmGenReport});
      this.tsmTools.ForeColor = System.Drawing.Color.White;
      this.tsmTools.Name = "tsmTools";
      resources.ApplyResources(this.tsmTools, "tsmTools");
      // 
      // tsmSettings
      // 
      this.tsmSettings.Image = global::Lorletor.SI.UI.Properties.Resources.settings_small;
      this.tsmSettings.Name = "tsmSettings";
      resources.ApplyResources(this.tsmSettings, "tsmSettings");
      this.tsmSettings.Click += new System.EventHandler(this.tsmSettings_Click);
      // 
      // tsmGenReport
      // 
      this.tsmGenReport.Image = global::Lorletor.SI.UI.Properties.Resources.newreport_small;
      this.tsmGenReport.Name = "tsmGenReport";
      resources.ApplyResources(this.tsmGenReport, "tsmGenReport");
      // 
      // tsmHelp
      // 
      this.tsmHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmHelpManual,
            this.tsmLicense,
            this.toolStripSeparator3,
            this.tsmAbout});
      this.tsmHelp.ForeColor = System.Drawing.Color.White;
      this.tsmHelp.Name = "tsmHelp";
      resources.ApplyResources(this.tsmHelp, "tsmHelp");
      // 
      // tsmHelpManual
      // 
      this.tsmHelpManual.Image = global::Lorletor.SI.UI.Properties.Resources.info_small;
      this.tsmHelpManual.Name = "tsmHelpManual";
      resources.ApplyResources(this.tsmHelpManual, "tsmHelpManual");
      this.tsmHelpManual.Click += new System.EventHandler(this.tsmHelp_Click);
      // 
      // tsmLicense
      // 
      this.tsmLicense.Image = global::Lorletor.SI.UI.Properties.Resources.goldkeys16;
      this.tsmLicense.Name = "tsmLicense";
      resources.ApplyResources(this.tsmLicense, "tsmLicense");
      this.tsmLicense.Click += new System.EventHandler(this.tsmLicense_Click);
      // 
      // toolStripSeparator3
      // 
      this.toolStripSeparator3.Name = "toolStripSeparator3";
      resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
      // 
      // tsmAbout
      // 
      this.tsmAbout.Image = global::Lorletor.SI.UI.Properties.Resources.si3logo16;
      this.tsmAbout.Name = "tsmAbout";
      resources.ApplyResources(this.tsmAbout, "tsmAbout");
      this.tsmAbout.Click += new System.EventHandler(this.tsmAbout_Click);
      // 
      // statusStrip1
      // 
      this.statusStrip1.BackColor = System.Drawing.Color.Cornsilk;
      resources.ApplyResources(this.statusStrip1, "statusStrip1");
      this.tlpMain.SetColumnSpan(this.statusStrip1, 2);
      this.statusStrip1.GripMargin = new System.Windows.Forms.Padding(0);
      this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblFile,
            this.lblStatus});
      this.statusStrip1.Name = "statusStrip1";
      this.statusStrip1.SizingGrip = false;
      // 
      // lblFile
      // 
      this.lblFile.BackColor = System.Drawing.Color.Transparent;
      resources.ApplyResources(this.lblFile, "lblFile");
      this.lblFile.ForeColor = System.Drawing.Color.White;
      this.lblFile.Name = "lblFile";
      this.lblFile.Spring = true;
      // 
      // lblStatus
      // 
      this.lblStatus.BackColor = System.Drawing.Color.Transparent;
      this.lblStatus.ForeColor = System.Drawing.Color.White;
      this.lblStatus.Name = "lblStatus";
      resources.ApplyResources(this.lblStatus, "lblStatus");
      // 
      // scMain
      // 
      this.tlpMain.SetColumnSpan(this.scMain, 2);
      resources.ApplyResources(this.scMain, "scMain");
      this.scMain.Name = "scMain";
      // 
      // scMain.Panel1
      // 
      this.scMain.Panel1.BackColor = System.Drawing.Color.Silver;
      this.scMain.Panel1.Controls.Add(this.tlpTree);
      // 
      // tlpTree
      // 
      resources.ApplyResources(this.tlpTree, "tlpTree");
      this.tlpTree.Controls.Add(this.tsTree, 0, 1);
      this.tlpTree.Controls.Add(this.tvTree, 0, 0);
      this.tlpTree.Name = "tlpTree";
      // 
      // tsTree
      // 
      resources.ApplyResources(this.tsTree, "tsTree");
      this.tsTree.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.tsTree.ImageScalingSize = new System.Drawing.Size(32, 32);
      this.tsTree.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbAdd1,
            this.tsbDelete1});
      this.tsTree.Name = "tsTree";
      this.tsTree.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
      // 
      // tsbAdd1
      // 
      this.tsbAdd1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.tsbAdd1.Image = global::Lorletor.SI.UI.Properties.Resources.add32;
      resources.ApplyResources(this.tsbAdd1, "tsbAdd1");
      this.tsbAdd1.Name = "tsbAdd1";
      this.tsbAdd1.Click += new System.EventHandler(this.tsbAdd_Click);
      // 
      // tsbDelete1
      // 
      this.tsbDelete1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.tsbDelete1.Image = global::Lorletor.SI.UI.Properties.Resources.trash32;
      resources.ApplyResources(this.tsbDelete1, "tsbDelete1");
      this.tsbDelete1.Name = "tsbDelete1";
      this.tsbDelete1.Click += new System.EventHandler(this.tsbDelete_Click);
      // 
      // tvTree
      // 
      resources.ApplyResources(this.tvTree, "tvTree");
      this.tvTree.HideSelection = false;
      this.tvTree.ItemHeight = 18;
      this.tvTree.Name = "tvTree";
      this.tvTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvTree_AfterSelect);
      this.tvTree.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tvTree_MouseDown);
      // 
      // tmrPulse
      // 
      this.tmrPulse.Enabled = true;
      this.tmrPulse.Interval = 1000;
      this.tmrPulse.Tick += new System.EventHandler(this.tmrPulse_Tick);
      // 
      // ilTree
      // 
      this.ilTree.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
      resources.ApplyResources(this.ilTree, "ilTree");
      this.ilTree.TransparentColor = System.Drawing.Color.Transparent;
      // 
      // DlgMain
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.tlpMain);
      this.Name = "DlgMain";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DlgMain_FormClosing);
      this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.DlgMain_FormClosed);
      this.Load += new System.EventHandler(this.DlgMain_Load);
      this.Shown += new System.EventHandler(this.DlgMain_Shown);
      this.tlpMain.ResumeLayout(false);
      this.tlpMain.PerformLayout();
      this.tlpTop.ResumeLayout(false);
      this.tlpTop.PerformLayout();
      this.tsMain.ResumeLayout(false);
      this.tsMain.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pbTopRightLogo)).EndInit();
      this.mnuMain.ResumeLayout(false);
      this.mnuMain.PerformLayout();
      this.statusStrip1.ResumeLayout(false);
      this.statusStrip1.PerformLayout();
      this.scMain.Panel1.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.scMain)).EndInit();
      this.scMain.ResumeLayout(false);
      this.tlpTree.ResumeLayout(false);
      this.tlpTree.PerformLayout();
      this.tsTree.ResumeLayout(false);
      this.tsTree.PerformLayout();
      this.ResumeLayout(false);

    }

    #endregion

    private System.Windows.Forms.ToolStripMenuItem tsmHelp;
    private System.Windows.Forms.ToolStripMenuItem tsmHelpManual;
    private System.Windows.Forms.ToolStripMenuItem tsmAbout;
    private System.Windows.Forms.TableLayoutPanel tlpMain;
    private System.Windows.Forms.TableLayoutPanel tlpTop;
    private System.Windows.Forms.ToolStrip tsMain;
    private System.Windows.Forms.ToolStripButton tsbNew;
    private System.Windows.Forms.ToolStripButton tsbOpen;
    private System.Windows.Forms.ToolStripButton tsbSave;
    private System.Windows.Forms.PictureBox pbTopRightLogo;
    private System.Windows.Forms.MenuStrip mnuMain;
    private System.Windows.Forms.ToolStripMenuItem tsmFile;
    private System.Windows.Forms.ToolStripMenuItem tsmNew;
    private System.Windows.Forms.ToolStripMenuItem tsmOpen;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    private System.Windows.Forms.ToolStripMenuItem tsmSave;
    private System.Windows.Forms.ToolStripMenuItem tsmSaveAs;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
    private System.Windows.Forms.ToolStripMenuItem tsmExit;
    private System.Windows.Forms.ToolStripMenuItem tsmCommands;
    private System.Windows.Forms.ToolStripMenuItem tsmRetrieve;
    private System.Windows.Forms.ToolStripMenuItem tsmSend;
    private System.Windows.Forms.ToolStripMenuItem tsmTools;
    private System.Windows.Forms.ToolStripMenuItem tsmGenReport;
    private System.Windows.Forms.ToolStripMenuItem tsmSettings;
    private System.Windows.Forms.StatusStrip statusStrip1;
    private System.Windows.Forms.ToolStripStatusLabel lblFile;
    private System.Windows.Forms.ToolStripStatusLabel lblStatus;
    private System.Windows.Forms.Timer tmrPulse;
    private System.Windows.Forms.ToolStripButton tsbSend;
    private System.Windows.Forms.ToolStripButton tsbRetrieve;
        private System.Windows.Forms.SplitContainer scMain;
        private System.Windows.Forms.TableLayoutPanel tlpTree;
        private System.Windows.Forms.ToolStrip tsTree;
        private System.Windows.Forms.ToolStripButton tsbAdd1;
        private System.Windows.Forms.ToolStripButton tsbDelete1;
        private System.Windows.Forms.TreeView tvTree;
        private System.Windows.Forms.ImageList ilTree;
    private System.Windows.Forms.ToolStripSeparator tsbSepAddDelete;
    private System.Windows.Forms.ToolStripButton tsbAdd2;
    private System.Windows.Forms.ToolStripButton tsbDelete2;
    private System.Windows.Forms.ToolStripSeparator toolStripSepImport;
    private System.Windows.Forms.ToolStripMenuItem importToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem recentlyOpenedToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem tsmLicense;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
  }
}
