using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;

using static Lorletor.SI.Config.SISettings;
using Lorletor.SI.Common;
using Lorletor.Utils;

namespace Lorletor.SI.Fire {
	/// <summary>
	/// Records a panel's diagnostic log over the comm port and lists the logs kept in its settings;
	/// Cleanup must be called to stop a recording that is still running.
	/// </summary>
	public class UCFirePanelLogs : UserControl, IRequireCleanup {
		//	parent form
		private readonly Form				mParent;
		//	firepanel for which to do this
		private readonly FirePanelUnit		mUnit;
		//	settings for this panel
		private readonly FirePanel			mSettings;

		//	current recorder
		private FireLogRecorder				mRecorder;
		//	root node
		private TreeNode					mRoot;
		//	new node
		private TreeNode					mNewNode;

		//	ignore change
		private bool						mIgnore;

		//	designer components
		private IContainer					components;
		private SplitContainer				scMain;
		private TreeView					tvMain;
		private Button						btDelete;
		private Button						btExport;
		private Button						btNew;
		private UCOnlineAni					ucOnline;
		private GroupBox					groupBox1;
		private TextBox						txtLog;
		private ImageList					ilTree;
		private Timer						tmrPulse;
		private Button						btStop;
		private Label						lblStatus;
		private Button						btDeleteAll;
		private Label						label1;
		private TextBox						txtComment;

		//	ctor
		public UCFirePanelLogs(Form parent, FirePanelUnit unit, FirePanel settings) {
			//	save
			mParent		= parent;
			mUnit		= unit;
			mSettings	= settings;

			//	init
			InitializeComponent();

			//	tree imagelist
			tvMain.ImageList = ilTree;
			ilTree.Images.Add("logs", Properties.Resources.openmonitorlog16);
			ilTree.Images.Add("log", Properties.Resources.doc16);
			
			//	fill
			xFillTree();

			//	select root
			tvMain.SelectedNode = mRoot;

			//	do disables
			xDoDisables();
		}
		//	cleanup
		public void Cleanup() {
			//	stop saving
			xStopSaveNew();
		}

		//	fill the tree from saved logs
		private void xFillTree() {
			try {
				// The comment length is capped at the size the panel allows for extra info.
				txtComment.MaxLength = mUnit.Panel.MaxExtraInfoSize;
				tvMain.BeginUpdate();
				tvMain.Nodes.Clear();
				// Both references pointed into the cleared tree and must not be reused.
				mRoot = mNewNode = null;
				txtLog.Text = txtComment.Text = string.Empty;
				mRoot = new TreeNode();
				mRoot.ImageKey = mRoot.SelectedImageKey = "logs";
				// The root holds the settings, not a FirePanelLog, so selecting it disables
				// comment, delete and export.
				mRoot.Tag = mSettings;
				mRoot.Text = Properties.Resources.ArchivedLogs;
				foreach (FirePanelLog log in mSettings.Logs) {
					mRoot.Nodes.Add(xGenNode(log, log.Created));
				}
				tvMain.Nodes.Add(mRoot);
				tvMain.ExpandAll();
			}
			finally {
				tvMain.EndUpdate();
			}
		}
		//	generate a node
		private TreeNode xGenNode(object content, DateTime created) {
			return new TreeNode() {
				ImageKey = "log",
				SelectedImageKey = "log",
				Tag = content,
				Text = created.ToString("HH:mm:ss dd MMM yyyy"),
			};
		}
		//	append a line to the log
		private void xAppendLine(string text) {
			//	add the line
			txtLog.Text += text + Environment.NewLine;
			//	scroll to end
			xScrollLogToEnd();
		}
		//	scroll to end
		private void xScrollLogToEnd() {
			//	scroll it
			txtLog.SelectionStart = txtLog.Text.Length;
			// The caret is placed after the last character first, so the scroll shows the newest
			// line.
			txtLog.ScrollToCaret();
		}
		//	generate a line string
		private string xGenLine(FirePanelLogEntry entry) {
			return string.Format("{0} -> {1}", entry.Time.ToString("HH:mm:ss dd MMM yyyy"), entry.Content);
		}
		//	load a log into the interface
		private void xLoadLog(FirePanelLog log) {
			// Raising mIgnore while the boxes are cleared and refilled keeps
			// txtComment_TextChanged from writing that text back into the selected log.
			try {
				//	block change
				mIgnore = true;
				//	clear
				txtLog.Text = txtComment.Text = string.Empty;
				//	append
				if (log != null) {
					//	log data
					xAppendLogs(log.LogEntries);
					//	comment
					txtComment.Text = log.Comment;
				}
			}
			finally {
				//	unblock change
				mIgnore = false;
			}
		}
		//	append log lines
		private void xAppendLogs(IEnumerable<FirePanelLogEntry> entries) {
			//	builder
			StringBuilder sb = new StringBuilder();
			//	walk entries
			foreach (FirePanelLogEntry entry in entries) {
				//	append line
				sb.AppendLine(xGenLine(entry));
			}
			//	append to text
			txtLog.Text += sb.ToString();
			//	scroll to end
			xScrollLogToEnd();
		}
		//	do disables
		private void xDoDisables() {
			// The tree is disabled while recording so the selection cannot leave the live node and
			// reload the text box.
			btNew.Enabled = tvMain.Enabled = mRecorder == null;
			btStop.Enabled = mRecorder != null && mRecorder.IsBusyTS;
			// Dereferences the selected node, so a node must be selected before this runs; the
			// constructor selects the root first for this reason.
			txtComment.Enabled = btDelete.Enabled = btExport.Enabled = mRecorder == null && tvMain.SelectedNode.Tag is FirePanelLog;
			btDeleteAll.Enabled = (mRecorder == null) && mSettings.Logs.Count > 0;
		}
		//	clear new node
		private void xClearNewNode() {
			if (mNewNode != null) {
				// Removes the placeholder; a saved recording reappears as a normal node when the
				// tree is refilled.
				mRoot.Nodes.Remove(mNewNode);
				mNewNode = null;
			}
		}
		//	stop saving new log data, returns wheter the new log was added to the list
		private bool xStopSaveNew() {
			//	no recorder?
			if (mRecorder == null) {
				// Nothing is recording, so Cleanup and repeated stops have nothing to do.
				return false;
			}
			//	stop pulse
			ucOnline.Online = false;
			tmrPulse.Stop();
			//	stop
			mRecorder.Stop(TaskControl.STOPREASON.Success);
			lblStatus.Text = Properties.Resources.CompletedReceivingDebugLogs;
			//	clear log node
			xClearNewNode();
			//	save
			bool doneit = false;
			// A recording with no entries is dropped rather than stored with the settings.
			if (mRecorder.Log != null && mRecorder.Log.LogEntries.Count > 0) {
				//	add it
				mSettings.Logs.Add(mRecorder.Log);
				doneit = true;
			}
			//	not recording anymore
			mRecorder.Dispose();
			mRecorder = null;
			//	return if added
			return doneit;
		}

		//	new log
		private void btNew_Click(object sender, EventArgs e) {
			//	clear log node
			xClearNewNode();
			//	create new log node
			DateTime starttime = DateTime.Now;
			// The live node has no Tag, so the per-log buttons stay disabled and selecting it
			// loads nothing; it is only a placeholder until the recording stops.
			mRoot.Nodes.Add(mNewNode = xGenNode(null, starttime));
			//	create new recorder
			mRecorder = new FireLogRecorder(mSettings, starttime);
			//	recording
			mRecorder.SetPort(Defines.CommPort);
			mRecorder.Start();
			//	select new node
			tvMain.SelectedNode = mNewNode;
			//	update disables
			xDoDisables();
			//	start pulse
			tmrPulse.Start();
			ucOnline.Online = true;
			// Runs one tick right away so the status and first entries show without waiting for
			// the first timer interval.
			tmrPulse_Tick(sender, e);
			//	focus log
			try {
				// A failure to focus is ignored, so it cannot abort starting the recording.
				txtLog.Focus();
			}
			catch {
			}
		}
		//	export it
		private void btExport_Click(object sender, EventArgs e) {
			//	has a node?
			if (tvMain.SelectedNode == null || tvMain.SelectedNode.Tag == null) {
				return;
			}
			//	must be a log to export
			FirePanelLog log = tvMain.SelectedNode.Tag as FirePanelLog;
			if (log == null) {
				return;
			}
			//	let user select initial filename
			using (SaveFileDialog dialog = new SaveFileDialog()) {
				// The suggested file name is the panel log title followed by the log's creation
				// time.
				dialog.FileName = string.Format(Properties.Resources.TextSpaceText, Translations.Format(Properties.Resources.PanelLog), log.Created.ToString("HHmmss dd MMM yyyy"));
				dialog.Filter = Properties.Resources.TextFileFilter;
				if (dialog.ShowDialog(mParent) == DialogResult.OK) {
					//	write data
					using (StreamWriter writer = new StreamWriter(dialog.FileName, false)) {
						//	all lines
						writer.Write(txtLog.Text);
						//	close it
						writer.Flush();
						writer.Close();
					}
					//	show it
					Process.Start(dialog.FileName);
				}
			}
		}
		//	delete it
		private void btDelete_Click(object sender, EventArgs e) {
			//	has a node?
			if (tvMain.SelectedNode == null || tvMain.SelectedNode.Tag == null) {
				return;
			}
			//	must be a log to delete
			FirePanelLog log = tvMain.SelectedNode.Tag as FirePanelLog;
			if (log == null) {
				return;
			}
			//	ask it
			if (MessageBox.Show(this, Properties.Resources.DeleteLogMsg, Properties.Resources.PleaseConfirm, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel) {
				return;
			}
			//	remove it
			mSettings.Logs.Remove(log);
			//	refill
			xFillTree();
		}
		//	node selected
		private void tvTree_AfterSelect(object sender, TreeViewEventArgs e) {
			//	not valid?
			if (tvMain.SelectedNode == null) {
				return;
			}
			//	load it
			xLoadLog(tvMain.SelectedNode.Tag as FirePanelLog);
			//	update disables
			xDoDisables();
		}
		//	pulse
		private void tmrPulse_Tick(object sender, EventArgs e) {
			//	no recorder?
			if (mRecorder == null) {
				return;
			}
			//	set status
			lblStatus.Text = mRecorder.Status.ToString();
			//	update only when still busy
			if (mRecorder.IsBusyTS) {
				xAppendLogs(mRecorder.NewEntries);
			}
			else {
				// The recorder finished on its own, so it is shut down and saved through the same
				// path as the stop button.
				btStop_Click(sender, e);
			}
		}
		//	stop recording
		private void btStop_Click(object sender, EventArgs e) {
			//	stop saving the log
			bool foundnew = xStopSaveNew();
			//	fill the tree
			//	this will refresh current log data
			xFillTree();
			//	select last log if new log was found
			if (foundnew && mRoot.Nodes.Count > 0) {
				// Logs.Add appends, so the log just saved is the last child of the root.
				tvMain.SelectedNode = mRoot.Nodes[mRoot.Nodes.Count - 1];
			}
			else {
				tvMain.SelectedNode = mRoot;
			}
			//	update disables
			xDoDisables();
		}
		//	delete all
		private void btDeleteAll_Click(object sender, EventArgs e) {
			//	ask it
			if (MessageBox.Show(this, Properties.Resources.DeleteAllLogsMsg, Properties.Resources.PleaseConfirm, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel) {
				return;
			}
			//	remove all
			mSettings.Logs.Clear();
			//	refill
			xFillTree();
		}
		//	comment changed
		private void txtComment_TextChanged(object sender, EventArgs e) {
			//	ignored
			if (mIgnore) {
				return;
			}
			//	has a node?
			if (tvMain.SelectedNode == null || tvMain.SelectedNode.Tag == null) {
				return;
			}
			//	must be a log
			FirePanelLog log = tvMain.SelectedNode.Tag as FirePanelLog;
			if (log == null) {
				return;
			}
			//	set it
			log.Comment = txtComment.Text;
		}

		//	dispose
		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		//	designer layout
		private void InitializeComponent() {
			components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(UCFirePanelLogs));
			scMain = new SplitContainer();
			tvMain = new TreeView();
			groupBox1 = new GroupBox();
			label1 = new Label();
			txtComment = new TextBox();
			txtLog = new TextBox();
			btDelete = new Button();
			btExport = new Button();
			btNew = new Button();
			ucOnline = new UCOnlineAni();
			ilTree = new ImageList(components);
			tmrPulse = new Timer(components);
			btStop = new Button();
			lblStatus = new Label();
			btDeleteAll = new Button();
			scMain.Panel1.SuspendLayout();
			scMain.Panel2.SuspendLayout();
			scMain.SuspendLayout();
			groupBox1.SuspendLayout();
			SuspendLayout();
			//	scMain
			resources.ApplyResources(scMain, "scMain");
			scMain.Name = "scMain";
			scMain.Panel1.Controls.Add(tvMain);
			scMain.Panel2.Controls.Add(groupBox1);
			//	tvMain
			resources.ApplyResources(tvMain, "tvMain");
			tvMain.HideSelection = false;
			tvMain.ItemHeight = 18;
			tvMain.Name = "tvMain";
			tvMain.AfterSelect += new TreeViewEventHandler(tvTree_AfterSelect);
			//	groupBox1
			groupBox1.Controls.Add(label1);
			groupBox1.Controls.Add(txtComment);
			groupBox1.Controls.Add(txtLog);
			resources.ApplyResources(groupBox1, "groupBox1");
			groupBox1.Name = "groupBox1";
			groupBox1.TabStop = false;
			//	label1
			resources.ApplyResources(label1, "label1");
			label1.Name = "label1";
			//	txtComment
			resources.ApplyResources(txtComment, "txtComment");
			txtComment.Name = "txtComment";
			txtComment.TextChanged += new EventHandler(txtComment_TextChanged);
			//	txtLog
			resources.ApplyResources(txtLog, "txtLog");
			txtLog.BackColor = Color.White;
			txtLog.Name = "txtLog";
			txtLog.ReadOnly = true;
			//	btDelete
			resources.ApplyResources(btDelete, "btDelete");
			btDelete.Name = "btDelete";
			btDelete.UseVisualStyleBackColor = true;
			btDelete.Click += new EventHandler(btDelete_Click);
			//	btExport
			resources.ApplyResources(btExport, "btExport");
			btExport.Name = "btExport";
			btExport.UseVisualStyleBackColor = true;
			btExport.Click += new EventHandler(btExport_Click);
			//	btNew
			resources.ApplyResources(btNew, "btNew");
			btNew.Name = "btNew";
			btNew.UseVisualStyleBackColor = true;
			btNew.Click += new EventHandler(btNew_Click);
			//	ucOnline
			resources.ApplyResources(ucOnline, "ucOnline");
			ucOnline.Name = "ucOnline";
			ucOnline.Online = false;
			//	ilTree
			ilTree.ColorDepth = ColorDepth.Depth32Bit;
			resources.ApplyResources(ilTree, "ilTree");
			ilTree.TransparentColor = Color.Transparent;
			//	tmrPulse
			tmrPulse.Tick += new EventHandler(tmrPulse_Tick);
			//	btStop
			resources.ApplyResources(btStop, "btStop");
			btStop.Name = "btStop";
			btStop.UseVisualStyleBackColor = true;
			btStop.Click += new EventHandler(btStop_Click);
			//	lblStatus
			resources.ApplyResources(lblStatus, "lblStatus");
			lblStatus.BorderStyle = BorderStyle.Fixed3D;
			lblStatus.Name = "lblStatus";
			//	btDeleteAll
			resources.ApplyResources(btDeleteAll, "btDeleteAll");
			btDeleteAll.Name = "btDeleteAll";
			btDeleteAll.UseVisualStyleBackColor = true;
			btDeleteAll.Click += new EventHandler(btDeleteAll_Click);
			//	UCFirePanelLogs
			resources.ApplyResources(this, "$this");
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(btDeleteAll);
			Controls.Add(lblStatus);
			Controls.Add(btStop);
			Controls.Add(btNew);
			Controls.Add(btDelete);
			Controls.Add(btExport);
			Controls.Add(scMain);
			Controls.Add(ucOnline);
			Name = "UCFirePanelLogs";
			scMain.Panel1.ResumeLayout(false);
			scMain.Panel2.ResumeLayout(false);
			scMain.ResumeLayout(false);
			groupBox1.ResumeLayout(false);
			groupBox1.PerformLayout();
			ResumeLayout(false);
		}
	}
}
