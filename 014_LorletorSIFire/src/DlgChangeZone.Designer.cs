namespace Lorletor.SI.Fire
{
    partial class DlgChangeZone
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgChangeZone));
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tlpSelect = new System.Windows.Forms.TableLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.cboSourceZone = new System.Windows.Forms.ComboBox();
            this.cboDestZone = new System.Windows.Forms.ComboBox();
            this.ucAllocationList = new Lorletor.SI.Common.UCAllocationList();
            this.lblErrorMsg = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.tlpSelect.SuspendLayout();
            this.SuspendLayout();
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
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.tlpSelect);
            this.groupBox1.Controls.Add(this.ucAllocationList);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // tlpSelect
            // 
            resources.ApplyResources(this.tlpSelect, "tlpSelect");
            this.tlpSelect.Controls.Add(this.label1, 0, 0);
            this.tlpSelect.Controls.Add(this.label2, 2, 0);
            this.tlpSelect.Controls.Add(this.cboSourceZone, 0, 1);
            this.tlpSelect.Controls.Add(this.cboDestZone, 2, 1);
            this.tlpSelect.Name = "tlpSelect";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // cboSourceZone
            // 
            resources.ApplyResources(this.cboSourceZone, "cboSourceZone");
            this.cboSourceZone.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSourceZone.FormattingEnabled = true;
            this.cboSourceZone.Name = "cboSourceZone";
            this.cboSourceZone.SelectedIndexChanged += new System.EventHandler(this.cboSourceZone_SelectedIndexChanged);
            // 
            // cboDestZone
            // 
            resources.ApplyResources(this.cboDestZone, "cboDestZone");
            this.cboDestZone.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboDestZone.FormattingEnabled = true;
            this.cboDestZone.Name = "cboDestZone";
            this.cboDestZone.SelectedIndexChanged += new System.EventHandler(this.cboDestZone_SelectedIndexChanged);
            // 
            // ucAllocationList
            // 
            resources.ApplyResources(this.ucAllocationList, "ucAllocationList");
            this.ucAllocationList.EnableButtons = true;
            this.ucAllocationList.Name = "ucAllocationList";
            this.ucAllocationList.OnRellocation += new System.EventHandler(this.ucAllocationList_OnRellocation);
            // 
            // lblErrorMsg
            // 
            resources.ApplyResources(this.lblErrorMsg, "lblErrorMsg");
            this.lblErrorMsg.ForeColor = System.Drawing.Color.Red;
            this.lblErrorMsg.Name = "lblErrorMsg";
            // 
            // DlgChangeZone
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblErrorMsg);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Name = "DlgChangeZone";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.groupBox1.ResumeLayout(false);
            this.tlpSelect.ResumeLayout(false);
            this.tlpSelect.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private Lorletor.SI.Common.UCAllocationList ucAllocationList;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TableLayoutPanel tlpSelect;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cboSourceZone;
        private System.Windows.Forms.ComboBox cboDestZone;
        private System.Windows.Forms.Label lblErrorMsg;
    }
}
