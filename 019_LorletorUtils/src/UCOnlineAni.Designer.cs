using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Lorletor.Utils
{
    partial class UCOnlineAni
    {
        private IContainer components = null;
        private Timer tmrTick;
        private PictureBox pb1;
        private PictureBox pb2;
        private PictureBox pb3;
        private PictureBox pb4;
        private PictureBox pb5;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            var resources = new ComponentResourceManager(typeof(UCOnlineAni));
            this.tmrTick = new Timer(this.components);
            this.pb1 = new PictureBox();
            this.pb2 = new PictureBox();
            this.pb3 = new PictureBox();
            this.pb4 = new PictureBox();
            this.pb5 = new PictureBox();
            ((ISupportInitialize)this.pb1).BeginInit();
            ((ISupportInitialize)this.pb2).BeginInit();
            ((ISupportInitialize)this.pb3).BeginInit();
            ((ISupportInitialize)this.pb4).BeginInit();
            ((ISupportInitialize)this.pb5).BeginInit();
            this.SuspendLayout();
            // 
            // tmrTick
            // 
            this.tmrTick.Interval = 250;
            this.tmrTick.Tick += new EventHandler(this.tmrTick_Tick);
            // 
            // pb1
            // 
            resources.ApplyResources(this.pb1, "pb1");
            this.pb1.Name = "pb1";
            this.pb1.TabStop = false;
            // 
            // pb2
            // 
            resources.ApplyResources(this.pb2, "pb2");
            this.pb2.Name = "pb2";
            this.pb2.TabStop = false;
            // 
            // pb3
            // 
            resources.ApplyResources(this.pb3, "pb3");
            this.pb3.Name = "pb3";
            this.pb3.TabStop = false;
            // 
            // pb4
            // 
            resources.ApplyResources(this.pb4, "pb4");
            this.pb4.Name = "pb4";
            this.pb4.TabStop = false;
            // 
            // pb5
            // 
            resources.ApplyResources(this.pb5, "pb5");
            this.pb5.Name = "pb5";
            this.pb5.TabStop = false;
            // 
            // UCOnlineAni
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.pb5);
            this.Controls.Add(this.pb4);
            this.Controls.Add(this.pb3);
            this.Controls.Add(this.pb2);
            this.Controls.Add(this.pb1);
            this.Name = "UCOnlineAni";
            ((ISupportInitialize)this.pb1).EndInit();
            ((ISupportInitialize)this.pb2).EndInit();
            ((ISupportInitialize)this.pb3).EndInit();
            ((ISupportInitialize)this.pb4).EndInit();
            ((ISupportInitialize)this.pb5).EndInit();
            this.ResumeLayout(false);
        }
    }
}
