namespace Lorletor.SI.Fire
{
  partial class UCZoneGroups
  {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose( bool disposing )
    {
      if ( disposing && ( components != null ) )
      {
        components.Dispose();
      }
      base.Dispose( disposing );
    }

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( UCZoneGroups ) );
      this.grpZoneGroup = new System.Windows.Forms.GroupBox();
      this.label2 = new System.Windows.Forms.Label();
      this.txtComment = new System.Windows.Forms.TextBox();
      this.label1 = new System.Windows.Forms.Label();
      this.cboZoneGroup = new System.Windows.Forms.ComboBox();
      this.grpAllocated = new System.Windows.Forms.GroupBox();
      this.btResetAll = new System.Windows.Forms.Button();
      this.btReset = new System.Windows.Forms.Button();
      this.tlpMains = new System.Windows.Forms.TableLayoutPanel();
      this.lvSource = new System.Windows.Forms.ListView();
      this.colSource = new System.Windows.Forms.ColumnHeader();
      this.lvAllocated = new System.Windows.Forms.ListView();
      this.colAllocated = new System.Windows.Forms.ColumnHeader();
      this.btAdd = new System.Windows.Forms.Button();
      this.btAddAll = new System.Windows.Forms.Button();
      this.btRemove = new System.Windows.Forms.Button();
      this.btRemoveAll = new System.Windows.Forms.Button();
      this.lblErrorMsg = new System.Windows.Forms.Label();
      this.grpZoneGroup.SuspendLayout();
      this.grpAllocated.SuspendLayout();
      this.tlpMains.SuspendLayout();
      this.SuspendLayout();
      // 
      // grpZoneGroup
      // 
      resources.ApplyResources( this.grpZoneGroup, "grpZoneGroup" );
      this.grpZoneGroup.Controls.Add( this.label2 );
      this.grpZoneGroup.Controls.Add( this.txtComment );
      this.grpZoneGroup.Controls.Add( this.label1 );
      this.grpZoneGroup.Controls.Add( this.cboZoneGroup );
      this.grpZoneGroup.Name = "grpZoneGroup";
      this.grpZoneGroup.TabStop = false;
      // 
      // label2
      // 
      resources.ApplyResources( this.label2, "label2" );
      this.label2.Name = "label2";
      // 
      // txtComment
      // 
      resources.ApplyResources( this.txtComment, "txtComment" );
      this.txtComment.Name = "txtComment";
      this.txtComment.TextChanged += new System.EventHandler( this.setting_Changed );
      // 
      // label1
      // 
      resources.ApplyResources( this.label1, "label1" );
      this.label1.Name = "label1";
      // 
      // cboZoneGroup
      // 
      resources.ApplyResources( this.cboZoneGroup, "cboZoneGroup" );
      this.cboZoneGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cboZoneGroup.FormattingEnabled = true;
      this.cboZoneGroup.Name = "cboZoneGroup";
      this.cboZoneGroup.SelectedIndexChanged += new System.EventHandler( this.cboZoneGroup_SelectedIndexChanged );
      // 
      // grpAllocated
      // 
      resources.ApplyResources( this.grpAllocated, "grpAllocated" );
      this.grpAllocated.Controls.Add( this.lblErrorMsg );
      this.grpAllocated.Controls.Add( this.btResetAll );
      this.grpAllocated.Controls.Add( this.btReset );
      this.grpAllocated.Controls.Add( this.tlpMains );
      this.grpAllocated.Name = "grpAllocated";
      this.grpAllocated.TabStop = false;
      // 
      // btResetAll
      // 
      resources.ApplyResources( this.btResetAll, "btResetAll" );
      this.btResetAll.Name = "btResetAll";
      this.btResetAll.UseVisualStyleBackColor = true;
      this.btResetAll.Click += new System.EventHandler( this.btResetAll_Click );
      // 
      // btReset
      // 
      resources.ApplyResources( this.btReset, "btReset" );
      this.btReset.Name = "btReset";
      this.btReset.UseVisualStyleBackColor = true;
      this.btReset.Click += new System.EventHandler( this.btReset_Click );
      // 
      // tlpMains
      // 
      resources.ApplyResources( this.tlpMains, "tlpMains" );
      this.tlpMains.Controls.Add( this.lvSource, 0, 0 );
      this.tlpMains.Controls.Add( this.lvAllocated, 2, 0 );
      this.tlpMains.Controls.Add( this.btAdd, 1, 0 );
      this.tlpMains.Controls.Add( this.btAddAll, 1, 1 );
      this.tlpMains.Controls.Add( this.btRemove, 1, 3 );
      this.tlpMains.Controls.Add( this.btRemoveAll, 1, 4 );
      this.tlpMains.Name = "tlpMains";
      // 
      // lvSource
      // 
      this.lvSource.Columns.AddRange( new System.Windows.Forms.ColumnHeader[] { this.colSource } );
      resources.ApplyResources( this.lvSource, "lvSource" );
      this.lvSource.FullRowSelect = true;
      this.lvSource.HideSelection = false;
      this.lvSource.Name = "lvSource";
      this.tlpMains.SetRowSpan( this.lvSource, 5 );
      this.lvSource.UseCompatibleStateImageBehavior = false;
      this.lvSource.View = System.Windows.Forms.View.Details;
      this.lvSource.ClientSizeChanged += new System.EventHandler( this.UCZoneGroups_Resize );
      // 
      // colSource
      // 
      resources.ApplyResources( this.colSource, "colSource" );
      // 
      // lvAllocated
      // 
      this.lvAllocated.Columns.AddRange( new System.Windows.Forms.ColumnHeader[] { this.colAllocated } );
      resources.ApplyResources( this.lvAllocated, "lvAllocated" );
      this.lvAllocated.FullRowSelect = true;
      this.lvAllocated.HideSelection = false;
      this.lvAllocated.Name = "lvAllocated";
      this.tlpMains.SetRowSpan( this.lvAllocated, 5 );
      this.lvAllocated.UseCompatibleStateImageBehavior = false;
      this.lvAllocated.View = System.Windows.Forms.View.Details;
      this.lvAllocated.ClientSizeChanged += new System.EventHandler( this.UCZoneGroups_Resize );
      // 
      // colAllocated
      // 
      resources.ApplyResources( this.colAllocated, "colAllocated" );
      // 
      // btAdd
      // 
      resources.ApplyResources( this.btAdd, "btAdd" );
      this.btAdd.FlatAppearance.BorderSize = 0;
      this.btAdd.Image = global::Lorletor.SI.Fire.Properties.Resources.arrowsingleright32;
      this.btAdd.Name = "btAdd";
      this.btAdd.UseVisualStyleBackColor = true;
      this.btAdd.Click += new System.EventHandler( this.btAdd_Click );
      // 
      // btAddAll
      // 
      resources.ApplyResources( this.btAddAll, "btAddAll" );
      this.btAddAll.FlatAppearance.BorderSize = 0;
      this.btAddAll.Image = global::Lorletor.SI.Fire.Properties.Resources.arrowdoubleright32;
      this.btAddAll.Name = "btAddAll";
      this.btAddAll.UseVisualStyleBackColor = true;
      this.btAddAll.Click += new System.EventHandler( this.btAddAll_Click );
      // 
      // btRemove
      // 
      resources.ApplyResources( this.btRemove, "btRemove" );
      this.btRemove.FlatAppearance.BorderSize = 0;
      this.btRemove.Image = global::Lorletor.SI.Fire.Properties.Resources.arrowsingleleft32;
      this.btRemove.Name = "btRemove";
      this.btRemove.UseVisualStyleBackColor = true;
      this.btRemove.Click += new System.EventHandler( this.btRemove_Click );
      // 
      // btRemoveAll
      // 
      resources.ApplyResources( this.btRemoveAll, "btRemoveAll" );
      this.btRemoveAll.FlatAppearance.BorderSize = 0;
      this.btRemoveAll.Image = global::Lorletor.SI.Fire.Properties.Resources.arrowdoubleleft32;
      this.btRemoveAll.Name = "btRemoveAll";
      this.btRemoveAll.UseVisualStyleBackColor = true;
      this.btRemoveAll.Click += new System.EventHandler( this.btRemoveAll_Click );
      // 
      // lblErrorMsg
      // 
      resources.ApplyResources( this.lblErrorMsg, "lblErrorMsg" );
      this.lblErrorMsg.ForeColor = System.Drawing.SystemColors.ControlText;
      this.lblErrorMsg.Name = "lblErrorMsg";
      // 
      // UCZoneGroups
      // 
      resources.ApplyResources( this, "$this" );
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add( this.grpAllocated );
      this.Controls.Add( this.grpZoneGroup );
      this.Name = "UCZoneGroups";
      this.Resize += new System.EventHandler( this.UCZoneGroups_Resize );
      this.grpZoneGroup.ResumeLayout( false );
      this.grpZoneGroup.PerformLayout();
      this.grpAllocated.ResumeLayout( false );
      this.tlpMains.ResumeLayout( false );
      this.ResumeLayout( false );
    }

    private System.Windows.Forms.GroupBox grpZoneGroup;
    private System.Windows.Forms.ComboBox cboZoneGroup;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.TextBox txtComment;
    private System.Windows.Forms.GroupBox grpAllocated;
    private System.Windows.Forms.TableLayoutPanel tlpMains;
    private System.Windows.Forms.ListView lvSource;
    private System.Windows.Forms.ColumnHeader colSource;
    private System.Windows.Forms.ListView lvAllocated;
    private System.Windows.Forms.ColumnHeader colAllocated;
    private System.Windows.Forms.Button btAdd;
    private System.Windows.Forms.Button btAddAll;
    private System.Windows.Forms.Button btRemove;
    private System.Windows.Forms.Button btRemoveAll;
    private System.Windows.Forms.Button btResetAll;
    private System.Windows.Forms.Button btReset;
    private System.Windows.Forms.Label lblErrorMsg;
  }
}
