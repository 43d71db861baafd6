namespace LoopCalculator
{
    partial class DlgMain
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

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
            this.toolStripButtonNew = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonOpen = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSave = new System.Windows.Forms.ToolStripButton();
            this.pbTopRight = new System.Windows.Forms.PictureBox();
            this.mnuMain = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.recentlyOpenedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.productSetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.importProductsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteImportedToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.reportsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.generateProductReportMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.generateLoadReportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.lblFile = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.ilTabs = new System.Windows.Forms.ImageList(this.components);
            this.tmrPulse = new System.Windows.Forms.Timer(this.components);
            this.scMain = new System.Windows.Forms.SplitContainer();
            this.tabMain = new System.Windows.Forms.TabControl();
            this.tabDetails = new System.Windows.Forms.TabPage();
            this.ucDetails = new LoopCalculator.UCDetails();
            this.tabDevices = new System.Windows.Forms.TabPage();
            this.tabLoops = new System.Windows.Forms.TabPage();
            this.ucPanelsLoops = new LoopCalculator.UCPanelsLoopsParallel();
            this.ucResults = new LoopCalculator.UCResults();
            this.ucProducts = new LoopCalculator.UCProducts();
            this.tlpMain.SuspendLayout();
            this.tlpTop.SuspendLayout();
            this.tsMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbTopRight)).BeginInit();
            this.mnuMain.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.scMain)).BeginInit();
            this.scMain.Panel1.SuspendLayout();
            this.scMain.Panel2.SuspendLayout();
            this.scMain.SuspendLayout();
            this.tabMain.SuspendLayout();
            this.tabDetails.SuspendLayout();
            this.tabDevices.SuspendLayout();
            this.tabLoops.SuspendLayout();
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
            this.tlpTop.Controls.Add(this.pbTopRight, 1, 0);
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
            this.toolStripButtonNew,
            this.toolStripButtonOpen,
            this.toolStripButtonSave});
            this.tsMain.Name = "tsMain";
            this.tsMain.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            // 
            // toolStripButtonNew
            // 
            this.toolStripButtonNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonNew.Image = global::LoopCalculator.Properties.Resources._new;
            resources.ApplyResources(this.toolStripButtonNew, "toolStripButtonNew");
            this.toolStripButtonNew.Name = "toolStripButtonNew";
            this.toolStripButtonNew.Click += new System.EventHandler(this.newToolStripMenuItem_Click);
            // 
            // toolStripButtonOpen
            // 
            this.toolStripButtonOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonOpen.Image = global::LoopCalculator.Properties.Resources.open;
            resources.ApplyResources(this.toolStripButtonOpen, "toolStripButtonOpen");
            this.toolStripButtonOpen.Name = "toolStripButtonOpen";
            this.toolStripButtonOpen.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
            // 
            // toolStripButtonSave
            // 
            this.toolStripButtonSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonSave.Image = global::LoopCalculator.Properties.Resources.save;
            resources.ApplyResources(this.toolStripButtonSave, "toolStripButtonSave");
            this.toolStripButtonSave.Name = "toolStripButtonSave";
            this.toolStripButtonSave.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // pbTopRight
            // 
            this.pbTopRight.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.pbTopRight, "pbTopRight");
            this.pbTopRight.Name = "pbTopRight";
            this.tlpTop.SetRowSpan(this.pbTopRight, 2);
            this.pbTopRight.TabStop = false;
            // 
            // mnuMain
            // 
            this.mnuMain.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.mnuMain, "mnuMain");
            this.mnuMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.toolsToolStripMenuItem,
            this.reportsToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.mnuMain.Name = "mnuMain";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newToolStripMenuItem,
            this.openToolStripMenuItem,
            this.toolStripSeparator1,
            this.saveToolStripMenuItem,
            this.saveAsToolStripMenuItem,
            this.toolStripSeparator2,
            this.recentlyOpenedToolStripMenuItem,
            this.toolStripSeparator3,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.ForeColor = System.Drawing.Color.White;
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            resources.ApplyResources(this.fileToolStripMenuItem, "fileToolStripMenuItem");
            // 
            // newToolStripMenuItem
            // 
            this.newToolStripMenuItem.Image = global::LoopCalculator.Properties.Resources.new_small;
            this.newToolStripMenuItem.Name = "newToolStripMenuItem";
            resources.ApplyResources(this.newToolStripMenuItem, "newToolStripMenuItem");
            this.newToolStripMenuItem.Click += new System.EventHandler(this.newToolStripMenuItem_Click);
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Image = global::LoopCalculator.Properties.Resources.open_small;
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            resources.ApplyResources(this.openToolStripMenuItem, "openToolStripMenuItem");
            this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Image = global::LoopCalculator.Properties.Resources.save_small;
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            resources.ApplyResources(this.saveToolStripMenuItem, "saveToolStripMenuItem");
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // saveAsToolStripMenuItem
            // 
            this.saveAsToolStripMenuItem.Image = global::LoopCalculator.Properties.Resources.save_small;
            this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
            resources.ApplyResources(this.saveAsToolStripMenuItem, "saveAsToolStripMenuItem");
            this.saveAsToolStripMenuItem.Click += new System.EventHandler(this.saveAsToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // recentlyOpenedToolStripMenuItem
            // 
            this.recentlyOpenedToolStripMenuItem.Image = global::LoopCalculator.Properties.Resources.recentdocument16;
            this.recentlyOpenedToolStripMenuItem.Name = "recentlyOpenedToolStripMenuItem";
            resources.ApplyResources(this.recentlyOpenedToolStripMenuItem, "recentlyOpenedToolStripMenuItem");
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Image = global::LoopCalculator.Properties.Resources.cross_small;
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            resources.ApplyResources(this.exitToolStripMenuItem, "exitToolStripMenuItem");
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // toolsToolStripMenuItem
            // 
            this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.productSetToolStripMenuItem,
            this.toolStripSeparator4,
            this.importProductsToolStripMenuItem,
            this.deleteImportedToolStripMenuItem1});
            this.toolsToolStripMenuItem.ForeColor = System.Drawing.Color.White;
            this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
            resources.ApplyResources(this.toolsToolStripMenuItem, "toolsToolStripMenuItem");
            // 
            // productSetToolStripMenuItem
            // 
            this.productSetToolStripMenuItem.Image = global::LoopCalculator.Properties.Resources.devices_16;
            this.productSetToolStripMenuItem.Name = "productSetToolStripMenuItem";
            resources.ApplyResources(this.productSetToolStripMenuItem, "productSetToolStripMenuItem");
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // importProductsToolStripMenuItem
            // 
            this.importProductsToolStripMenuItem.Image = global::LoopCalculator.Properties.Resources.sync_small;
            this.importProductsToolStripMenuItem.Name = "importProductsToolStripMenuItem";
            resources.ApplyResources(this.importProductsToolStripMenuItem, "importProductsToolStripMenuItem");
            this.importProductsToolStripMenuItem.Click += new System.EventHandler(this.importProductsToolStripMenuItem_Click);
            // 
            // deleteImportedToolStripMenuItem1
            // 
            this.deleteImportedToolStripMenuItem1.Image = global::LoopCalculator.Properties.Resources.trash_small;
            this.deleteImportedToolStripMenuItem1.Name = "deleteImportedToolStripMenuItem1";
            resources.ApplyResources(this.deleteImportedToolStripMenuItem1, "deleteImportedToolStripMenuItem1");
            this.deleteImportedToolStripMenuItem1.Click += new System.EventHandler(this.deleteImportedToolStripMenuItem1_Click);
            // 
            // reportsToolStripMenuItem
            // 
            this.reportsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.generateProductReportMenuItem,
            this.generateLoadReportToolStripMenuItem});
            this.reportsToolStripMenuItem.ForeColor = System.Drawing.Color.White;
            this.reportsToolStripMenuItem.Name = "reportsToolStripMenuItem";
            resources.ApplyResources(this.reportsToolStripMenuItem, "reportsToolStripMenuItem");
            // 
            // generateProductReportMenuItem
            // 
            this.generateProductReportMenuItem.Image = global::LoopCalculator.Properties.Resources.newreport_small;
            this.generateProductReportMenuItem.Name = "generateProductReportMenuItem";
            resources.ApplyResources(this.generateProductReportMenuItem, "generateProductReportMenuItem");
            this.generateProductReportMenuItem.Click += new System.EventHandler(this.generateProductReportMenuItem_Click);
            // 
            // generateLoadReportToolStripMenuItem
            // 
            this.generateLoadReportToolStripMenuItem.Image = global::LoopCalculator.Properties.Resources.newreport_small;
            this.generateLoadReportToolStripMenuItem.Name = "generateLoadReportToolStripMenuItem";
            resources.ApplyResources(this.generateLoadReportToolStripMenuItem, "generateLoadReportToolStripMenuItem");
            this.generateLoadReportToolStripMenuItem.Click += new System.EventHandler(this.generateLoadReportToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.helpToolStripMenuItem1,
            this.aboutToolStripMenuItem});
            this.helpToolStripMenuItem.ForeColor = System.Drawing.Color.White;
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            resources.ApplyResources(this.helpToolStripMenuItem, "helpToolStripMenuItem");
            // 
            // helpToolStripMenuItem1
            // 
            this.helpToolStripMenuItem1.Image = global::LoopCalculator.Properties.Resources.info_small;
            this.helpToolStripMenuItem1.Name = "helpToolStripMenuItem1";
            resources.ApplyResources(this.helpToolStripMenuItem1, "helpToolStripMenuItem1");
            this.helpToolStripMenuItem1.Click += new System.EventHandler(this.helpToolStripMenuItem1_Click);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Image = global::LoopCalculator.Properties.Resources.quotation_16;
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            resources.ApplyResources(this.aboutToolStripMenuItem, "aboutToolStripMenuItem");
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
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
            this.lblFile.ForeColor = System.Drawing.Color.White;
            this.lblFile.Name = "lblFile";
            resources.ApplyResources(this.lblFile, "lblFile");
            this.lblFile.Spring = true;
            // 
            // lblStatus
            // 
            this.lblStatus.BackColor = System.Drawing.Color.Transparent;
            this.lblStatus.ForeColor = System.Drawing.Color.White;
            this.lblStatus.Name = "lblStatus";
            resources.ApplyResources(this.lblStatus, "lblStatus");
            // 
            // ilTabs
            // 
            this.ilTabs.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.ilTabs, "ilTabs");
            this.ilTabs.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // tmrPulse
            // 
            this.tmrPulse.Enabled = true;
            this.tmrPulse.Interval = 1000;
            this.tmrPulse.Tick += new System.EventHandler(this.tmrPulse_Tick);
            // 
            // scMain
            // 
            this.tlpMain.SetColumnSpan(this.scMain, 2);
            resources.ApplyResources(this.scMain, "scMain");
            this.scMain.Name = "scMain";
            // 
            // scMain.Panel1
            // 
            this.scMain.Panel1.Controls.Add(this.tabMain);
            // 
            // scMain.Panel2
            // 
            this.scMain.Panel2.Controls.Add(this.ucResults);
            // 
            // tabMain
            // 
            this.tabMain.Controls.Add(this.tabDetails);
            this.tabMain.Controls.Add(this.tabDevices);
            this.tabMain.Controls.Add(this.tabLoops);
            resources.ApplyResources(this.tabMain, "tabMain");
            this.tabMain.Name = "tabMain";
            this.tabMain.SelectedIndex = 0;
            this.tabMain.Selected += new System.Windows.Forms.TabControlEventHandler(this.tabMain_Selected);
            // 
            // tabDetails
            // 
            this.tabDetails.Controls.Add(this.ucDetails);
            resources.ApplyResources(this.tabDetails, "tabDetails");
            this.tabDetails.Name = "tabDetails";
            this.tabDetails.UseVisualStyleBackColor = true;
            // 
            // ucDetails
            // 
            resources.ApplyResources(this.ucDetails, "ucDetails");
            this.ucDetails.Name = "ucDetails";
            this.ucDetails.OnCalculationRequired += new LoopCalculator.DlgMain.SettingsEvent(this.event_OnCalculationRequired);
            // 
            // tabDevices
            // 
            this.tabDevices.Controls.Add(this.ucProducts);
            resources.ApplyResources(this.tabDevices, "tabDevices");
            this.tabDevices.Name = "tabDevices";
            this.tabDevices.UseVisualStyleBackColor = true;
            // 
            // tabLoops
            // 
            this.tabLoops.Controls.Add(this.ucPanelsLoops);
            resources.ApplyResources(this.tabLoops, "tabLoops");
            this.tabLoops.Name = "tabLoops";
            this.tabLoops.UseVisualStyleBackColor = true;
            // 
            // ucPanelsLoops
            // 
            resources.ApplyResources(this.ucPanelsLoops, "ucPanelsLoops");
            this.ucPanelsLoops.EnableSimpleRefreshLoop = false;
            this.ucPanelsLoops.Name = "ucPanelsLoops";
            this.ucPanelsLoops.OnStructureChange += new LoopCalculator.DlgMain.SettingsEvent(this.event_OnStructureChange);
            this.ucPanelsLoops.OnLoopStructureChange += new LoopCalculator.DlgMain.SettingsEventLoop(this.event_OnLoopStructureChange);
            this.ucPanelsLoops.OnCalculationRequired += new LoopCalculator.DlgMain.SettingsEvent(this.event_OnCalculationRequired);
            // 
            // ucResults
            // 
            resources.ApplyResources(this.ucResults, "ucResults");
            this.ucResults.Name = "ucResults";
            // 
            // ucProducts
            // 
            resources.ApplyResources(this.ucProducts, "ucProducts");
            this.ucProducts.Name = "ucProducts";
            this.ucProducts.OnCalculationRequired += new LoopCalculator.DlgMain.SettingsEvent(this.event_OnCalculationRequired);
            this.ucProducts.OnStructureChange += new LoopCalculator.DlgMain.SettingsEvent(this.event_OnStructureChange);
            this.ucProducts.OnLoopStructureChange += new LoopCalculator.DlgMain.SettingsEventLoop(this.event_OnLoopStructureChange);
            this.ucProducts.OnAddPanel += new LoopCalculator.DlgMain.SettingsEventParam(this.ucProducts_OnAddPanel);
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
            this.tlpMain.ResumeLayout(false);
            this.tlpMain.PerformLayout();
            this.tlpTop.ResumeLayout(false);
            this.tlpTop.PerformLayout();
            this.tsMain.ResumeLayout(false);
            this.tsMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbTopRight)).EndInit();
            this.mnuMain.ResumeLayout(false);
            this.mnuMain.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.scMain.Panel1.ResumeLayout(false);
            this.scMain.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.scMain)).EndInit();
            this.scMain.ResumeLayout(false);
            this.tabMain.ResumeLayout(false);
            this.tabDetails.ResumeLayout(false);
            this.tabDevices.ResumeLayout(false);
            this.tabLoops.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tlpMain;
        private System.Windows.Forms.TabControl tabMain;
        private System.Windows.Forms.TabPage tabDetails;
        private System.Windows.Forms.TabPage tabDevices;
        private System.Windows.Forms.TabPage tabLoops;
        private System.Windows.Forms.TableLayoutPanel tlpTop;
        private System.Windows.Forms.ToolStrip tsMain;
        private System.Windows.Forms.ToolStripButton toolStripButtonNew;
        private System.Windows.Forms.ToolStripButton toolStripButtonOpen;
        private System.Windows.Forms.ToolStripButton toolStripButtonSave;
        private System.Windows.Forms.PictureBox pbTopRight;
        private System.Windows.Forms.MenuStrip mnuMain;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem newToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveAsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem reportsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel lblFile;
        private System.Windows.Forms.ToolStripStatusLabel lblStatus;
        private System.Windows.Forms.ImageList ilTabs;
        private System.Windows.Forms.SplitContainer scMain;
        private UCDetails ucDetails;
        private UCResults ucResults;
        private System.Windows.Forms.Timer tmrPulse;
        private System.Windows.Forms.ToolStripMenuItem generateLoadReportToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem importProductsToolStripMenuItem;
        private UCPanelsLoopsParallel ucPanelsLoops;
        private System.Windows.Forms.ToolStripMenuItem productSetToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem recentlyOpenedToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem generateProductReportMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem deleteImportedToolStripMenuItem1;
        private UCProducts ucProducts;

    }
}
