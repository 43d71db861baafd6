namespace Lorletor.SI.Common
{
	partial class UCLoop
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.TableLayoutPanel tlpMain;
		private System.Windows.Forms.Panel pnlTop;
		private System.Windows.Forms.Panel pnlBottom;
		private System.Windows.Forms.Panel pnlMain;
		private System.Windows.Forms.PictureBox pictureBox3;
		private System.Windows.Forms.PictureBox pictureBox2;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Panel pnlAdd;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.ComboBox cboDevice;
		private System.Windows.Forms.Label lblDevice;
		private System.Windows.Forms.Button btClear;
		private System.Windows.Forms.PictureBox pictureBox4;
		private System.Windows.Forms.PictureBox pictureBox5;
		private System.Windows.Forms.PictureBox pbPropsBar;
		private System.Windows.Forms.Panel pnlAddButton;
		private Lorletor.Utils.UCOnlineAni ucOnlineAni;
		private System.Windows.Forms.Button btAdd;
		private System.Windows.Forms.Panel pnlShadowAdd;
		private System.Windows.Forms.PictureBox pbSelectedDevice;
		private System.Windows.Forms.Label lblAddHint;
		private System.Windows.Forms.Panel pnlProperties;
		private System.Windows.Forms.Panel pnlPropertiesEdit;
		private System.Windows.Forms.Button btInsert;
		private System.Windows.Forms.Button btRemove;
		private Lorletor.Utils.UCImageGrid ucImageGrid;
		private System.Windows.Forms.Timer tmrHover;
		private System.Windows.Forms.Button btSwitchView;
		private System.Windows.Forms.Button btJump;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose( bool disposing )
		{
			if( disposing && ( components != null ) )
			{
				components.Dispose();
			}

			mDisposer.Dispose();
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UCLoop));
			this.tlpMain = new System.Windows.Forms.TableLayoutPanel();
			this.pnlTop = new System.Windows.Forms.Panel();
			this.btSwitchView = new System.Windows.Forms.Button();
			this.pnlAddButton = new System.Windows.Forms.Panel();
			this.btAdd = new System.Windows.Forms.Button();
			this.ucOnlineAni = new Lorletor.Utils.UCOnlineAni();
			this.pnlAdd = new System.Windows.Forms.Panel();
			this.lblAddHint = new System.Windows.Forms.Label();
			this.pbSelectedDevice = new System.Windows.Forms.PictureBox();
			this.cboDevice = new System.Windows.Forms.ComboBox();
			this.lblDevice = new System.Windows.Forms.Label();
			this.pnlShadowAdd = new System.Windows.Forms.Panel();
			this.lblTitle = new System.Windows.Forms.Label();
			this.pictureBox3 = new System.Windows.Forms.PictureBox();
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.pnlBottom = new System.Windows.Forms.Panel();
			this.pnlProperties = new System.Windows.Forms.Panel();
			this.pnlPropertiesEdit = new System.Windows.Forms.Panel();
			this.btJump = new System.Windows.Forms.Button();
			this.btRemove = new System.Windows.Forms.Button();
			this.btInsert = new System.Windows.Forms.Button();
			this.btClear = new System.Windows.Forms.Button();
			this.pictureBox4 = new System.Windows.Forms.PictureBox();
			this.pictureBox5 = new System.Windows.Forms.PictureBox();
			this.pbPropsBar = new System.Windows.Forms.PictureBox();
			this.pnlMain = new System.Windows.Forms.Panel();
			this.ucImageGrid = new Lorletor.Utils.UCImageGrid();
			this.tmrHover = new System.Windows.Forms.Timer(this.components);
			this.tlpMain.SuspendLayout();
			this.pnlTop.SuspendLayout();
			this.pnlAddButton.SuspendLayout();
			this.pnlAdd.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbSelectedDevice)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.pnlBottom.SuspendLayout();
			this.pnlPropertiesEdit.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pbPropsBar)).BeginInit();
			this.pnlMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// tlpMain
			// 
			resources.ApplyResources(this.tlpMain, "tlpMain");
			this.tlpMain.Controls.Add(this.pnlTop, 0, 0);
			this.tlpMain.Controls.Add(this.pnlBottom, 0, 2);
			this.tlpMain.Controls.Add(this.pnlMain, 0, 1);
			this.tlpMain.Name = "tlpMain";
			// 
			// pnlTop
			// 
			this.pnlTop.Controls.Add(this.btSwitchView);
			this.pnlTop.Controls.Add(this.pnlAddButton);
			this.pnlTop.Controls.Add(this.pnlAdd);
			this.pnlTop.Controls.Add(this.pnlShadowAdd);
			this.pnlTop.Controls.Add(this.lblTitle);
			this.pnlTop.Controls.Add(this.pictureBox3);
			this.pnlTop.Controls.Add(this.pictureBox2);
			this.pnlTop.Controls.Add(this.pictureBox1);
			resources.ApplyResources(this.pnlTop, "pnlTop");
			this.pnlTop.Name = "pnlTop";
			// 
			// btSwitchView
			// 
			resources.ApplyResources(this.btSwitchView, "btSwitchView");
			this.btSwitchView.BackColor = System.Drawing.Color.AliceBlue;
			this.btSwitchView.Name = "btSwitchView";
			this.btSwitchView.UseVisualStyleBackColor = false;
			this.btSwitchView.Click += new System.EventHandler(this.btSwitchView_Click);
			// 
			// pnlAddButton
			// 
			resources.ApplyResources(this.pnlAddButton, "pnlAddButton");
			this.pnlAddButton.BackColor = System.Drawing.Color.LightBlue;
			this.pnlAddButton.Controls.Add(this.btAdd);
			this.pnlAddButton.Controls.Add(this.ucOnlineAni);
			this.pnlAddButton.Name = "pnlAddButton";
			// 
			// btAdd
			// 
			resources.ApplyResources(this.btAdd, "btAdd");
			this.btAdd.FlatAppearance.BorderSize = 0;
			this.btAdd.FlatAppearance.MouseDownBackColor = System.Drawing.Color.CornflowerBlue;
			this.btAdd.FlatAppearance.MouseOverBackColor = System.Drawing.Color.LightCyan;
			this.btAdd.Image = global::Lorletor.SI.Common.Properties.Resources.add16;
			this.btAdd.Name = "btAdd";
			this.btAdd.UseVisualStyleBackColor = true;
			this.btAdd.Click += new System.EventHandler(this.btAdd_Click);
			// 
			// ucOnlineAni
			// 
			resources.ApplyResources(this.ucOnlineAni, "ucOnlineAni");
			this.ucOnlineAni.Name = "ucOnlineAni";
			this.ucOnlineAni.Online = false;
			// 
			// pnlAdd
			// 
			resources.ApplyResources(this.pnlAdd, "pnlAdd");
			this.pnlAdd.BackColor = System.Drawing.Color.LightBlue;
			this.pnlAdd.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlAdd.Controls.Add(this.lblAddHint);
			this.pnlAdd.Controls.Add(this.pbSelectedDevice);
			this.pnlAdd.Controls.Add(this.cboDevice);
			this.pnlAdd.Controls.Add(this.lblDevice);
			this.pnlAdd.Name = "pnlAdd";
			// 
			// lblAddHint
			// 
			resources.ApplyResources(this.lblAddHint, "lblAddHint");
			this.lblAddHint.Name = "lblAddHint";
			// 
			// pbSelectedDevice
			// 
			resources.ApplyResources(this.pbSelectedDevice, "pbSelectedDevice");
			this.pbSelectedDevice.Name = "pbSelectedDevice";
			this.pbSelectedDevice.TabStop = false;
			// 
			// cboDevice
			// 
			resources.ApplyResources(this.cboDevice, "cboDevice");
			this.cboDevice.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.cboDevice.DropDownHeight = 400;
			this.cboDevice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboDevice.DropDownWidth = 284;
			this.cboDevice.FormattingEnabled = true;
			this.cboDevice.Name = "cboDevice";
			this.cboDevice.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cboDevice_DrawItem);
			this.cboDevice.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.cboDevice_MeasureItem);
			this.cboDevice.SelectedIndexChanged += new System.EventHandler(this.cboDevice_SelectedIndexChanged);
			// 
			// lblDevice
			// 
			resources.ApplyResources(this.lblDevice, "lblDevice");
			this.lblDevice.Name = "lblDevice";
			// 
			// pnlShadowAdd
			// 
			resources.ApplyResources(this.pnlShadowAdd, "pnlShadowAdd");
			this.pnlShadowAdd.BackColor = System.Drawing.Color.Black;
			this.pnlShadowAdd.Name = "pnlShadowAdd";
			// 
			// lblTitle
			// 
			resources.ApplyResources(this.lblTitle, "lblTitle");
			this.lblTitle.Name = "lblTitle";
			// 
			// pictureBox3
			// 
			resources.ApplyResources(this.pictureBox3, "pictureBox3");
			this.pictureBox3.BackgroundImage = global::Lorletor.SI.Common.Properties.Resources.loopbordertop_right;
			this.pictureBox3.Name = "pictureBox3";
			this.pictureBox3.TabStop = false;
			// 
			// pictureBox2
			// 
			resources.ApplyResources(this.pictureBox2, "pictureBox2");
			this.pictureBox2.BackgroundImage = global::Lorletor.SI.Common.Properties.Resources.loopbordertop_left;
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.TabStop = false;
			// 
			// pictureBox1
			// 
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.BackgroundImage = global::Lorletor.SI.Common.Properties.Resources.loopbordertop_mid;
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			// 
			// pnlBottom
			// 
			this.pnlBottom.Controls.Add(this.pnlProperties);
			this.pnlBottom.Controls.Add(this.pnlPropertiesEdit);
			this.pnlBottom.Controls.Add(this.pictureBox4);
			this.pnlBottom.Controls.Add(this.pictureBox5);
			this.pnlBottom.Controls.Add(this.pbPropsBar);
			resources.ApplyResources(this.pnlBottom, "pnlBottom");
			this.pnlBottom.Name = "pnlBottom";
			// 
			// pnlProperties
			// 
			resources.ApplyResources(this.pnlProperties, "pnlProperties");
			this.pnlProperties.Name = "pnlProperties";
			// 
			// pnlPropertiesEdit
			// 
			resources.ApplyResources(this.pnlPropertiesEdit, "pnlPropertiesEdit");
			this.pnlPropertiesEdit.Controls.Add(this.btJump);
			this.pnlPropertiesEdit.Controls.Add(this.btRemove);
			this.pnlPropertiesEdit.Controls.Add(this.btInsert);
			this.pnlPropertiesEdit.Controls.Add(this.btClear);
			this.pnlPropertiesEdit.Name = "pnlPropertiesEdit";
			// 
			// btJump
			// 
			resources.ApplyResources(this.btJump, "btJump");
			this.btJump.Name = "btJump";
			this.btJump.UseVisualStyleBackColor = true;
			this.btJump.Click += new System.EventHandler(this.btJump_Click);
			// 
			// btRemove
			// 
			resources.ApplyResources(this.btRemove, "btRemove");
			this.btRemove.Image = global::Lorletor.SI.Common.Properties.Resources.trash16;
			this.btRemove.Name = "btRemove";
			this.btRemove.UseVisualStyleBackColor = true;
			this.btRemove.Click += new System.EventHandler(this.btRemove_Click);
			// 
			// btInsert
			// 
			resources.ApplyResources(this.btInsert, "btInsert");
			this.btInsert.Image = global::Lorletor.SI.Common.Properties.Resources.insertobject16;
			this.btInsert.Name = "btInsert";
			this.btInsert.UseVisualStyleBackColor = true;
			this.btInsert.Click += new System.EventHandler(this.btInsert_Click);
			// 
			// btClear
			// 
			resources.ApplyResources(this.btClear, "btClear");
			this.btClear.Image = global::Lorletor.SI.Common.Properties.Resources.box16;
			this.btClear.Name = "btClear";
			this.btClear.UseVisualStyleBackColor = true;
			this.btClear.Click += new System.EventHandler(this.btClear_Click);
			// 
			// pictureBox4
			// 
			resources.ApplyResources(this.pictureBox4, "pictureBox4");
			this.pictureBox4.BackgroundImage = global::Lorletor.SI.Common.Properties.Resources.loopborderbottom_right;
			this.pictureBox4.Name = "pictureBox4";
			this.pictureBox4.TabStop = false;
			// 
			// pictureBox5
			// 
			this.pictureBox5.BackgroundImage = global::Lorletor.SI.Common.Properties.Resources.loopborderbottom_left;
			resources.ApplyResources(this.pictureBox5, "pictureBox5");
			this.pictureBox5.Name = "pictureBox5";
			this.pictureBox5.TabStop = false;
			// 
			// pbPropsBar
			// 
			resources.ApplyResources(this.pbPropsBar, "pbPropsBar");
			this.pbPropsBar.BackgroundImage = global::Lorletor.SI.Common.Properties.Resources.loopborderbottom_mid;
			this.pbPropsBar.Name = "pbPropsBar";
			this.pbPropsBar.TabStop = false;
			this.pbPropsBar.Click += new System.EventHandler(this.pbPropsBar_Click);
			this.pbPropsBar.MouseEnter += new System.EventHandler(this.pbPropsBar_MouseEnter);
			this.pbPropsBar.MouseLeave += new System.EventHandler(this.pbPropsBar_MouseLeave);
			// 
			// pnlMain
			// 
			this.pnlMain.BackColor = System.Drawing.Color.White;
			this.pnlMain.Controls.Add(this.ucImageGrid);
			resources.ApplyResources(this.pnlMain, "pnlMain");
			this.pnlMain.Name = "pnlMain";
			// 
			// ucImageGrid
			// 
			resources.ApplyResources(this.ucImageGrid, "ucImageGrid");
			this.ucImageGrid.BackColor = System.Drawing.Color.DarkGray;
			this.ucImageGrid.Name = "ucImageGrid";
			this.ucImageGrid.Selected = new Lorletor.Utils.UCImageGrid.Cell[0];
			this.ucImageGrid.Targeted = null;
			this.ucImageGrid.OnIGMouseMove += new System.Windows.Forms.MouseEventHandler(this.UCLoop_MouseMove);
			// 
			// tmrHover
			// 
			this.tmrHover.Interval = 5000;
			this.tmrHover.Tick += new System.EventHandler(this.tmrHover_Tick);
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tlpMain);
			this.Name = "UCLoop";
			this.Load += new System.EventHandler(this.UCLoop_Load);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.UCLoop_MouseMove);
			this.tlpMain.ResumeLayout(false);
			this.pnlTop.ResumeLayout(false);
			this.pnlAddButton.ResumeLayout(false);
			this.pnlAdd.ResumeLayout(false);
			this.pnlAdd.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbSelectedDevice)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.pnlBottom.ResumeLayout(false);
			this.pnlPropertiesEdit.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pbPropsBar)).EndInit();
			this.pnlMain.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion


	}
}
