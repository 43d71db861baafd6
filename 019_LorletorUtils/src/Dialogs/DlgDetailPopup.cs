/*
 * Shows a borderless, non-activating popup with an optional bold title, a block of main lines and,
 * below a gray separator, smaller child lines. SetLines filters its input and either rewrites the
 * existing labels' text or rebuilds them, copying style from the designer template labels;
 * xUpdateSize then fits the window to the text. A 25 ms timer raises opacity step by step toward
 * 0.9, calls MouseEx.sSetLocation with offsets 6,6 on each tick, and closes the form once a
 * deadline set by DelayClose has passed. FormClosed stops the timer and clears the content.
 */
using Lorletor.Utils.XML;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Lorletor.Utils.Dialogs
{
    /// <summary>Displays a PopUp Dialog Window. </summary>
    public class DlgDetailPopup : Form
    {
        private const double REQ_OPACITY = 0.9;
        private const int MAX_WIDTH = 600;
        private const int MIN_WIDTH = 100;
        /// <summary>
        /// Close deadline in UTC; null means no close is pending.
        /// </summary>
        private DateTime? mDelayClose = null;
        private string mTitle;
        private string[] mMainLines;
        private string[] mChildLines;

        private System.ComponentModel.IContainer components;
        private Panel pnlMain;
        private Timer tmrFadeIn;
        private Panel pnlLines;
        private Label lblChildLine;
        private Label lblMainLine;
        private Label lblTitle;
        private Panel pnlSepHost;
        private Panel pnlSepLine;

        /// <summary>
        /// Lets the popup appear without taking focus from the active window.
        /// </summary>
        protected override bool ShowWithoutActivation { get { return true; } }
        public bool IsDelayClosing { get; private set; }

        /// <summary>
        /// Generated labels in display order, so index i matches main[i] or child[i] and the labels
        /// can be reused.
        /// </summary>
        private List<Label> mMainLabels = new List<Label>();
        private List<Label> mChildLabels = new List<Label>();

        /// <summary>Erstellt ein neues <see cref="DlgDetailPopup"/> </summary>
        /// <param name="fadeIn">Wenn true wird das Fenster mit einem Fade-In angezeigt. Ansonsten wird es direkt ganz angezeigt. </param>
        public DlgDetailPopup(bool fadeIn)
        {
            InitializeComponent();

            lblTitle.Text = string.Empty;
            lblMainLine.Text = string.Empty;
            lblChildLine.Text = string.Empty;
            mTitle = lblTitle.Text;
            mMainLines = new[] { lblMainLine.Text };
            mChildLines = new[] { lblChildLine.Text };

            Clear();
            Opacity = fadeIn ? 0 : REQ_OPACITY;
            // Runs one timer step at once, so a fading popup starts at 0.05 and is positioned
            // before its first real tick.
            tmrFadeIn_Tick(null, null);
        }

        /// <summary>Schliesst das Fenster nach einer Verzögerung. </summary>
        /// <param name="delayMS">Verzögerung in Millisekunden</param>
        public void DelayClose(int delayMS)
        {
            // A hidden popup gets no pending close.
            if (!Visible) return;
            mDelayClose = DateTime.UtcNow.AddMilliseconds(delayMS);
            IsDelayClosing = true;
        }

        /// <summary>Abbrechen einen anstehenden <see cref="DelayClose"/>. </summary>
        public void CancelDelayClose()
        {
            mDelayClose = null;
            IsDelayClosing = false;
        }

        /// <summary>Löscht den Text im Dialog. </summary>
        public void Clear()
        {
            SetLines(string.Empty, null, null);
        }

        /// <summary>Zeigt nur einen Text im PopUp an. </summary>
        public void SetTextOnly(string text)
        {
            SetTextOnly(null, text);
        }

        /// <summary>Zeigt nur einen Text im PopUp an. </summary>
        public void SetTextOnly(string title, string text)
        {
            // Clearing first resets the stored title and lines, so the new text is compared
            // against an empty state.
            Clear();
            SetLines(title, new[] { text }, null);
        }

        /// <summary>Zeigt eine Serie von Zeilen im Dialog an. </summary>
        /// <param name="title">Die Überschrift</param>
        /// <param name="main">Die Texte für die Hauptebene</param>
        /// <param name="child">Die Texte der Unterebene</param>
        public void SetLines(string title, string[] main, string[] child)
        {
            // Null arrays become empty and empty entries are dropped, so blank strings never get a
            // label.
            main = (main ?? new string[] { }).Where(r => !string.IsNullOrEmpty(r)).ToArray();
            child = (child ?? new string[] { }).Where(r => !string.IsNullOrEmpty(r)).ToArray();

            // Skips all relayout when the title and filtered lines match what is already shown.
            if (Equals(mTitle, title) && Collections.AllEquals(main, mMainLines) && Collections.AllEquals(child, mChildLines))
            {
                return;
            }
            mTitle = title;
            mMainLines = main;
            mChildLines = child;

            // Fast path: with the same line counts and the same title presence, only the texts
            // change and no controls are recreated.
            if (mChildLabels.Count == child.Length
                && mMainLabels.Count == main.Length
                && string.IsNullOrEmpty(lblTitle.Text) == string.IsNullOrEmpty(title))
            {
                lblTitle.Text = title;
                for (int i = 0; i < main.Length; i++) { mMainLabels[i].Text = main[i]; }
                for (int i = 0; i < child.Length; i++) { mChildLabels[i].Text = child[i]; }
                xUpdateSize();
            }
            else
            {
                // lblTitle and pnlSepHost are kept and re-added below; every other control in the
                // panel is disposed.
                foreach (var ctl in pnlLines.Controls.OfType<IDisposable>().Where(r => lblTitle != r && pnlSepHost != r).ToList())
                {
                    ctl.Dispose();
                }
                pnlLines.Controls.Clear();
                pnlLines.Visible = main.Length > 0 || child.Length > 0;
                mMainLabels.Clear();
                mChildLabels.Clear();

                if (child.Length > 0) // Child Lines
                {
                    // Dock=Top puts each later-added control above the earlier ones, so lines are
                    // added in reverse to appear in their given order; the list is reversed back
                    // afterwards.
                    foreach (var line in child.Reverse())
                    {
                        var lbl = new Label()
                        {
                            Text = line,
                            Margin = lblChildLine.Margin,
                            Padding = lblChildLine.Padding,
                            Font = lblChildLine.Font,
                            Dock = lblChildLine.Dock,
                            AutoSize = lblChildLine.AutoSize,
                            AutoEllipsis = lblChildLine.AutoEllipsis
                        };
                        mChildLabels.Add(lbl);
                        pnlLines.Controls.Add(lbl);
                    }
                    mChildLabels.Reverse();
                    // Added after the child lines, so the separator sits directly above them.
                    pnlLines.Controls.Add(pnlSepHost);
                }

                foreach (var line in main.Reverse()) //Main Lines
                {
                    var lbl = new Label()
                    {
                        Text = line,
                        Margin = lblMainLine.Margin,
                        Padding = lblMainLine.Padding,
                        Font = lblMainLine.Font,
                        Dock = lblMainLine.Dock,
                        AutoSize = lblMainLine.AutoSize,
                        AutoEllipsis = lblMainLine.AutoEllipsis
                    };
                    mMainLabels.Add(lbl);
                    pnlLines.Controls.Add(lbl);
                }
                mMainLabels.Reverse();

                lblTitle.Text = title;
                // The title is added last, so it docks at the very top, and only when it is
                // non-empty; this matches the title check on the fast path.
                if (!string.IsNullOrEmpty(lblTitle.Text)) pnlLines.Controls.Add(lblTitle);
                xUpdateSize();
            }
        }

        /// <summary>
        /// Measures in two passes: unwrapped widths first, then wrapped heights at the chosen
        /// width.
        /// </summary>
        private void xUpdateSize()
        {
            var labels = pnlLines.Controls.OfType<Label>().ToList();
            // Removes caps from an earlier pass, so the widths below are measured unwrapped.
            foreach (var lbl in labels) lbl.MaximumSize = System.Drawing.Size.Empty;
            int width = MIN_WIDTH;
            foreach (var lbl in labels)
                width = Math.Max(width, lbl.PreferredWidth);

            // Example: a widest label of 250 gives 250 + 6 + 6 + 6 = 268; a widest label of 700 is
            // capped at 600, and anything under 100 is raised to 100.
            Size = new System.Drawing.Size(Math.Min(width + pnlMain.Padding.Left + pnlMain.Padding.Right + 6, MAX_WIDTH), pnlMain.PreferredSize.Height);

            // Caps each label at the panel width so long text wraps, up to 1000 pixels high; the
            // height is then recomputed from the wrapped layout.
            foreach (var lbl in labels) lbl.MaximumSize = new System.Drawing.Size(pnlLines.ClientSize.Width, 1000);
            Size = new System.Drawing.Size(Size.Width, pnlMain.PreferredSize.Height);
        }

        private void DlgDetailPopup_SizeChanged(object sender, EventArgs e)
        {
        }

        private void tmrFadeIn_Tick(object sender, EventArgs e)
        {
            // Skips the step when the timer is stopped, which also covers the direct call from the
            // constructor.
            if (!tmrFadeIn.Enabled) return;
            // The small tolerance keeps a read-back opacity just under 0.9 from counting as
            // unfinished; from 0, eighteen steps of 0.05 reach 0.9 in about 450 ms.
            if (Opacity < REQ_OPACITY - 0.001)
            {
                double opc = Opacity + 0.05f;
                if (opc > REQ_OPACITY) opc = REQ_OPACITY;
                Opacity = opc;
            }

            MouseEx.sSetLocation(this, 6, 6);

            // The deadline is checked on every tick, so the close happens up to one interval, 25
            // ms, late.
            if (mDelayClose.HasValue && DateTime.UtcNow > mDelayClose.Value)
            {
                Close();
                tmrFadeIn.Stop();
                IsDelayClosing = false;
            }
        }

        /// <summary>
        /// Stops ticking and resets the text and the pending-close flag after any close, delayed or
        /// not.
        /// </summary>
        private void DlgDetailPopup_FormClosed(object sender, FormClosedEventArgs e)
        {
            tmrFadeIn.Stop();
            Clear();
            IsDelayClosing = false;
        }

        /// <summary>
        /// Fits the size once more when the form loads, before it first shows.
        /// </summary>
        private void DlgDetailPopup_Load(object sender, EventArgs e)
        {
            xUpdateSize();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The designer layout: lblMainLine, lblChildLine and lblTitle hold the fonts, paddings and
        /// docking that SetLines copies, and the timer starts enabled at 25 ms.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.pnlLines = new System.Windows.Forms.Panel();
            this.lblChildLine = new System.Windows.Forms.Label();
            this.pnlSepHost = new System.Windows.Forms.Panel();
            this.pnlSepLine = new System.Windows.Forms.Panel();
            this.lblMainLine = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.tmrFadeIn = new System.Windows.Forms.Timer(this.components);
            this.pnlMain.SuspendLayout();
            this.pnlLines.SuspendLayout();
            this.pnlSepHost.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.AutoSize = true;
            this.pnlMain.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnlMain.BackColor = System.Drawing.Color.FromArgb(255, 250, 221);
            this.pnlMain.Controls.Add(this.pnlLines);
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.Location = new System.Drawing.Point(1, 1);
            this.pnlMain.Margin = new System.Windows.Forms.Padding(0);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Padding = new System.Windows.Forms.Padding(6);
            this.pnlMain.Size = new System.Drawing.Size(198, 76);
            this.pnlMain.TabIndex = 29;
            // 
            // pnlLines
            // 
            this.pnlLines.AutoSize = true;
            this.pnlLines.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnlLines.Controls.Add(this.lblChildLine);
            this.pnlLines.Controls.Add(this.pnlSepHost);
            this.pnlLines.Controls.Add(this.lblMainLine);
            this.pnlLines.Controls.Add(this.lblTitle);
            this.pnlLines.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlLines.Location = new System.Drawing.Point(6, 6);
            this.pnlLines.Name = "pnlLines";
            this.pnlLines.Size = new System.Drawing.Size(186, 64);
            this.pnlLines.TabIndex = 23;
            // 
            // lblChildLine
            // 
            this.lblChildLine.AutoEllipsis = true;
            this.lblChildLine.AutoSize = true;
            this.lblChildLine.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblChildLine.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.lblChildLine.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblChildLine.Location = new System.Drawing.Point(0, 52);
            this.lblChildLine.Margin = new System.Windows.Forms.Padding(0);
            this.lblChildLine.Name = "lblChildLine";
            this.lblChildLine.Padding = new System.Windows.Forms.Padding(4, 2, 4, 2);
            this.lblChildLine.Size = new System.Drawing.Size(355, 17);
            this.lblChildLine.TabIndex = 23;
            this.lblChildLine.Text = "Child Line Child Line Child Line Child Line Child Line Child Line Child Line";
            // 
            // pnlSepHost
            // 
            this.pnlSepHost.Controls.Add(this.pnlSepLine);
            this.pnlSepHost.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlSepHost.Location = new System.Drawing.Point(0, 41);
            this.pnlSepHost.Name = "pnlSepHost";
            this.pnlSepHost.Padding = new System.Windows.Forms.Padding(3);
            this.pnlSepHost.Size = new System.Drawing.Size(186, 11);
            this.pnlSepHost.TabIndex = 25;
            // 
            // pnlSepLine
            // 
            this.pnlSepLine.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlSepLine.BackColor = System.Drawing.Color.Gray;
            this.pnlSepLine.Location = new System.Drawing.Point(3, 5);
            this.pnlSepLine.Margin = new System.Windows.Forms.Padding(0);
            this.pnlSepLine.Name = "pnlSepLine";
            this.pnlSepLine.Size = new System.Drawing.Size(180, 1);
            this.pnlSepLine.TabIndex = 0;
            // 
            // lblMainLine
            // 
            this.lblMainLine.AutoEllipsis = true;
            this.lblMainLine.AutoSize = true;
            this.lblMainLine.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblMainLine.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.lblMainLine.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblMainLine.Location = new System.Drawing.Point(0, 21);
            this.lblMainLine.Margin = new System.Windows.Forms.Padding(0);
            this.lblMainLine.Name = "lblMainLine";
            this.lblMainLine.Padding = new System.Windows.Forms.Padding(4, 2, 4, 2);
            this.lblMainLine.Size = new System.Drawing.Size(313, 20);
            this.lblMainLine.TabIndex = 22;
            this.lblMainLine.Text = "Main Line Main Line Main Line Main Line Main Line";
            // 
            // lblTitle
            // 
            this.lblTitle.AutoEllipsis = true;
            this.lblTitle.AutoSize = true;
            this.lblTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold);
            this.lblTitle.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblTitle.Location = new System.Drawing.Point(0, 0);
            this.lblTitle.Margin = new System.Windows.Forms.Padding(0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Padding = new System.Windows.Forms.Padding(2);
            this.lblTitle.Size = new System.Drawing.Size(44, 21);
            this.lblTitle.TabIndex = 24;
            this.lblTitle.Text = "Title";
            // 
            // tmrFadeIn
            // 
            this.tmrFadeIn.Enabled = true;
            this.tmrFadeIn.Interval = 25;
            this.tmrFadeIn.Tick += new System.EventHandler(this.tmrFadeIn_Tick);
            // 
            // DlgDetailPopup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.Color.Gray;
            this.ClientSize = new System.Drawing.Size(200, 78);
            this.ControlBox = false;
            this.Controls.Add(this.pnlMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgDetailPopup";
            this.Padding = new System.Windows.Forms.Padding(1);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.DlgDetailPopup_FormClosed);
            this.Load += new System.EventHandler(this.DlgDetailPopup_Load);
            this.SizeChanged += new System.EventHandler(this.DlgDetailPopup_SizeChanged);
            this.pnlMain.ResumeLayout(false);
            this.pnlMain.PerformLayout();
            this.pnlLines.ResumeLayout(false);
            this.pnlLines.PerformLayout();
            this.pnlSepHost.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
