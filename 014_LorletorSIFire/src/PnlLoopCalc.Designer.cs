namespace Lorletor.SI.Fire
{
    partial class PnlLoopCalc
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PnlLoopCalc));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.pnlLoopConfig = new System.Windows.Forms.Panel();
            this.tabMain = new System.Windows.Forms.TabControl();
            this.tabGeneral = new System.Windows.Forms.TabPage();
            this.grpCalcMode = new System.Windows.Forms.GroupBox();
            this.lblMode = new System.Windows.Forms.Label();
            this.radNormalMode = new System.Windows.Forms.RadioButton();
            this.radEstMode = new System.Windows.Forms.RadioButton();
            this.grpPanelConfig = new System.Windows.Forms.GroupBox();
            this.btAuxBoards = new System.Windows.Forms.Button();
            this.btConventionalSounders = new System.Windows.Forms.Button();
            this.cboPanelProd = new System.Windows.Forms.ComboBox();
            this.cboAlarmTime = new System.Windows.Forms.ComboBox();
            this.cboStandByTime = new System.Windows.Forms.ComboBox();
            this.cboBatteryCap = new System.Windows.Forms.ComboBox();
            this.lblPanelProd = new System.Windows.Forms.Label();
            this.lblAlarmTime = new System.Windows.Forms.Label();
            this.lblStandByTime = new System.Windows.Forms.Label();
            this.lblAdditionalConfigs = new System.Windows.Forms.Label();
            this.lblBatteryCap4Years = new System.Windows.Forms.Label();
            this.tabLoops = new System.Windows.Forms.TabPage();
            this.groupLoopConfig = new System.Windows.Forms.GroupBox();
            this.btSpread = new System.Windows.Forms.Button();
            this.cboLEDsIlluminated = new System.Windows.Forms.ComboBox();
            this.btAddEstDevice = new System.Windows.Forms.Button();
            this.btDeleteEstDevice = new System.Windows.Forms.Button();
            this.dgvEstDevices = new System.Windows.Forms.DataGridView();
            this.colEstImage = new System.Windows.Forms.DataGridViewImageColumn();
            this.colEstType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colEstProd = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.colEstConfig = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.colEstEdit = new Lorletor.Utils.DataGridViewDisableButtonColumn();
            this.colEstCount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgvDevices = new System.Windows.Forms.DataGridView();
            this.colTypeID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSensitivity = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colImage = new System.Windows.Forms.DataGridViewImageColumn();
            this.colType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colAddress = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colText = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colStatusIdle = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colStatusAlarm = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colProduct = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.colOptions = new Lorletor.Utils.DataGridViewDisableButtonColumn();
            this.colLengthToNext = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cboLoop = new System.Windows.Forms.ComboBox();
            this.grpCableNBat = new System.Windows.Forms.GroupBox();
            this.btUpdateAndyMethod = new System.Windows.Forms.Button();
            this.numImpedance = new System.Windows.Forms.NumericUpDown();
            this.numLenLast = new System.Windows.Forms.NumericUpDown();
            this.cboCableType = new System.Windows.Forms.ComboBox();
            this.numLenFirst = new System.Windows.Forms.NumericUpDown();
            this.numLenTotal = new System.Windows.Forms.NumericUpDown();
            this.lblImpedance = new System.Windows.Forms.Label();
            this.lblEnd = new System.Windows.Forms.Label();
            this.lblStart = new System.Windows.Forms.Label();
            this.lblCableType = new System.Windows.Forms.Label();
            this.lblLenTotal = new System.Windows.Forms.Label();
            this.lblBS5839 = new System.Windows.Forms.Label();
            this.lblLEDsIlluminated = new System.Windows.Forms.Label();
            this.lblSelectLoop = new System.Windows.Forms.Label();
            this.pnlLoopResults = new System.Windows.Forms.Panel();
            this.lblStatus = new System.Windows.Forms.Label();
            this.lblNoWiredLoops = new System.Windows.Forms.Label();
            this.dataGridViewDisableButtonColumn1 = new Lorletor.Utils.DataGridViewDisableButtonColumn();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.pnlLoopConfig.SuspendLayout();
            this.tabMain.SuspendLayout();
            this.tabGeneral.SuspendLayout();
            this.grpCalcMode.SuspendLayout();
            this.grpPanelConfig.SuspendLayout();
            this.tabLoops.SuspendLayout();
            this.groupLoopConfig.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvEstDevices)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvDevices)).BeginInit();
            this.grpCableNBat.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numImpedance)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLenLast)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLenFirst)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLenTotal)).BeginInit();
            this.pnlLoopResults.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.pnlLoopConfig);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.pnlLoopResults);
            // 
            // pnlLoopConfig
            // 
            this.pnlLoopConfig.Controls.Add(this.tabMain);
            resources.ApplyResources(this.pnlLoopConfig, "pnlLoopConfig");
            this.pnlLoopConfig.Name = "pnlLoopConfig";
            // 
            // tabMain
            // 
            resources.ApplyResources(this.tabMain, "tabMain");
            this.tabMain.Controls.Add(this.tabGeneral);
            this.tabMain.Controls.Add(this.tabLoops);
            this.tabMain.Name = "tabMain";
            this.tabMain.SelectedIndex = 0;
            // 
            // tabGeneral
            // 
            this.tabGeneral.Controls.Add(this.grpCalcMode);
            this.tabGeneral.Controls.Add(this.grpPanelConfig);
            resources.ApplyResources(this.tabGeneral, "tabGeneral");
            this.tabGeneral.Name = "tabGeneral";
            // 
            // grpCalcMode
            // 
            resources.ApplyResources(this.grpCalcMode, "grpCalcMode");
            this.grpCalcMode.Controls.Add(this.lblMode);
            this.grpCalcMode.Controls.Add(this.radNormalMode);
            this.grpCalcMode.Controls.Add(this.radEstMode);
            this.grpCalcMode.Name = "grpCalcMode";
            this.grpCalcMode.TabStop = false;
            // 
            // lblMode
            // 
            resources.ApplyResources(this.lblMode, "lblMode");
            this.lblMode.Name = "lblMode";
            // 
            // radNormalMode
            // 
            resources.ApplyResources(this.radNormalMode, "radNormalMode");
            this.radNormalMode.Name = "radNormalMode";
            this.radNormalMode.TabStop = true;
            this.radNormalMode.UseVisualStyleBackColor = true;
            this.radNormalMode.CheckedChanged += new System.EventHandler(this.radNormalMode_CheckedChanged);
            // 
            // radEstMode
            // 
            resources.ApplyResources(this.radEstMode, "radEstMode");
            this.radEstMode.Name = "radEstMode";
            this.radEstMode.TabStop = true;
            this.radEstMode.UseVisualStyleBackColor = true;
            this.radEstMode.CheckedChanged += new System.EventHandler(this.radEstMode_CheckedChanged);
            // 
            // grpPanelConfig
            // 
            resources.ApplyResources(this.grpPanelConfig, "grpPanelConfig");
            this.grpPanelConfig.Controls.Add(this.btAuxBoards);
            this.grpPanelConfig.Controls.Add(this.btConventionalSounders);
            this.grpPanelConfig.Controls.Add(this.cboPanelProd);
            this.grpPanelConfig.Controls.Add(this.cboAlarmTime);
            this.grpPanelConfig.Controls.Add(this.cboStandByTime);
            this.grpPanelConfig.Controls.Add(this.cboBatteryCap);
            this.grpPanelConfig.Controls.Add(this.lblPanelProd);
            this.grpPanelConfig.Controls.Add(this.lblAlarmTime);
            this.grpPanelConfig.Controls.Add(this.lblStandByTime);
            this.grpPanelConfig.Controls.Add(this.lblAdditionalConfigs);
            this.grpPanelConfig.Controls.Add(this.lblBatteryCap4Years);
            this.grpPanelConfig.Name = "grpPanelConfig";
            this.grpPanelConfig.TabStop = false;
            // 
            // btAuxBoards
            // 
            resources.ApplyResources(this.btAuxBoards, "btAuxBoards");
            this.btAuxBoards.Name = "btAuxBoards";
            this.btAuxBoards.UseVisualStyleBackColor = true;
            this.btAuxBoards.Click += new System.EventHandler(this.btAuxBoards_Click);
            // 
            // btConventionalSounders
            // 
            resources.ApplyResources(this.btConventionalSounders, "btConventionalSounders");
            this.btConventionalSounders.Name = "btConventionalSounders";
            this.btConventionalSounders.UseVisualStyleBackColor = true;
            this.btConventionalSounders.Click += new System.EventHandler(this.btConvSounders_Click);
            // 
            // cboPanelProd
            // 
            resources.ApplyResources(this.cboPanelProd, "cboPanelProd");
            this.cboPanelProd.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboPanelProd.FormattingEnabled = true;
            this.cboPanelProd.Name = "cboPanelProd";
            this.cboPanelProd.SelectedIndexChanged += new System.EventHandler(this.cboPanelProd_SelectedIndexChanged);
            // 
            // cboAlarmTime
            // 
            resources.ApplyResources(this.cboAlarmTime, "cboAlarmTime");
            this.cboAlarmTime.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboAlarmTime.FormattingEnabled = true;
            this.cboAlarmTime.Name = "cboAlarmTime";
            this.cboAlarmTime.SelectedIndexChanged += new System.EventHandler(this.cboAlarmTime_SelectedIndexChanged);
            // 
            // cboStandByTime
            // 
            resources.ApplyResources(this.cboStandByTime, "cboStandByTime");
            this.cboStandByTime.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboStandByTime.FormattingEnabled = true;
            this.cboStandByTime.Name = "cboStandByTime";
            this.cboStandByTime.SelectedIndexChanged += new System.EventHandler(this.cboStandByTime_SelectedIndexChanged);
            // 
            // cboBatteryCap
            // 
            resources.ApplyResources(this.cboBatteryCap, "cboBatteryCap");
            this.cboBatteryCap.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboBatteryCap.FormattingEnabled = true;
            this.cboBatteryCap.Name = "cboBatteryCap";
            this.cboBatteryCap.SelectedIndexChanged += new System.EventHandler(this.cboBatteryCap_SelectedIndexChanged);
            // 
            // lblPanelProd
            // 
            resources.ApplyResources(this.lblPanelProd, "lblPanelProd");
            this.lblPanelProd.Name = "lblPanelProd";
            // 
            // lblAlarmTime
            // 
            resources.ApplyResources(this.lblAlarmTime, "lblAlarmTime");
            this.lblAlarmTime.Name = "lblAlarmTime";
            // 
            // lblStandByTime
            // 
            resources.ApplyResources(this.lblStandByTime, "lblStandByTime");
            this.lblStandByTime.Name = "lblStandByTime";
            // 
            // lblAdditionalConfigs
            // 
            resources.ApplyResources(this.lblAdditionalConfigs, "lblAdditionalConfigs");
            this.lblAdditionalConfigs.Name = "lblAdditionalConfigs";
            // 
            // lblBatteryCap4Years
            // 
            resources.ApplyResources(this.lblBatteryCap4Years, "lblBatteryCap4Years");
            this.lblBatteryCap4Years.Name = "lblBatteryCap4Years";
            // 
            // tabLoops
            // 
            this.tabLoops.Controls.Add(this.groupLoopConfig);
            resources.ApplyResources(this.tabLoops, "tabLoops");
            this.tabLoops.Name = "tabLoops";
            // 
            // groupLoopConfig
            // 
            this.groupLoopConfig.Controls.Add(this.btSpread);
            this.groupLoopConfig.Controls.Add(this.cboLEDsIlluminated);
            this.groupLoopConfig.Controls.Add(this.btAddEstDevice);
            this.groupLoopConfig.Controls.Add(this.btDeleteEstDevice);
            this.groupLoopConfig.Controls.Add(this.dgvEstDevices);
            this.groupLoopConfig.Controls.Add(this.dgvDevices);
            this.groupLoopConfig.Controls.Add(this.cboLoop);
            this.groupLoopConfig.Controls.Add(this.grpCableNBat);
            this.groupLoopConfig.Controls.Add(this.lblBS5839);
            this.groupLoopConfig.Controls.Add(this.lblLEDsIlluminated);
            this.groupLoopConfig.Controls.Add(this.lblSelectLoop);
            resources.ApplyResources(this.groupLoopConfig, "groupLoopConfig");
            this.groupLoopConfig.Name = "groupLoopConfig";
            this.groupLoopConfig.TabStop = false;
            // 
            // btSpread
            // 
            resources.ApplyResources(this.btSpread, "btSpread");
            this.btSpread.Name = "btSpread";
            this.btSpread.UseVisualStyleBackColor = true;
            this.btSpread.Click += new System.EventHandler(this.btSpread_Click);
            // 
            // cboLEDsIlluminated
            // 
            resources.ApplyResources(this.cboLEDsIlluminated, "cboLEDsIlluminated");
            this.cboLEDsIlluminated.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboLEDsIlluminated.FormattingEnabled = true;
            this.cboLEDsIlluminated.Name = "cboLEDsIlluminated";
            this.cboLEDsIlluminated.SelectedIndexChanged += new System.EventHandler(this.cboLEDsIlluminated_SelectedIndexChanged);
            // 
            // btAddEstDevice
            // 
            resources.ApplyResources(this.btAddEstDevice, "btAddEstDevice");
            this.btAddEstDevice.Name = "btAddEstDevice";
            this.btAddEstDevice.UseVisualStyleBackColor = true;
            this.btAddEstDevice.Click += new System.EventHandler(this.btAddEstDevice_Click);
            // 
            // btDeleteEstDevice
            // 
            resources.ApplyResources(this.btDeleteEstDevice, "btDeleteEstDevice");
            this.btDeleteEstDevice.Name = "btDeleteEstDevice";
            this.btDeleteEstDevice.UseVisualStyleBackColor = true;
            this.btDeleteEstDevice.Click += new System.EventHandler(this.btDeleteEstDevice_Click);
            // 
            // dgvEstDevices
            // 
            this.dgvEstDevices.AllowUserToAddRows = false;
            this.dgvEstDevices.AllowUserToDeleteRows = false;
            resources.ApplyResources(this.dgvEstDevices, "dgvEstDevices");
            this.dgvEstDevices.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgvEstDevices.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dgvEstDevices.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvEstDevices.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colEstImage,
            this.colEstType,
            this.colEstProd,
            this.colEstConfig,
            this.colEstEdit,
            this.colEstCount});
            this.dgvEstDevices.MultiSelect = false;
            this.dgvEstDevices.Name = "dgvEstDevices";
            this.dgvEstDevices.RowHeadersVisible = false;
            this.dgvEstDevices.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            this.dgvEstDevices.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvEstDevices_CellClick);
            this.dgvEstDevices.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvEstDevices_CellEndEdit);
            // 
            // colEstImage
            // 
            this.colEstImage.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colEstImage.FillWeight = 1F;
            resources.ApplyResources(this.colEstImage, "colEstImage");
            this.colEstImage.Name = "colEstImage";
            this.colEstImage.ReadOnly = true;
            this.colEstImage.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.colEstImage.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // colEstType
            // 
            this.colEstType.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colEstType.FillWeight = 80F;
            resources.ApplyResources(this.colEstType, "colEstType");
            this.colEstType.Name = "colEstType";
            this.colEstType.ReadOnly = true;
            // 
            // colEstProd
            // 
            this.colEstProd.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colEstProd.DropDownWidth = 360;
            this.colEstProd.FillWeight = 200F;
            resources.ApplyResources(this.colEstProd, "colEstProd");
            this.colEstProd.Name = "colEstProd";
            // 
            // colEstConfig
            // 
            this.colEstConfig.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.colEstConfig, "colEstConfig");
            this.colEstConfig.Name = "colEstConfig";
            // 
            // colEstEdit
            // 
            this.colEstEdit.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colEstEdit.FillWeight = 1F;
            resources.ApplyResources(this.colEstEdit, "colEstEdit");
            this.colEstEdit.Name = "colEstEdit";
            this.colEstEdit.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.colEstEdit.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // colEstCount
            // 
            this.colEstCount.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colEstCount.FillWeight = 80F;
            resources.ApplyResources(this.colEstCount, "colEstCount");
            this.colEstCount.Name = "colEstCount";
            // 
            // dgvDevices
            // 
            this.dgvDevices.AllowUserToAddRows = false;
            this.dgvDevices.AllowUserToDeleteRows = false;
            resources.ApplyResources(this.dgvDevices, "dgvDevices");
            this.dgvDevices.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgvDevices.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dgvDevices.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvDevices.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colTypeID,
            this.colSensitivity,
            this.colImage,
            this.colType,
            this.colAddress,
            this.colText,
            this.colStatusIdle,
            this.colStatusAlarm,
            this.colProduct,
            this.colOptions,
            this.colLengthToNext});
            this.dgvDevices.MultiSelect = false;
            this.dgvDevices.Name = "dgvDevices";
            this.dgvDevices.RowHeadersVisible = false;
            this.dgvDevices.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            this.dgvDevices.RowTemplate.Height = 54;
            this.dgvDevices.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvDevices_CellClick);
            this.dgvDevices.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvDevices_CellEndEdit);
            // 
            // colTypeID
            // 
            this.colTypeID.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.colTypeID, "colTypeID");
            this.colTypeID.Name = "colTypeID";
            this.colTypeID.ReadOnly = true;
            this.colTypeID.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colSensitivity
            // 
            this.colSensitivity.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.colSensitivity, "colSensitivity");
            this.colSensitivity.Name = "colSensitivity";
            this.colSensitivity.ReadOnly = true;
            this.colSensitivity.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colImage
            // 
            this.colImage.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colImage.FillWeight = 1F;
            resources.ApplyResources(this.colImage, "colImage");
            this.colImage.Name = "colImage";
            this.colImage.ReadOnly = true;
            // 
            // colType
            // 
            this.colType.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colType.FillWeight = 80F;
            resources.ApplyResources(this.colType, "colType");
            this.colType.Name = "colType";
            this.colType.ReadOnly = true;
            this.colType.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colAddress
            // 
            this.colAddress.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colAddress.FillWeight = 1F;
            resources.ApplyResources(this.colAddress, "colAddress");
            this.colAddress.Name = "colAddress";
            this.colAddress.ReadOnly = true;
            this.colAddress.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colText
            // 
            this.colText.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colText.FillWeight = 40F;
            resources.ApplyResources(this.colText, "colText");
            this.colText.Name = "colText";
            this.colText.ReadOnly = true;
            this.colText.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colStatusIdle
            // 
            this.colStatusIdle.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colStatusIdle.FillWeight = 1F;
            resources.ApplyResources(this.colStatusIdle, "colStatusIdle");
            this.colStatusIdle.Name = "colStatusIdle";
            this.colStatusIdle.ReadOnly = true;
            this.colStatusIdle.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colStatusAlarm
            // 
            this.colStatusAlarm.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colStatusAlarm.FillWeight = 1F;
            resources.ApplyResources(this.colStatusAlarm, "colStatusAlarm");
            this.colStatusAlarm.Name = "colStatusAlarm";
            this.colStatusAlarm.ReadOnly = true;
            this.colStatusAlarm.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colProduct
            // 
            this.colProduct.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colProduct.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.ComboBox;
            this.colProduct.DropDownWidth = 360;
            this.colProduct.FillWeight = 300F;
            resources.ApplyResources(this.colProduct, "colProduct");
            this.colProduct.Name = "colProduct";
            // 
            // colOptions
            // 
            this.colOptions.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colOptions.FillWeight = 1F;
            resources.ApplyResources(this.colOptions, "colOptions");
            this.colOptions.Name = "colOptions";
            // 
            // colLengthToNext
            // 
            this.colLengthToNext.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colLengthToNext.FillWeight = 1F;
            resources.ApplyResources(this.colLengthToNext, "colLengthToNext");
            this.colLengthToNext.Name = "colLengthToNext";
            this.colLengthToNext.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // cboLoop
            // 
            resources.ApplyResources(this.cboLoop, "cboLoop");
            this.cboLoop.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboLoop.FormattingEnabled = true;
            this.cboLoop.Name = "cboLoop";
            this.cboLoop.SelectedIndexChanged += new System.EventHandler(this.cboLoop_SelectedIndexChanged);
            // 
            // grpCableNBat
            // 
            resources.ApplyResources(this.grpCableNBat, "grpCableNBat");
            this.grpCableNBat.Controls.Add(this.btUpdateAndyMethod);
            this.grpCableNBat.Controls.Add(this.numImpedance);
            this.grpCableNBat.Controls.Add(this.numLenLast);
            this.grpCableNBat.Controls.Add(this.cboCableType);
            this.grpCableNBat.Controls.Add(this.numLenFirst);
            this.grpCableNBat.Controls.Add(this.numLenTotal);
            this.grpCableNBat.Controls.Add(this.lblImpedance);
            this.grpCableNBat.Controls.Add(this.lblEnd);
            this.grpCableNBat.Controls.Add(this.lblStart);
            this.grpCableNBat.Controls.Add(this.lblCableType);
            this.grpCableNBat.Controls.Add(this.lblLenTotal);
            this.grpCableNBat.Name = "grpCableNBat";
            this.grpCableNBat.TabStop = false;
            // 
            // btUpdateAndyMethod
            // 
            resources.ApplyResources(this.btUpdateAndyMethod, "btUpdateAndyMethod");
            this.btUpdateAndyMethod.Name = "btUpdateAndyMethod";
            this.btUpdateAndyMethod.UseVisualStyleBackColor = true;
            this.btUpdateAndyMethod.Click += new System.EventHandler(this.btUpdateAndyMethod_Click);
            // 
            // numImpedance
            // 
            resources.ApplyResources(this.numImpedance, "numImpedance");
            this.numImpedance.DecimalPlaces = 3;
            this.numImpedance.Increment = new decimal(new int[] {
            25,
            0,
            0,
            131072});
            this.numImpedance.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numImpedance.Name = "numImpedance";
            this.numImpedance.ValueChanged += new System.EventHandler(this.numImpedance_ValueChanged);
            // 
            // numLenLast
            // 
            resources.ApplyResources(this.numLenLast, "numLenLast");
            this.numLenLast.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numLenLast.Name = "numLenLast";
            this.numLenLast.ValueChanged += new System.EventHandler(this.numLen_ValueChanged);
            // 
            // cboCableType
            // 
            resources.ApplyResources(this.cboCableType, "cboCableType");
            this.cboCableType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboCableType.FormattingEnabled = true;
            this.cboCableType.Name = "cboCableType";
            this.cboCableType.SelectedIndexChanged += new System.EventHandler(this.cboCableType_SelectedIndexChanged);
            // 
            // numLenFirst
            // 
            resources.ApplyResources(this.numLenFirst, "numLenFirst");
            this.numLenFirst.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numLenFirst.Name = "numLenFirst";
            this.numLenFirst.ValueChanged += new System.EventHandler(this.numLen_ValueChanged);
            // 
            // numLenTotal
            // 
            resources.ApplyResources(this.numLenTotal, "numLenTotal");
            this.numLenTotal.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numLenTotal.Name = "numLenTotal";
            this.numLenTotal.ValueChanged += new System.EventHandler(this.numLen_ValueChanged);
            // 
            // lblImpedance
            // 
            resources.ApplyResources(this.lblImpedance, "lblImpedance");
            this.lblImpedance.Name = "lblImpedance";
            // 
            // lblEnd
            // 
            resources.ApplyResources(this.lblEnd, "lblEnd");
            this.lblEnd.Name = "lblEnd";
            // 
            // lblStart
            // 
            resources.ApplyResources(this.lblStart, "lblStart");
            this.lblStart.Name = "lblStart";
            // 
            // lblCableType
            // 
            resources.ApplyResources(this.lblCableType, "lblCableType");
            this.lblCableType.Name = "lblCableType";
            // 
            // lblLenTotal
            // 
            resources.ApplyResources(this.lblLenTotal, "lblLenTotal");
            this.lblLenTotal.Name = "lblLenTotal";
            // 
            // lblBS5839
            // 
            resources.ApplyResources(this.lblBS5839, "lblBS5839");
            this.lblBS5839.Name = "lblBS5839";
            // 
            // lblLEDsIlluminated
            // 
            resources.ApplyResources(this.lblLEDsIlluminated, "lblLEDsIlluminated");
            this.lblLEDsIlluminated.Name = "lblLEDsIlluminated";
            // 
            // lblSelectLoop
            // 
            resources.ApplyResources(this.lblSelectLoop, "lblSelectLoop");
            this.lblSelectLoop.Name = "lblSelectLoop";
            // 
            // pnlLoopResults
            // 
            resources.ApplyResources(this.pnlLoopResults, "pnlLoopResults");
            this.pnlLoopResults.BackColor = System.Drawing.Color.WhiteSmoke;
            this.pnlLoopResults.Controls.Add(this.lblStatus);
            this.pnlLoopResults.Name = "pnlLoopResults";
            // 
            // lblStatus
            // 
            resources.ApplyResources(this.lblStatus, "lblStatus");
            this.lblStatus.Name = "lblStatus";
            // 
            // lblNoWiredLoops
            // 
            resources.ApplyResources(this.lblNoWiredLoops, "lblNoWiredLoops");
            this.lblNoWiredLoops.Name = "lblNoWiredLoops";
            // 
            // dataGridViewDisableButtonColumn1
            // 
            this.dataGridViewDisableButtonColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewDisableButtonColumn1.FillWeight = 1F;
            resources.ApplyResources(this.dataGridViewDisableButtonColumn1, "dataGridViewDisableButtonColumn1");
            this.dataGridViewDisableButtonColumn1.Name = "dataGridViewDisableButtonColumn1";
            // 
            // PnlLoopCalc
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.lblNoWiredLoops);
            this.MinimumSize = new System.Drawing.Size(400, 0);
            this.Name = "PnlLoopCalc";
            this.Resize += new System.EventHandler(this.PnlLoopCalc_Resize);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.pnlLoopConfig.ResumeLayout(false);
            this.tabMain.ResumeLayout(false);
            this.tabGeneral.ResumeLayout(false);
            this.grpCalcMode.ResumeLayout(false);
            this.grpCalcMode.PerformLayout();
            this.grpPanelConfig.ResumeLayout(false);
            this.grpPanelConfig.PerformLayout();
            this.tabLoops.ResumeLayout(false);
            this.groupLoopConfig.ResumeLayout(false);
            this.groupLoopConfig.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvEstDevices)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvDevices)).EndInit();
            this.grpCableNBat.ResumeLayout(false);
            this.grpCableNBat.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numImpedance)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLenLast)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLenFirst)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLenTotal)).EndInit();
            this.pnlLoopResults.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel pnlLoopResults;
        private System.Windows.Forms.Panel pnlLoopConfig;
        private System.Windows.Forms.ComboBox cboLoop;
        private System.Windows.Forms.GroupBox grpCableNBat;
        private System.Windows.Forms.NumericUpDown numImpedance;
        private System.Windows.Forms.ComboBox cboCableType;
        private System.Windows.Forms.Label lblCableType;
        private System.Windows.Forms.Label lblImpedance;
        private System.Windows.Forms.DataGridView dgvDevices;
        private System.Windows.Forms.GroupBox groupLoopConfig;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.Label lblNoWiredLoops;
        private System.Windows.Forms.Button btUpdateAndyMethod;
        private System.Windows.Forms.Label lblEnd;
        private System.Windows.Forms.NumericUpDown numLenLast;
        private System.Windows.Forms.Label lblStart;
        private System.Windows.Forms.NumericUpDown numLenFirst;
        private System.Windows.Forms.Label lblLenTotal;
        private System.Windows.Forms.NumericUpDown numLenTotal;
        private Lorletor.Utils.DataGridViewDisableButtonColumn dataGridViewDisableButtonColumn1;
        private System.Windows.Forms.ComboBox cboBatteryCap;
        private System.Windows.Forms.Label lblBatteryCap4Years;
        private System.Windows.Forms.GroupBox grpPanelConfig;
        private System.Windows.Forms.Label lblAdditionalConfigs;
        private System.Windows.Forms.Button btConventionalSounders;
        private System.Windows.Forms.Label lblSelectLoop;
        private System.Windows.Forms.ComboBox cboAlarmTime;
        private System.Windows.Forms.Label lblAlarmTime;
        private System.Windows.Forms.ComboBox cboStandByTime;
        private System.Windows.Forms.Label lblStandByTime;
        private System.Windows.Forms.ComboBox cboPanelProd;
        private System.Windows.Forms.Label lblPanelProd;
        private System.Windows.Forms.RadioButton radEstMode;
        private System.Windows.Forms.RadioButton radNormalMode;
        private System.Windows.Forms.DataGridView dgvEstDevices;
        private System.Windows.Forms.Label lblMode;
        private System.Windows.Forms.Button btAddEstDevice;
        private System.Windows.Forms.Button btDeleteEstDevice;
        private System.Windows.Forms.Label lblBS5839;
        private System.Windows.Forms.ComboBox cboLEDsIlluminated;
        private System.Windows.Forms.Label lblLEDsIlluminated;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Button btAuxBoards;
        private System.Windows.Forms.Button btSpread;
        private System.Windows.Forms.TabControl tabMain;
        private System.Windows.Forms.TabPage tabGeneral;
        private System.Windows.Forms.TabPage tabLoops;
        private System.Windows.Forms.GroupBox grpCalcMode;
        private System.Windows.Forms.DataGridViewImageColumn colEstImage;
        private System.Windows.Forms.DataGridViewTextBoxColumn colEstType;
        private System.Windows.Forms.DataGridViewComboBoxColumn colEstProd;
        private System.Windows.Forms.DataGridViewComboBoxColumn colEstConfig;
        private Lorletor.Utils.DataGridViewDisableButtonColumn colEstEdit;
        private System.Windows.Forms.DataGridViewTextBoxColumn colEstCount;
        private System.Windows.Forms.DataGridViewTextBoxColumn colTypeID;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSensitivity;
        private System.Windows.Forms.DataGridViewImageColumn colImage;
        private System.Windows.Forms.DataGridViewTextBoxColumn colType;
        private System.Windows.Forms.DataGridViewTextBoxColumn colAddress;
        private System.Windows.Forms.DataGridViewTextBoxColumn colText;
        private System.Windows.Forms.DataGridViewTextBoxColumn colStatusIdle;
        private System.Windows.Forms.DataGridViewTextBoxColumn colStatusAlarm;
        private System.Windows.Forms.DataGridViewComboBoxColumn colProduct;
        private Lorletor.Utils.DataGridViewDisableButtonColumn colOptions;
        private System.Windows.Forms.DataGridViewTextBoxColumn colLengthToNext;
    }
}
