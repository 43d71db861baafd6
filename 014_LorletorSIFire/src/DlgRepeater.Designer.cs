namespace Lorletor.SI.Fire
{
    partial class DlgRepeater
    {
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgRepeater));
            this.tvMain = new System.Windows.Forms.TreeView();
            this.grpDetail = new System.Windows.Forms.GroupBox();
            this.btAddAll = new System.Windows.Forms.Button();
            this.cmdClearAll = new System.Windows.Forms.Button();
            this.pnlLogic = new System.Windows.Forms.Panel();
            this.radAND = new System.Windows.Forms.RadioButton();
            this.radOR = new System.Windows.Forms.RadioButton();
            this.lblLogic = new System.Windows.Forms.Label();
            this.lstRules = new System.Windows.Forms.ListView();
            this.chSource = new System.Windows.Forms.ColumnHeader();
            this.chInputType = new System.Windows.Forms.ColumnHeader();
            this.chLogic = new System.Windows.Forms.ColumnHeader();
            this.cmdDelete = new System.Windows.Forms.Button();
            this.cmdAllZones = new System.Windows.Forms.Button();
            this.cmdClear = new System.Windows.Forms.Button();
            this.cmdAdd = new System.Windows.Forms.Button();
            this.cmdEdit = new System.Windows.Forms.Button();
            this.lblRepeaterType = new System.Windows.Forms.Label();
            this.cboType = new System.Windows.Forms.ComboBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lblDescription = new System.Windows.Forms.Label();
            this.lblText = new System.Windows.Forms.Label();
            this.pbDevice = new System.Windows.Forms.PictureBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.ilTree = new System.Windows.Forms.ImageList(this.components);
            this.grpDetail.SuspendLayout();
            this.pnlLogic.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbDevice)).BeginInit();
            this.SuspendLayout();
            // 
            // tvMain
            // 
            resources.ApplyResources(this.tvMain, "tvMain");
            this.tvMain.HideSelection = false;
            this.tvMain.Name = "tvMain";
            this.tvMain.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvMain_AfterSelect);
            // 
            // grpDetail
            // 
            resources.ApplyResources(this.grpDetail, "grpDetail");
            this.grpDetail.Controls.Add(this.btAddAll);
            this.grpDetail.Controls.Add(this.cmdClearAll);
            this.grpDetail.Controls.Add(this.pnlLogic);
            this.grpDetail.Controls.Add(this.lblLogic);
            this.grpDetail.Controls.Add(this.lstRules);
            this.grpDetail.Controls.Add(this.cmdDelete);
            this.grpDetail.Controls.Add(this.cmdAllZones);
            this.grpDetail.Controls.Add(this.cmdClear);
            this.grpDetail.Controls.Add(this.cmdAdd);
            this.grpDetail.Controls.Add(this.cmdEdit);
            this.grpDetail.Name = "grpDetail";
            this.grpDetail.TabStop = false;
            // 
            // btAddAll
            // 
            resources.ApplyResources(this.btAddAll, "btAddAll");
            this.btAddAll.Name = "btAddAll";
            this.btAddAll.UseVisualStyleBackColor = true;
            this.btAddAll.Click += new System.EventHandler(this.btAddAll_Click);
            // 
            // cmdClearAll
            // 
            resources.ApplyResources(this.cmdClearAll, "cmdClearAll");
            this.cmdClearAll.Name = "cmdClearAll";
            this.cmdClearAll.UseVisualStyleBackColor = true;
            this.cmdClearAll.Click += new System.EventHandler(this.cmdClearAll_Click);
            // 
            // pnlLogic
            // 
            resources.ApplyResources(this.pnlLogic, "pnlLogic");
            this.pnlLogic.Controls.Add(this.radAND);
            this.pnlLogic.Controls.Add(this.radOR);
            this.pnlLogic.Name = "pnlLogic";
            // 
            // radAND
            // 
            resources.ApplyResources(this.radAND, "radAND");
            this.radAND.Name = "radAND";
            this.radAND.TabStop = true;
            this.radAND.UseVisualStyleBackColor = true;
            this.radAND.CheckedChanged += new System.EventHandler(this.radLogic_Changed);
            // 
            // radOR
            // 
            resources.ApplyResources(this.radOR, "radOR");
            this.radOR.Name = "radOR";
            this.radOR.TabStop = true;
            this.radOR.UseVisualStyleBackColor = true;
            // 
            // lblLogic
            // 
            resources.ApplyResources(this.lblLogic, "lblLogic");
            this.lblLogic.Name = "lblLogic";
            // 
            // lstRules
            // 
            resources.ApplyResources(this.lstRules, "lstRules");
            this.lstRules.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chSource,
            this.chInputType,
            this.chLogic});
            this.lstRules.FullRowSelect = true;
            this.lstRules.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lstRules.HideSelection = false;
            this.lstRules.Name = "lstRules";
            this.lstRules.UseCompatibleStateImageBehavior = false;
            this.lstRules.View = System.Windows.Forms.View.Details;
            this.lstRules.SelectedIndexChanged += new System.EventHandler(this.lstRules_SelectedIndexChanged);
            this.lstRules.DoubleClick += new System.EventHandler(this.lstRules_DoubleClick);
            this.lstRules.KeyUp += new System.Windows.Forms.KeyEventHandler(this.lstRules_KeyUp);
            // 
            // chSource
            // 
            resources.ApplyResources(this.chSource, "chSource");
            // 
            // chInputType
            // 
            resources.ApplyResources(this.chInputType, "chInputType");
            // 
            // chLogic
            // 
            resources.ApplyResources(this.chLogic, "chLogic");
            // 
            // cmdDelete
            // 
            resources.ApplyResources(this.cmdDelete, "cmdDelete");
            this.cmdDelete.Name = "cmdDelete";
            this.cmdDelete.UseVisualStyleBackColor = true;
            this.cmdDelete.Click += new System.EventHandler(this.cmdDelete_Click);
            // 
            // cmdAllZones
            // 
            resources.ApplyResources(this.cmdAllZones, "cmdAllZones");
            this.cmdAllZones.Name = "cmdAllZones";
            this.cmdAllZones.UseVisualStyleBackColor = true;
            this.cmdAllZones.Click += new System.EventHandler(this.cmdAllZones_Click);
            // 
            // cmdClear
            // 
            resources.ApplyResources(this.cmdClear, "cmdClear");
            this.cmdClear.Name = "cmdClear";
            this.cmdClear.UseVisualStyleBackColor = true;
            this.cmdClear.Click += new System.EventHandler(this.cmdClear_Click);
            // 
            // cmdAdd
            // 
            resources.ApplyResources(this.cmdAdd, "cmdAdd");
            this.cmdAdd.Name = "cmdAdd";
            this.cmdAdd.UseVisualStyleBackColor = true;
            this.cmdAdd.Click += new System.EventHandler(this.cmdAdd_Click);
            // 
            // cmdEdit
            // 
            resources.ApplyResources(this.cmdEdit, "cmdEdit");
            this.cmdEdit.Name = "cmdEdit";
            this.cmdEdit.UseVisualStyleBackColor = true;
            this.cmdEdit.Click += new System.EventHandler(this.cmdEdit_Click);
            // 
            // lblRepeaterType
            // 
            resources.ApplyResources(this.lblRepeaterType, "lblRepeaterType");
            this.lblRepeaterType.Name = "lblRepeaterType";
            // 
            // cboType
            // 
            resources.ApplyResources(this.cboType, "cboType");
            this.cboType.DisplayMember = "Value";
            this.cboType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboType.FormattingEnabled = true;
            this.cboType.Name = "cboType";
            this.cboType.ValueMember = "Key";
            this.cboType.SelectedIndexChanged += new System.EventHandler(this.cboType_SelectedIndexChanged);
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Image = global::Lorletor.SI.Fire.Properties.Resources.repeateredit64;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // lblDescription
            // 
            resources.ApplyResources(this.lblDescription, "lblDescription");
            this.lblDescription.Name = "lblDescription";
            // 
            // lblText
            // 
            resources.ApplyResources(this.lblText, "lblText");
            this.lblText.Name = "lblText";
            // 
            // pbDevice
            // 
            resources.ApplyResources(this.pbDevice, "pbDevice");
            this.pbDevice.Name = "pbDevice";
            this.pbDevice.TabStop = false;
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Image = global::Lorletor.SI.Fire.Properties.Resources.yes;
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Image = global::Lorletor.SI.Fire.Properties.Resources.no;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // ilTree
            // 
            this.ilTree.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.ilTree, "ilTree");
            this.ilTree.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // DlgRepeater
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.lblText);
            this.Controls.Add(this.pbDevice);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.grpDetail);
            this.Controls.Add(this.lblRepeaterType);
            this.Controls.Add(this.cboType);
            this.Controls.Add(this.tvMain);
            this.Name = "DlgRepeater";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.grpDetail.ResumeLayout(false);
            this.grpDetail.PerformLayout();
            this.pnlLogic.ResumeLayout(false);
            this.pnlLogic.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbDevice)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.TreeView tvMain;
        private System.Windows.Forms.GroupBox grpDetail;
        private System.Windows.Forms.Button btAddAll;
        private System.Windows.Forms.Button cmdClearAll;
        private System.Windows.Forms.Panel pnlLogic;
        private System.Windows.Forms.RadioButton radAND;
        private System.Windows.Forms.RadioButton radOR;
        private System.Windows.Forms.Label lblLogic;
        private System.Windows.Forms.ListView lstRules;
        private System.Windows.Forms.ColumnHeader chSource;
        private System.Windows.Forms.ColumnHeader chInputType;
        private System.Windows.Forms.ColumnHeader chLogic;
        private System.Windows.Forms.Button cmdAllZones;
        private System.Windows.Forms.Button cmdAdd;
        private System.Windows.Forms.Button cmdClear;
        private System.Windows.Forms.Button cmdDelete;
        private System.Windows.Forms.Button cmdEdit;
        private System.Windows.Forms.Label lblRepeaterType;
        private System.Windows.Forms.ComboBox cboType;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label lblDescription;
        private System.Windows.Forms.Label lblText;
        private System.Windows.Forms.PictureBox pbDevice;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.ImageList ilTree;
    }
}
