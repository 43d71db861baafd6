namespace Lorletor.SI.Hybrid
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
			if (disposing && (components != null)) {
				components.Dispose();
			}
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
			this.toolStripButtonConnect = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonRetrieve = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonSend = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator13 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButtonRefresh = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButtonReset = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonHardReset = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonEvac = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonSilence = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonFreqError = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonPEC = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonFirmwareVersion = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonSignalStrength = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonLEDOn = new System.Windows.Forms.ToolStripButton();
			this.tssEnableDisable = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButtonDisableAll = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonEnableAll = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonDisableSounders = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonEnableSounders = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonDisableAddress = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonEnableAddress = new System.Windows.Forms.ToolStripButton();
			this.pbTopRightLogo = new System.Windows.Forms.PictureBox();
			this.mnuMain = new System.Windows.Forms.MenuStrip();
			this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.importToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.exportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.settingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
			this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.commandToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.retrieveFromHybridToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.sendToHybridToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
			this.refreshToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.resetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.hardResetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.evacuateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.silenceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.tssEnableDisable3 = new System.Windows.Forms.ToolStripSeparator();
			this.enableAddressToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.disableAddressToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.enableSoundersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.disableSoundersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.enableAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.disableAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.commissionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.addToHybridToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.addToBoosterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.systemRescanToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
			this.deleteAddressToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.clearAddressToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.deleteAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.clearAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
			this.wirelessSyncronisationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.hybridSettingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.testsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.lEDOnToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.signalStrengthToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.firmwareVersionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.packetErrorCountToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.frequencyErrorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.statusStrip1 = new System.Windows.Forms.StatusStrip();
			this.lblHybridMode = new System.Windows.Forms.ToolStripStatusLabel();
			this.lblSplit1 = new System.Windows.Forms.ToolStripStatusLabel();
			this.lblHybridStatus = new System.Windows.Forms.ToolStripStatusLabel();
			this.lblSplit2 = new System.Windows.Forms.ToolStripStatusLabel();
			this.lblStatus = new System.Windows.Forms.ToolStripStatusLabel();
			this.pnlMain = new System.Windows.Forms.Panel();
			this.lblHardResetReq = new System.Windows.Forms.Label();
			this.pnlStatus = new Lorletor.SI.Hybrid.PanelState();
			this.tabMain = new System.Windows.Forms.TabControl();
			this.tabWelcome = new System.Windows.Forms.TabPage();
			this.btConnect = new System.Windows.Forms.Button();
			this.btRetr = new System.Windows.Forms.Button();
			this.btImport = new System.Windows.Forms.Button();
			this.panel1 = new System.Windows.Forms.Panel();
			this.lblVersion = new System.Windows.Forms.Label();
			this.pbWelcome = new System.Windows.Forms.PictureBox();
			this.lblTitle = new System.Windows.Forms.Label();
			this.tabHybrid = new System.Windows.Forms.TabPage();
			this.pnlHybrid = new Lorletor.SI.Hybrid.PanelHybrid();
			this.tabDevices = new System.Windows.Forms.TabPage();
			this.pnlDevices = new Lorletor.SI.Hybrid.PanelDevices();
			this.ilTabs = new System.Windows.Forms.ImageList(this.components);
			this.tmrPulse = new System.Windows.Forms.Timer(this.components);
			this.cmsDevice = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.puTestLEDToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.puSignalStrengthToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.puFirmwareVersionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.puPacketErrorCountToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.puFrequencyErrorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.tssEnableDisable2 = new System.Windows.Forms.ToolStripSeparator();
			this.puEnableToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.puDisableToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
			this.puDeleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.puClearToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.tlpMain.SuspendLayout();
			this.tlpTop.SuspendLayout();
			this.tsMain.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbTopRightLogo)).BeginInit();
			this.mnuMain.SuspendLayout();
			this.statusStrip1.SuspendLayout();
			this.pnlMain.SuspendLayout();
			this.tabMain.SuspendLayout();
			this.tabWelcome.SuspendLayout();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbWelcome)).BeginInit();
			this.tabHybrid.SuspendLayout();
			this.tabDevices.SuspendLayout();
			this.cmsDevice.SuspendLayout();
			this.SuspendLayout();
			// 
			// tlpMain
			// 
			resources.ApplyResources(this.tlpMain, "tlpMain");
			this.tlpMain.Controls.Add(this.tlpTop, 0, 0);
			this.tlpMain.Controls.Add(this.statusStrip1, 0, 2);
			this.tlpMain.Controls.Add(this.pnlMain, 0, 1);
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
            this.toolStripButtonConnect,
            this.toolStripButtonRetrieve,
            this.toolStripButtonSend,
            this.toolStripSeparator13,
            this.toolStripButtonRefresh,
            this.toolStripSeparator7,
            this.toolStripButtonReset,
            this.toolStripButtonHardReset,
            this.toolStripButtonEvac,
            this.toolStripButtonSilence,
            this.toolStripButtonFreqError,
            this.toolStripButtonPEC,
            this.toolStripButtonFirmwareVersion,
            this.toolStripButtonSignalStrength,
            this.toolStripButtonLEDOn,
            this.tssEnableDisable,
            this.toolStripButtonDisableAll,
            this.toolStripButtonEnableAll,
            this.toolStripButtonDisableSounders,
            this.toolStripButtonEnableSounders,
            this.toolStripButtonDisableAddress,
            this.toolStripButtonEnableAddress});
			this.tsMain.Name = "tsMain";
			this.tsMain.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			// 
			// toolStripButtonConnect
			// 
			this.toolStripButtonConnect.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonConnect.Image = global::Lorletor.SI.Hybrid.Properties.Resources.serial_32;
			resources.ApplyResources(this.toolStripButtonConnect, "toolStripButtonConnect");
			this.toolStripButtonConnect.Name = "toolStripButtonConnect";
			this.toolStripButtonConnect.Click += new System.EventHandler(this.toolStripButtonConnect_Click);
			// 
			// toolStripButtonRetrieve
			// 
			this.toolStripButtonRetrieve.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonRetrieve.Image = global::Lorletor.SI.Hybrid.Properties.Resources.downarrow;
			resources.ApplyResources(this.toolStripButtonRetrieve, "toolStripButtonRetrieve");
			this.toolStripButtonRetrieve.Name = "toolStripButtonRetrieve";
			this.toolStripButtonRetrieve.Click += new System.EventHandler(this.toolStripButtonRetrieve_Click);
			// 
			// toolStripButtonSend
			// 
			this.toolStripButtonSend.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonSend.Image = global::Lorletor.SI.Hybrid.Properties.Resources.uparrow;
			resources.ApplyResources(this.toolStripButtonSend, "toolStripButtonSend");
			this.toolStripButtonSend.Name = "toolStripButtonSend";
			this.toolStripButtonSend.Click += new System.EventHandler(this.toolStripButtonSend_Click);
			// 
			// toolStripSeparator13
			// 
			this.toolStripSeparator13.Name = "toolStripSeparator13";
			resources.ApplyResources(this.toolStripSeparator13, "toolStripSeparator13");
			// 
			// toolStripButtonRefresh
			// 
			this.toolStripButtonRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonRefresh.Image = global::Lorletor.SI.Hybrid.Properties.Resources.refresh_32;
			resources.ApplyResources(this.toolStripButtonRefresh, "toolStripButtonRefresh");
			this.toolStripButtonRefresh.Name = "toolStripButtonRefresh";
			this.toolStripButtonRefresh.Click += new System.EventHandler(this.toolStripButtonRefresh_Click);
			// 
			// toolStripSeparator7
			// 
			this.toolStripSeparator7.Name = "toolStripSeparator7";
			resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
			// 
			// toolStripButtonReset
			// 
			this.toolStripButtonReset.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonReset.Image = global::Lorletor.SI.Hybrid.Properties.Resources.button;
			resources.ApplyResources(this.toolStripButtonReset, "toolStripButtonReset");
			this.toolStripButtonReset.Name = "toolStripButtonReset";
			this.toolStripButtonReset.Click += new System.EventHandler(this.toolStripButtonReset_Click);
			// 
			// toolStripButtonHardReset
			// 
			this.toolStripButtonHardReset.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonHardReset.Image = global::Lorletor.SI.Hybrid.Properties.Resources.hardreset_32;
			resources.ApplyResources(this.toolStripButtonHardReset, "toolStripButtonHardReset");
			this.toolStripButtonHardReset.Name = "toolStripButtonHardReset";
			this.toolStripButtonHardReset.Click += new System.EventHandler(this.hardResetToolStripMenuItem_Click);
			// 
			// toolStripButtonEvac
			// 
			this.toolStripButtonEvac.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonEvac.Image = global::Lorletor.SI.Hybrid.Properties.Resources.evac;
			resources.ApplyResources(this.toolStripButtonEvac, "toolStripButtonEvac");
			this.toolStripButtonEvac.Name = "toolStripButtonEvac";
			this.toolStripButtonEvac.Click += new System.EventHandler(this.toolStripButtonEvac_Click);
			// 
			// toolStripButtonSilence
			// 
			this.toolStripButtonSilence.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonSilence.Image = global::Lorletor.SI.Hybrid.Properties.Resources.mutesounderbeacon;
			resources.ApplyResources(this.toolStripButtonSilence, "toolStripButtonSilence");
			this.toolStripButtonSilence.Name = "toolStripButtonSilence";
			this.toolStripButtonSilence.Click += new System.EventHandler(this.toolStripButtonSilence_Click);
			// 
			// toolStripButtonFreqError
			// 
			this.toolStripButtonFreqError.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.toolStripButtonFreqError.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonFreqError.Image = global::Lorletor.SI.Hybrid.Properties.Resources.arielcross_32;
			resources.ApplyResources(this.toolStripButtonFreqError, "toolStripButtonFreqError");
			this.toolStripButtonFreqError.Name = "toolStripButtonFreqError";
			this.toolStripButtonFreqError.Click += new System.EventHandler(this.toolStripButtonFreqError_Click);
			// 
			// toolStripButtonPEC
			// 
			this.toolStripButtonPEC.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.toolStripButtonPEC.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonPEC.Image = global::Lorletor.SI.Hybrid.Properties.Resources.papercross_32;
			resources.ApplyResources(this.toolStripButtonPEC, "toolStripButtonPEC");
			this.toolStripButtonPEC.Name = "toolStripButtonPEC";
			this.toolStripButtonPEC.Click += new System.EventHandler(this.toolStripButtonPEC_Click);
			// 
			// toolStripButtonFirmwareVersion
			// 
			this.toolStripButtonFirmwareVersion.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.toolStripButtonFirmwareVersion.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonFirmwareVersion.Image = global::Lorletor.SI.Hybrid.Properties.Resources.chip_32;
			resources.ApplyResources(this.toolStripButtonFirmwareVersion, "toolStripButtonFirmwareVersion");
			this.toolStripButtonFirmwareVersion.Name = "toolStripButtonFirmwareVersion";
			this.toolStripButtonFirmwareVersion.Click += new System.EventHandler(this.toolStripButtonFirmwareVersion_Click);
			// 
			// toolStripButtonSignalStrength
			// 
			this.toolStripButtonSignalStrength.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.toolStripButtonSignalStrength.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonSignalStrength.Image = global::Lorletor.SI.Hybrid.Properties.Resources.bargraph_32;
			resources.ApplyResources(this.toolStripButtonSignalStrength, "toolStripButtonSignalStrength");
			this.toolStripButtonSignalStrength.Name = "toolStripButtonSignalStrength";
			this.toolStripButtonSignalStrength.Click += new System.EventHandler(this.toolStripButtonSignalStrength_Click);
			// 
			// toolStripButtonLEDOn
			// 
			this.toolStripButtonLEDOn.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.toolStripButtonLEDOn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonLEDOn.Image = global::Lorletor.SI.Hybrid.Properties.Resources.led_red;
			resources.ApplyResources(this.toolStripButtonLEDOn, "toolStripButtonLEDOn");
			this.toolStripButtonLEDOn.Name = "toolStripButtonLEDOn";
			this.toolStripButtonLEDOn.Click += new System.EventHandler(this.toolStripButtonLEDOn_Click);
			// 
			// tssEnableDisable
			// 
			this.tssEnableDisable.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.tssEnableDisable.Name = "tssEnableDisable";
			resources.ApplyResources(this.tssEnableDisable, "tssEnableDisable");
			// 
			// toolStripButtonDisableAll
			// 
			this.toolStripButtonDisableAll.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.toolStripButtonDisableAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonDisableAll.Image = global::Lorletor.SI.Hybrid.Properties.Resources.disableall_32;
			resources.ApplyResources(this.toolStripButtonDisableAll, "toolStripButtonDisableAll");
			this.toolStripButtonDisableAll.Name = "toolStripButtonDisableAll";
			this.toolStripButtonDisableAll.Click += new System.EventHandler(this.toolStripButtonDisableAll_Click);
			// 
			// toolStripButtonEnableAll
			// 
			this.toolStripButtonEnableAll.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.toolStripButtonEnableAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonEnableAll.Image = global::Lorletor.SI.Hybrid.Properties.Resources.enableall_32;
			resources.ApplyResources(this.toolStripButtonEnableAll, "toolStripButtonEnableAll");
			this.toolStripButtonEnableAll.Name = "toolStripButtonEnableAll";
			this.toolStripButtonEnableAll.Click += new System.EventHandler(this.toolStripButtonEnableAll_Click);
			// 
			// toolStripButtonDisableSounders
			// 
			this.toolStripButtonDisableSounders.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.toolStripButtonDisableSounders.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonDisableSounders.Image = global::Lorletor.SI.Hybrid.Properties.Resources.disablesounders_32;
			resources.ApplyResources(this.toolStripButtonDisableSounders, "toolStripButtonDisableSounders");
			this.toolStripButtonDisableSounders.Name = "toolStripButtonDisableSounders";
			this.toolStripButtonDisableSounders.Click += new System.EventHandler(this.toolStripButtonDisableSounders_Click);
			// 
			// toolStripButtonEnableSounders
			// 
			this.toolStripButtonEnableSounders.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.toolStripButtonEnableSounders.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonEnableSounders.Image = global::Lorletor.SI.Hybrid.Properties.Resources.enablesounders_32;
			resources.ApplyResources(this.toolStripButtonEnableSounders, "toolStripButtonEnableSounders");
			this.toolStripButtonEnableSounders.Name = "toolStripButtonEnableSounders";
			this.toolStripButtonEnableSounders.Click += new System.EventHandler(this.toolStripButtonEnableSounders_Click);
			// 
			// toolStripButtonDisableAddress
			// 
			this.toolStripButtonDisableAddress.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.toolStripButtonDisableAddress.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonDisableAddress.Image = global::Lorletor.SI.Hybrid.Properties.Resources.disableaddress;
			resources.ApplyResources(this.toolStripButtonDisableAddress, "toolStripButtonDisableAddress");
			this.toolStripButtonDisableAddress.Name = "toolStripButtonDisableAddress";
			this.toolStripButtonDisableAddress.Click += new System.EventHandler(this.toolStripButtonDisableAddress_Click);
			// 
			// toolStripButtonEnableAddress
			// 
			this.toolStripButtonEnableAddress.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.toolStripButtonEnableAddress.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonEnableAddress.Image = global::Lorletor.SI.Hybrid.Properties.Resources.enableaddress;
			resources.ApplyResources(this.toolStripButtonEnableAddress, "toolStripButtonEnableAddress");
			this.toolStripButtonEnableAddress.Name = "toolStripButtonEnableAddress";
			this.toolStripButtonEnableAddress.Click += new System.EventHandler(this.toolStripButtonEnableAddress_Click);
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
            this.fileToolStripMenuItem,
            this.commandToolStripMenuItem,
            this.commissionToolStripMenuItem,
            this.testsToolStripMenuItem});
			this.mnuMain.Name = "mnuMain";
			// 
			// fileToolStripMenuItem
			// 
			this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.importToolStripMenuItem,
            this.exportToolStripMenuItem,
            this.toolStripSeparator2,
            this.settingsToolStripMenuItem,
            this.toolStripSeparator12,
            this.exitToolStripMenuItem});
			this.fileToolStripMenuItem.ForeColor = System.Drawing.Color.White;
			this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
			resources.ApplyResources(this.fileToolStripMenuItem, "fileToolStripMenuItem");
			// 
			// importToolStripMenuItem
			// 
			this.importToolStripMenuItem.Image = global::Lorletor.SI.Hybrid.Properties.Resources.sync_small;
			this.importToolStripMenuItem.Name = "importToolStripMenuItem";
			resources.ApplyResources(this.importToolStripMenuItem, "importToolStripMenuItem");
			this.importToolStripMenuItem.Click += new System.EventHandler(this.importToolStripMenuItem_Click);
			// 
			// exportToolStripMenuItem
			// 
			this.exportToolStripMenuItem.Image = global::Lorletor.SI.Hybrid.Properties.Resources.save_small;
			this.exportToolStripMenuItem.Name = "exportToolStripMenuItem";
			resources.ApplyResources(this.exportToolStripMenuItem, "exportToolStripMenuItem");
			this.exportToolStripMenuItem.Click += new System.EventHandler(this.exportToolStripMenuItem_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
			// 
			// settingsToolStripMenuItem
			// 
			this.settingsToolStripMenuItem.Image = global::Lorletor.SI.Hybrid.Properties.Resources.settings_small;
			this.settingsToolStripMenuItem.Name = "settingsToolStripMenuItem";
			resources.ApplyResources(this.settingsToolStripMenuItem, "settingsToolStripMenuItem");
			this.settingsToolStripMenuItem.Click += new System.EventHandler(this.settingsToolStripMenuItem_Click);
			// 
			// toolStripSeparator12
			// 
			this.toolStripSeparator12.Name = "toolStripSeparator12";
			resources.ApplyResources(this.toolStripSeparator12, "toolStripSeparator12");
			// 
			// exitToolStripMenuItem
			// 
			this.exitToolStripMenuItem.Image = global::Lorletor.SI.Hybrid.Properties.Resources.cross__16;
			this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
			resources.ApplyResources(this.exitToolStripMenuItem, "exitToolStripMenuItem");
			this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
			// 
			// commandToolStripMenuItem
			// 
			this.commandToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.retrieveFromHybridToolStripMenuItem,
            this.sendToHybridToolStripMenuItem,
            this.toolStripSeparator6,
            this.refreshToolStripMenuItem,
            this.toolStripSeparator1,
            this.resetToolStripMenuItem,
            this.hardResetToolStripMenuItem,
            this.evacuateToolStripMenuItem,
            this.silenceToolStripMenuItem,
            this.tssEnableDisable3,
            this.enableAddressToolStripMenuItem,
            this.disableAddressToolStripMenuItem,
            this.enableSoundersToolStripMenuItem,
            this.disableSoundersToolStripMenuItem,
            this.enableAllToolStripMenuItem,
            this.disableAllToolStripMenuItem});
			this.commandToolStripMenuItem.ForeColor = System.Drawing.Color.White;
			this.commandToolStripMenuItem.Name = "commandToolStripMenuItem";
			resources.ApplyResources(this.commandToolStripMenuItem, "commandToolStripMenuItem");
			// 
			// retrieveFromHybridToolStripMenuItem
			// 
			this.retrieveFromHybridToolStripMenuItem.Image = global::Lorletor.SI.Hybrid.Properties.Resources.downarrow_small;
			this.retrieveFromHybridToolStripMenuItem.Name = "retrieveFromHybridToolStripMenuItem";
			resources.ApplyResources(this.retrieveFromHybridToolStripMenuItem, "retrieveFromHybridToolStripMenuItem");
			this.retrieveFromHybridToolStripMenuItem.Click += new System.EventHandler(this.toolStripButtonRetrieve_Click);
			// 
			// sendToHybridToolStripMenuItem
			// 
			this.sendToHybridToolStripMenuItem.Image = global::Lorletor.SI.Hybrid.Properties.Resources.uparrow_small;
			this.sendToHybridToolStripMenuItem.Name = "sendToHybridToolStripMenuItem";
			resources.ApplyResources(this.sendToHybridToolStripMenuItem, "sendToHybridToolStripMenuItem");
			this.sendToHybridToolStripMenuItem.Click += new System.EventHandler(this.toolStripButtonSend_Click);
			// 
			// toolStripSeparator6
			// 
			this.toolStripSeparator6.Name = "toolStripSeparator6";
			resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
			// 
			// refreshToolStripMenuItem
			// 
			this.refreshToolStripMenuItem.Image = global::Lorletor.SI.Hybrid.Properties.Resources.refresh_16;
			this.refreshToolStripMenuItem.Name = "refreshToolStripMenuItem";
			resources.ApplyResources(this.refreshToolStripMenuItem, "refreshToolStripMenuItem");
			this.refreshToolStripMenuItem.Click += new System.EventHandler(this.toolStripButtonRefresh_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			// 
			// resetToolStripMenuItem
			// 
			this.resetToolStripMenuItem.Image = global::Lorletor.SI.Hybrid.Properties.Resources.button_small;
			this.resetToolStripMenuItem.Name = "resetToolStripMenuItem";
			resources.ApplyResources(this.resetToolStripMenuItem, "resetToolStripMenuItem");
			this.resetToolStripMenuItem.Click += new System.EventHandler(this.toolStripButtonReset_Click);
			// 
			// hardResetToolStripMenuItem
			// 
			this.hardResetToolStripMenuItem.Image = global::Lorletor.SI.Hybrid.Properties.Resources.hardreset_16;
			this.hardResetToolStripMenuItem.Name = "hardResetToolStripMenuItem";
			resources.ApplyResources(this.hardResetToolStripMenuItem, "hardResetToolStripMenuItem");
			this.hardResetToolStripMenuItem.Click += new System.EventHandler(this.hardResetToolStripMenuItem_Click);
			// 
			// evacuateToolStripMenuItem
			// 
			this.evacuateToolStripMenuItem.Image = global::Lorletor.SI.Hybrid.Properties.Resources.evac_small;
			this.evacuateToolStripMenuItem.Name = "evacuateToolStripMenuItem";
			resources.ApplyResources(this.evacuateToolStripMenuItem, "evacuateToolStripMenuItem");
			this.evacuateToolStripMenuItem.Click += new System.EventHandler(this.toolStripButtonEvac_Click);
			// 
			// silenceToolStripMenuItem
			// 
			this.silenceToolStripMenuItem.Image = global::Lorletor.SI.Hybrid.Properties.Resources.mutesounderbeacon_small;
			this.silenceToolStripMenuItem.Name = "silenceToolStripMenuItem";
			resources.ApplyResources(this.silenceToolStripMenuItem, "silenceToolStripMenuItem");
			this.silenceToolStripMenuItem.Click += new System.EventHandler(this.toolStripButtonSilence_Click);
			// 
			// tssEnableDisable3
			// 
			this.tssEnableDisable3.Name = "tssEnableDisable3";
			resources.ApplyResources(this.tssEnableDisable3, "tssEnableDisable3");
			// 
			// enableAddressToolStripMenuItem
			// 
			this.enableAddressToolStripMenuItem.Image = global::Lorletor.SI.Hybrid.Properties.Resources.enableaddress_small;
			this.enableAddressToolStripMenuItem.Name = "enableAddressToolStripMenuItem";
			resources.ApplyResources(this.enableAddressToolStripMenuItem, "enableAddressToolStripMenuItem");
			this.enableAddressToolStripMenuItem.Click += new System.EventHandler(this.toolStripButtonEnableAddress_Click);
			// 
			// disableAddressToolStripMenuItem
			// 
			this.disableAddressToolStripMenuItem.Image = global::Lorletor.SI.Hybrid.Properties.Resources.disableaddress_small;
			this.disableAddressToolStripMenuItem.Name = "disableAddressToolStripMenuItem";
			resources.ApplyResources(this.disableAddressToolStripMenuItem, "disableAddressToolStripMenuItem");
			this.disableAddressToolStripMenuItem.Click += new System.EventHandler(this.toolStripButtonDisableAddress_Click);
			// 
			// enableSoundersToolStripMenuItem
			// 
			resources.ApplyResources(this.enableSoundersToolStripMenuItem, "enableSoundersToolStripMenuItem");
			this.enableSoundersToolStripMenuItem.Name = "enableSoundersToolStripMenuItem";
			this.enableSoundersToolStripMenuItem.Click += new System.EventHandler(this.toolStripButtonEnableSounders_Click);
			// 
			// disableSoundersToolStripMenuItem
			// 
			this.disableSoundersToolStripMenuItem.Image = global::Lorletor.SI.Hybrid.Properties.Resources.disablesounders_small;
			this.disableSoundersToolStripMenuItem.Name = "disableSoundersToolStripMenuItem";
			resources.ApplyResources(this.disableSoundersToolStripMenuItem, "disableSoundersToolStripMenuItem");
			this.disableSoundersToolStripMenuItem.Click += new System.EventHandler(this.toolStripButtonDisableSounders_Click);
			// 
			// enableAllToolStripMenuItem
			// 
			this.enableAllToolStripMenuItem.Image = global::Lorletor.SI.Hybrid.Properties.Resources.enableall_16;
			this.enableAllToolStripMenuItem.Name = "enableAllToolStripMenuItem";
			resources.ApplyResources(this.enableAllToolStripMenuItem, "enableAllToolStripMenuItem");
			this.enableAllToolStripMenuItem.Click += new System.EventHandler(this.toolStripButtonEnableAll_Click);
			// 
			// disableAllToolStripMenuItem
			// 
			this.disableAllToolStripMenuItem.Image = global::Lorletor.SI.Hybrid.Properties.Resources.disableall_16;
			this.disableAllToolStripMenuItem.Name = "disableAllToolStripMenuItem";
			resources.ApplyResources(this.disableAllToolStripMenuItem, "disableAllToolStripMenuItem");
			this.disableAllToolStripMenuItem.Click += new System.EventHandler(this.toolStripButtonDisableAll_Click);
			// 
			// commissionToolStripMenuItem
			// 
			this.commissionToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addToHybridToolStripMenuItem,
            this.addToBoosterToolStripMenuItem,
            this.systemRescanToolStripMenuItem,
            this.toolStripSeparator9,
            this.deleteAddressToolStripMenuItem,
            this.clearAddressToolStripMenuItem,
            this.toolStripSeparator3,
            this.deleteAllToolStripMenuItem,
            this.clearAllToolStripMenuItem,
            this.toolStripSeparator10,
            this.wirelessSyncronisationToolStripMenuItem,
            this.hybridSettingsToolStripMenuItem});
			this.commissionToolStripMenuItem.ForeColor = System.Drawing.Color.White;
			this.commissionToolStripMenuItem.Name = "commissionToolStripMenuItem";
			resources.ApplyResources(this.commissionToolStripMenuItem, "commissionToolStripMenuItem");
			// 
			// addToHybridToolStripMenuItem
			// 
			this.addToHybridToolStripMenuItem.Image = global::Lorletor.SI.Hybrid.Properties.Resources.addtohybrid_16;
			this.addToHybridToolStripMenuItem.Name = "addToHybridToolStripMenuItem";
			resources.ApplyResources(this.addToHybridToolStripMenuItem, "addToHybridToolStripMenuItem");
			this.addToHybridToolStripMenuItem.Click += new System.EventHandler(this.addToHybridToolStripMenuItem_Click);
			// 
			// addToBoosterToolStripMenuItem
			// 
			this.addToBoosterToolStripMenuItem.Image = global::Lorletor.SI.Hybrid.Properties.Resources.addtobooster_16;
			this.addToBoosterToolStripMenuItem.Name = "addToBoosterToolStripMenuItem";
			resources.ApplyResources(this.addToBoosterToolStripMenuItem, "addToBoosterToolStripMenuItem");
			this.addToBoosterToolStripMenuItem.Click += new System.EventHandler(this.addToBoosterToolStripMenuItem_Click);
			// 
			// systemRescanToolStripMenuItem
			// 
			this.systemRescanToolStripMenuItem.Image = global::Lorletor.SI.Hybrid.Properties.Resources.scandevice_small;
			this.systemRescanToolStripMenuItem.Name = "systemRescanToolStripMenuItem";
			resources.ApplyResources(this.systemRescanToolStripMenuItem, "systemRescanToolStripMenuItem");
			this.systemRescanToolStripMenuItem.Click += new System.EventHandler(this.systemRescanToolStripMenuItem_Click);
			// 
			// toolStripSeparator9
			// 
			this.toolStripSeparator9.Name = "toolStripSeparator9";
			resources.ApplyResources(this.toolStripSeparator9, "toolStripSeparator9");
			// 
			// deleteAddressToolStripMenuItem
			// 
			this.deleteAddressToolStripMenuItem.Image = global::Lorletor.SI.Hybrid.Properties.Resources.deleteaddress_16;
			this.deleteAddressToolStripMenuItem.Name = "deleteAddressToolStripMenuItem";
			resources.ApplyResources(this.deleteAddressToolStripMenuItem, "deleteAddressToolStripMenuItem");
			this.deleteAddressToolStripMenuItem.Click += new System.EventHandler(this.deleteAddressToolStripMenuItem_Click);
			// 
			// clearAddressToolStripMenuItem
			// 
			this.clearAddressToolStripMenuItem.Image = global::Lorletor.SI.Hybrid.Properties.Resources.clearaddress_16;
			this.clearAddressToolStripMenuItem.Name = "clearAddressToolStripMenuItem";
			resources.ApplyResources(this.clearAddressToolStripMenuItem, "clearAddressToolStripMenuItem");
			this.clearAddressToolStripMenuItem.Click += new System.EventHandler(this.clearAddressToolStripMenuItem_Click);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
			// 
			// deleteAllToolStripMenuItem
			// 
			this.deleteAllToolStripMenuItem.Image = global::Lorletor.SI.Hybrid.Properties.Resources.deleteall_16;
			this.deleteAllToolStripMenuItem.Name = "deleteAllToolStripMenuItem";
			resources.ApplyResources(this.deleteAllToolStripMenuItem, "deleteAllToolStripMenuItem");
			this.deleteAllToolStripMenuItem.Click += new System.EventHandler(this.deleteAllToolStripMenuItem_Click);
			// 
			// clearAllToolStripMenuItem
			// 
			this.clearAllToolStripMenuItem.Image = global::Lorletor.SI.Hybrid.Properties.Resources.clearall_16;
			this.clearAllToolStripMenuItem.Name = "clearAllToolStripMenuItem";
			resources.ApplyResources(this.clearAllToolStripMenuItem, "clearAllToolStripMenuItem");
			this.clearAllToolStripMenuItem.Click += new System.EventHandler(this.clearAllToolStripMenuItem_Click);
			// 
			// toolStripSeparator10
			// 
			this.toolStripSeparator10.Name = "toolStripSeparator10";
			resources.ApplyResources(this.toolStripSeparator10, "toolStripSeparator10");
			// 
			// wirelessSyncronisationToolStripMenuItem
			// 
			this.wirelessSyncronisationToolStripMenuItem.Image = global::Lorletor.SI.Hybrid.Properties.Resources.refresh_16;
			this.wirelessSyncronisationToolStripMenuItem.Name = "wirelessSyncronisationToolStripMenuItem";
			resources.ApplyResources(this.wirelessSyncronisationToolStripMenuItem, "wirelessSyncronisationToolStripMenuItem");
			this.wirelessSyncronisationToolStripMenuItem.Click += new System.EventHandler(this.wirelessSyncronisationToolStripMenuItem_Click);
			// 
			// hybridSettingsToolStripMenuItem
			// 
			this.hybridSettingsToolStripMenuItem.Image = global::Lorletor.SI.Hybrid.Properties.Resources.settings_small;
			this.hybridSettingsToolStripMenuItem.Name = "hybridSettingsToolStripMenuItem";
			resources.ApplyResources(this.hybridSettingsToolStripMenuItem, "hybridSettingsToolStripMenuItem");
			this.hybridSettingsToolStripMenuItem.Click += new System.EventHandler(this.hybridSettingsToolStripMenuItem_Click);
			// 
			// testsToolStripMenuItem
			// 
			this.testsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lEDOnToolStripMenuItem,
            this.signalStrengthToolStripMenuItem,
            this.firmwareVersionToolStripMenuItem,
            this.packetErrorCountToolStripMenuItem,
            this.frequencyErrorToolStripMenuItem});
			this.testsToolStripMenuItem.ForeColor = System.Drawing.Color.White;
			this.testsToolStripMenuItem.Name = "testsToolStripMenuItem";
			resources.ApplyResources(this.testsToolStripMenuItem, "testsToolStripMenuItem");
			// 
			// lEDOnToolStripMenuItem
			// 
			this.lEDOnToolStripMenuItem.Image = global::Lorletor.SI.Hybrid.Properties.Resources.led_red_small;
			this.lEDOnToolStripMenuItem.Name = "lEDOnToolStripMenuItem";
			resources.ApplyResources(this.lEDOnToolStripMenuItem, "lEDOnToolStripMenuItem");
			this.lEDOnToolStripMenuItem.Click += new System.EventHandler(this.toolStripButtonLEDOn_Click);
			// 
			// signalStrengthToolStripMenuItem
			// 
			this.signalStrengthToolStripMenuItem.Image = global::Lorletor.SI.Hybrid.Properties.Resources.bargraph_16;
			this.signalStrengthToolStripMenuItem.Name = "signalStrengthToolStripMenuItem";
			resources.ApplyResources(this.signalStrengthToolStripMenuItem, "signalStrengthToolStripMenuItem");
			this.signalStrengthToolStripMenuItem.Click += new System.EventHandler(this.toolStripButtonSignalStrength_Click);
			// 
			// firmwareVersionToolStripMenuItem
			// 
			this.firmwareVersionToolStripMenuItem.Image = global::Lorletor.SI.Hybrid.Properties.Resources.chip_16;
			this.firmwareVersionToolStripMenuItem.Name = "firmwareVersionToolStripMenuItem";
			resources.ApplyResources(this.firmwareVersionToolStripMenuItem, "firmwareVersionToolStripMenuItem");
			this.firmwareVersionToolStripMenuItem.Click += new System.EventHandler(this.toolStripButtonFirmwareVersion_Click);
			// 
			// packetErrorCountToolStripMenuItem
			// 
			this.packetErrorCountToolStripMenuItem.Image = global::Lorletor.SI.Hybrid.Properties.Resources.papercross_16;
			this.packetErrorCountToolStripMenuItem.Name = "packetErrorCountToolStripMenuItem";
			resources.ApplyResources(this.packetErrorCountToolStripMenuItem, "packetErrorCountToolStripMenuItem");
			this.packetErrorCountToolStripMenuItem.Click += new System.EventHandler(this.toolStripButtonPEC_Click);
			// 
			// frequencyErrorToolStripMenuItem
			// 
			this.frequencyErrorToolStripMenuItem.Image = global::Lorletor.SI.Hybrid.Properties.Resources.arielcross_16;
			this.frequencyErrorToolStripMenuItem.Name = "frequencyErrorToolStripMenuItem";
			resources.ApplyResources(this.frequencyErrorToolStripMenuItem, "frequencyErrorToolStripMenuItem");
			this.frequencyErrorToolStripMenuItem.Click += new System.EventHandler(this.toolStripButtonFreqError_Click);
			// 
			// statusStrip1
			// 
			this.statusStrip1.BackColor = System.Drawing.Color.Cornsilk;
			resources.ApplyResources(this.statusStrip1, "statusStrip1");
			this.tlpMain.SetColumnSpan(this.statusStrip1, 2);
			this.statusStrip1.GripMargin = new System.Windows.Forms.Padding(0);
			this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblHybridMode,
            this.lblSplit1,
            this.lblHybridStatus,
            this.lblSplit2,
            this.lblStatus});
			this.statusStrip1.Name = "statusStrip1";
			this.statusStrip1.SizingGrip = false;
			// 
			// lblHybridMode
			// 
			this.lblHybridMode.BackColor = System.Drawing.Color.Transparent;
			this.lblHybridMode.ForeColor = System.Drawing.Color.White;
			this.lblHybridMode.Name = "lblHybridMode";
			resources.ApplyResources(this.lblHybridMode, "lblHybridMode");
			this.lblHybridMode.Spring = true;
			// 
			// lblSplit1
			// 
			resources.ApplyResources(this.lblSplit1, "lblSplit1");
			this.lblSplit1.BackColor = System.Drawing.Color.Transparent;
			this.lblSplit1.ForeColor = System.Drawing.Color.White;
			this.lblSplit1.Name = "lblSplit1";
			// 
			// lblHybridStatus
			// 
			resources.ApplyResources(this.lblHybridStatus, "lblHybridStatus");
			this.lblHybridStatus.BackColor = System.Drawing.Color.Transparent;
			this.lblHybridStatus.ForeColor = System.Drawing.Color.White;
			this.lblHybridStatus.Name = "lblHybridStatus";
			// 
			// lblSplit2
			// 
			resources.ApplyResources(this.lblSplit2, "lblSplit2");
			this.lblSplit2.BackColor = System.Drawing.Color.Transparent;
			this.lblSplit2.ForeColor = System.Drawing.Color.White;
			this.lblSplit2.Name = "lblSplit2";
			// 
			// lblStatus
			// 
			resources.ApplyResources(this.lblStatus, "lblStatus");
			this.lblStatus.BackColor = System.Drawing.Color.Transparent;
			this.lblStatus.ForeColor = System.Drawing.Color.White;
			this.lblStatus.Name = "lblStatus";
			// 
			// pnlMain
			// 
			this.tlpMain.SetColumnSpan(this.pnlMain, 2);
			this.pnlMain.Controls.Add(this.lblHardResetReq);
			this.pnlMain.Controls.Add(this.pnlStatus);
			this.pnlMain.Controls.Add(this.tabMain);
			resources.ApplyResources(this.pnlMain, "pnlMain");
			this.pnlMain.Name = "pnlMain";
			// 
			// lblHardResetReq
			// 
			resources.ApplyResources(this.lblHardResetReq, "lblHardResetReq");
			this.lblHardResetReq.Name = "lblHardResetReq";
			// 
			// pnlStatus
			// 
			resources.ApplyResources(this.pnlStatus, "pnlStatus");
			this.pnlStatus.Name = "pnlStatus";
			// 
			// tabMain
			// 
			resources.ApplyResources(this.tabMain, "tabMain");
			this.tabMain.Controls.Add(this.tabWelcome);
			this.tabMain.Controls.Add(this.tabHybrid);
			this.tabMain.Controls.Add(this.tabDevices);
			this.tabMain.ImageList = this.ilTabs;
			this.tabMain.Name = "tabMain";
			this.tabMain.SelectedIndex = 0;
			this.tabMain.SelectedIndexChanged += new System.EventHandler(this.tabMain_SelectedIndexChanged);
			// 
			// tabWelcome
			// 
			this.tabWelcome.Controls.Add(this.btConnect);
			this.tabWelcome.Controls.Add(this.btRetr);
			this.tabWelcome.Controls.Add(this.btImport);
			this.tabWelcome.Controls.Add(this.panel1);
			resources.ApplyResources(this.tabWelcome, "tabWelcome");
			this.tabWelcome.Name = "tabWelcome";
			this.tabWelcome.UseVisualStyleBackColor = true;
			// 
			// btConnect
			// 
			this.btConnect.Image = global::Lorletor.SI.Hybrid.Properties.Resources.serial_32;
			resources.ApplyResources(this.btConnect, "btConnect");
			this.btConnect.Name = "btConnect";
			this.btConnect.UseVisualStyleBackColor = true;
			this.btConnect.Click += new System.EventHandler(this.toolStripButtonConnect_Click);
			// 
			// btRetr
			// 
			this.btRetr.Image = global::Lorletor.SI.Hybrid.Properties.Resources.downarrow;
			resources.ApplyResources(this.btRetr, "btRetr");
			this.btRetr.Name = "btRetr";
			this.btRetr.UseVisualStyleBackColor = true;
			this.btRetr.Click += new System.EventHandler(this.toolStripButtonRetrieve_Click);
			// 
			// btImport
			// 
			this.btImport.Image = global::Lorletor.SI.Hybrid.Properties.Resources.sync;
			resources.ApplyResources(this.btImport, "btImport");
			this.btImport.Name = "btImport";
			this.btImport.UseVisualStyleBackColor = true;
			this.btImport.Click += new System.EventHandler(this.importToolStripMenuItem_Click);
			// 
			// panel1
			// 
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(78)))), ((int)(((byte)(157)))));
			this.panel1.Controls.Add(this.lblVersion);
			this.panel1.Controls.Add(this.pbWelcome);
			this.panel1.Controls.Add(this.lblTitle);
			this.panel1.Name = "panel1";
			// 
			// lblVersion
			// 
			resources.ApplyResources(this.lblVersion, "lblVersion");
			this.lblVersion.ForeColor = System.Drawing.Color.White;
			this.lblVersion.Name = "lblVersion";
			// 
			// pbWelcome
			// 
			resources.ApplyResources(this.pbWelcome, "pbWelcome");
			this.pbWelcome.Image = global::Lorletor.SI.Hybrid.Properties.Resources.ariel_160;
			this.pbWelcome.Name = "pbWelcome";
			this.pbWelcome.TabStop = false;
			// 
			// lblTitle
			// 
			resources.ApplyResources(this.lblTitle, "lblTitle");
			this.lblTitle.ForeColor = System.Drawing.Color.White;
			this.lblTitle.Name = "lblTitle";
			// 
			// tabHybrid
			// 
			this.tabHybrid.Controls.Add(this.pnlHybrid);
			resources.ApplyResources(this.tabHybrid, "tabHybrid");
			this.tabHybrid.Name = "tabHybrid";
			this.tabHybrid.UseVisualStyleBackColor = true;
			// 
			// pnlHybrid
			// 
			resources.ApplyResources(this.pnlHybrid, "pnlHybrid");
			this.pnlHybrid.Name = "pnlHybrid";
			// 
			// tabDevices
			// 
			this.tabDevices.Controls.Add(this.pnlDevices);
			resources.ApplyResources(this.tabDevices, "tabDevices");
			this.tabDevices.Name = "tabDevices";
			this.tabDevices.UseVisualStyleBackColor = true;
			// 
			// pnlDevices
			// 
			this.pnlDevices.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			resources.ApplyResources(this.pnlDevices, "pnlDevices");
			this.pnlDevices.Name = "pnlDevices";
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
			// cmsDevice
			// 
			this.cmsDevice.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.puTestLEDToolStripMenuItem,
            this.puSignalStrengthToolStripMenuItem,
            this.puFirmwareVersionToolStripMenuItem,
            this.puPacketErrorCountToolStripMenuItem,
            this.puFrequencyErrorToolStripMenuItem,
            this.tssEnableDisable2,
            this.puEnableToolStripMenuItem,
            this.puDisableToolStripMenuItem,
            this.toolStripSeparator5,
            this.puDeleteToolStripMenuItem,
            this.puClearToolStripMenuItem});
			this.cmsDevice.Name = "cmsDevice";
			resources.ApplyResources(this.cmsDevice, "cmsDevice");
			// 
			// puTestLEDToolStripMenuItem
			// 
			this.puTestLEDToolStripMenuItem.Image = global::Lorletor.SI.Hybrid.Properties.Resources.led_red_small;
			this.puTestLEDToolStripMenuItem.Name = "puTestLEDToolStripMenuItem";
			resources.ApplyResources(this.puTestLEDToolStripMenuItem, "puTestLEDToolStripMenuItem");
			this.puTestLEDToolStripMenuItem.Click += new System.EventHandler(this.toolStripButtonLEDOn_Click);
			// 
			// puSignalStrengthToolStripMenuItem
			// 
			this.puSignalStrengthToolStripMenuItem.Image = global::Lorletor.SI.Hybrid.Properties.Resources.bargraph_16;
			this.puSignalStrengthToolStripMenuItem.Name = "puSignalStrengthToolStripMenuItem";
			resources.ApplyResources(this.puSignalStrengthToolStripMenuItem, "puSignalStrengthToolStripMenuItem");
			this.puSignalStrengthToolStripMenuItem.Click += new System.EventHandler(this.toolStripButtonSignalStrength_Click);
			// 
			// puFirmwareVersionToolStripMenuItem
			// 
			this.puFirmwareVersionToolStripMenuItem.Image = global::Lorletor.SI.Hybrid.Properties.Resources.chip_16;
			this.puFirmwareVersionToolStripMenuItem.Name = "puFirmwareVersionToolStripMenuItem";
			resources.ApplyResources(this.puFirmwareVersionToolStripMenuItem, "puFirmwareVersionToolStripMenuItem");
			this.puFirmwareVersionToolStripMenuItem.Click += new System.EventHandler(this.toolStripButtonFirmwareVersion_Click);
			// 
			// puPacketErrorCountToolStripMenuItem
			// 
			this.puPacketErrorCountToolStripMenuItem.Image = global::Lorletor.SI.Hybrid.Properties.Resources.papercross_16;
			this.puPacketErrorCountToolStripMenuItem.Name = "puPacketErrorCountToolStripMenuItem";
			resources.ApplyResources(this.puPacketErrorCountToolStripMenuItem, "puPacketErrorCountToolStripMenuItem");
			this.puPacketErrorCountToolStripMenuItem.Click += new System.EventHandler(this.toolStripButtonPEC_Click);
			// 
			// puFrequencyErrorToolStripMenuItem
			// 
			this.puFrequencyErrorToolStripMenuItem.Image = global::Lorletor.SI.Hybrid.Properties.Resources.arielcross_16;
			this.puFrequencyErrorToolStripMenuItem.Name = "puFrequencyErrorToolStripMenuItem";
			resources.ApplyResources(this.puFrequencyErrorToolStripMenuItem, "puFrequencyErrorToolStripMenuItem");
			this.puFrequencyErrorToolStripMenuItem.Click += new System.EventHandler(this.toolStripButtonFreqError_Click);
			// 
			// tssEnableDisable2
			// 
			this.tssEnableDisable2.Name = "tssEnableDisable2";
			resources.ApplyResources(this.tssEnableDisable2, "tssEnableDisable2");
			// 
			// puEnableToolStripMenuItem
			// 
			this.puEnableToolStripMenuItem.Image = global::Lorletor.SI.Hybrid.Properties.Resources.enableaddress_small;
			this.puEnableToolStripMenuItem.Name = "puEnableToolStripMenuItem";
			resources.ApplyResources(this.puEnableToolStripMenuItem, "puEnableToolStripMenuItem");
			this.puEnableToolStripMenuItem.Click += new System.EventHandler(this.toolStripButtonEnableAddress_Click);
			// 
			// puDisableToolStripMenuItem
			// 
			this.puDisableToolStripMenuItem.Image = global::Lorletor.SI.Hybrid.Properties.Resources.disableaddress_small;
			this.puDisableToolStripMenuItem.Name = "puDisableToolStripMenuItem";
			resources.ApplyResources(this.puDisableToolStripMenuItem, "puDisableToolStripMenuItem");
			this.puDisableToolStripMenuItem.Click += new System.EventHandler(this.toolStripButtonDisableAddress_Click);
			// 
			// toolStripSeparator5
			// 
			this.toolStripSeparator5.Name = "toolStripSeparator5";
			resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
			// 
			// puDeleteToolStripMenuItem
			// 
			this.puDeleteToolStripMenuItem.Image = global::Lorletor.SI.Hybrid.Properties.Resources.deleteaddress_16;
			this.puDeleteToolStripMenuItem.Name = "puDeleteToolStripMenuItem";
			resources.ApplyResources(this.puDeleteToolStripMenuItem, "puDeleteToolStripMenuItem");
			this.puDeleteToolStripMenuItem.Click += new System.EventHandler(this.deleteAddressToolStripMenuItem_Click);
			// 
			// puClearToolStripMenuItem
			// 
			this.puClearToolStripMenuItem.Image = global::Lorletor.SI.Hybrid.Properties.Resources.clearaddress_16;
			this.puClearToolStripMenuItem.Name = "puClearToolStripMenuItem";
			resources.ApplyResources(this.puClearToolStripMenuItem, "puClearToolStripMenuItem");
			this.puClearToolStripMenuItem.Click += new System.EventHandler(this.clearAddressToolStripMenuItem_Click);
			// 
			// DlgMain
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tlpMain);
			this.MinimizeBox = false;
			this.Name = "DlgMain";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.DlgMain_FormClosed);
			this.Load += new System.EventHandler(this.DlgMain_Load);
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
			this.pnlMain.ResumeLayout(false);
			this.tabMain.ResumeLayout(false);
			this.tabWelcome.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pbWelcome)).EndInit();
			this.tabHybrid.ResumeLayout(false);
			this.tabDevices.ResumeLayout(false);
			this.cmsDevice.ResumeLayout(false);
			this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tlpMain;
		private System.Windows.Forms.TableLayoutPanel tlpTop;
		private System.Windows.Forms.ToolStrip tsMain;
		private System.Windows.Forms.ToolStripButton toolStripButtonReset;
		private System.Windows.Forms.ToolStripButton toolStripButtonEnableAddress;
		private System.Windows.Forms.PictureBox pbTopRightLogo;
		private System.Windows.Forms.MenuStrip mnuMain;
		private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem importToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem exportToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem commandToolStripMenuItem;
		private System.Windows.Forms.StatusStrip statusStrip1;
		private System.Windows.Forms.ToolStripStatusLabel lblStatus;
		private System.Windows.Forms.Panel pnlMain;
		private System.Windows.Forms.TabControl tabMain;
		private System.Windows.Forms.TabPage tabWelcome;
		private System.Windows.Forms.TabPage tabDevices;
		private System.Windows.Forms.ImageList ilTabs;
        private System.Windows.Forms.Timer tmrPulse;
        private System.Windows.Forms.ToolStripButton toolStripButtonSilence;
        private System.Windows.Forms.ToolStripButton toolStripButtonEvac;
        private System.Windows.Forms.ToolStripMenuItem sendToHybridToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem retrieveFromHybridToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem resetToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem evacuateToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem silenceToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem hardResetToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton toolStripButtonSend;
        private System.Windows.Forms.ToolStripButton toolStripButtonRetrieve;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripButton toolStripButtonDisableAddress;
        private System.Windows.Forms.ToolStripMenuItem commissionToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator tssEnableDisable3;
        private System.Windows.Forms.ToolStripMenuItem enableAddressToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem disableAddressToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem enableSoundersToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem disableSoundersToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem enableAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem disableAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addToHybridToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addToBoosterToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem testsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
        private System.Windows.Forms.ToolStripMenuItem systemRescanToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem wirelessSyncronisationToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator tssEnableDisable;
        private System.Windows.Forms.ToolStripButton toolStripButtonFreqError;
        private System.Windows.Forms.ToolStripButton toolStripButtonPEC;
        private System.Windows.Forms.ToolStripButton toolStripButtonFirmwareVersion;
        private System.Windows.Forms.ToolStripButton toolStripButtonSignalStrength;
        private System.Windows.Forms.ToolStripButton toolStripButtonLEDOn;
        private System.Windows.Forms.ToolStripMenuItem lEDOnToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem signalStrengthToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem firmwareVersionToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem packetErrorCountToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem frequencyErrorToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteAddressToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem clearAddressToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator10;
        private System.Windows.Forms.ToolStripButton toolStripButtonConnect;
        private System.Windows.Forms.TabPage tabHybrid;
        private PanelDevices pnlDevices;
        private System.Windows.Forms.ToolStripStatusLabel lblHybridMode;
        private PanelHybrid pnlHybrid;
        private PanelState pnlStatus;
        private System.Windows.Forms.ToolStripMenuItem settingsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator12;
        private System.Windows.Forms.ToolStripMenuItem hybridSettingsToolStripMenuItem;
        private System.Windows.Forms.Label lblHardResetReq;
        private System.Windows.Forms.ToolStripButton toolStripButtonDisableAll;
        private System.Windows.Forms.ToolStripButton toolStripButtonEnableAll;
        private System.Windows.Forms.ToolStripButton toolStripButtonDisableSounders;
        private System.Windows.Forms.ToolStripButton toolStripButtonEnableSounders;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem deleteAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem clearAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton toolStripButtonHardReset;
        private System.Windows.Forms.ContextMenuStrip cmsDevice;
        private System.Windows.Forms.ToolStripMenuItem puDeleteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem puClearToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator tssEnableDisable2;
        private System.Windows.Forms.ToolStripMenuItem puEnableToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem puDisableToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem puTestLEDToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem puSignalStrengthToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem puFirmwareVersionToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem puPacketErrorCountToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem puFrequencyErrorToolStripMenuItem;
        private System.Windows.Forms.Button btConnect;
        private System.Windows.Forms.Button btRetr;
        private System.Windows.Forms.Button btImport;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lblVersion;
        private System.Windows.Forms.PictureBox pbWelcome;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.ToolStripStatusLabel lblHybridStatus;
        private System.Windows.Forms.ToolStripStatusLabel lblSplit1;
        private System.Windows.Forms.ToolStripStatusLabel lblSplit2;
        private System.Windows.Forms.ToolStripButton toolStripButtonRefresh;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator13;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripMenuItem refreshToolStripMenuItem;
    }
}
