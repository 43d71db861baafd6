/*
 * Main window that holds one open quote document, a QuoteSettings held in mSettings, and shares it
 * with the details, products, panels/loops and results controls. New, open and save replace the
 * document or write it to disk, and each time mSettingsOrig is set to a fresh clone, which later
 * tells whether there are unsaved edits. The child controls raise events when the structure
 * changes or a calculation is needed, and the handlers here pass each change on to the other
 * views. A one-second timer refreshes the title bar, the status bar and whether Save is enabled.
 * The recent-files and product-set menus are rebuilt from application settings whenever those
 * change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using Lorletor.Utils.XML;
using Lorletor.Utils;

namespace LoopCalculator
{
    public partial class DlgMain : Form
    {
		//   --------------------   Delegates   ---------------------  //

		#region --- Delegates
		public delegate void SettingsEvent(object sender);
        /// <summary>
        /// Raised with the panel/loop location and the products that changed, so that only that
        /// loop is refreshed in the other views.
        /// </summary>
        public delegate void SettingsEventLoop(object sender, QuoteSettings.PanelLoopLocation location, 
            Lorletor.SI.LoopCalculator.OrderProduct[] changedProds);
        /// <summary>
        /// Used by the products view to ask the form to add a panel; param is expected to be an
        /// OrderProduct.
        /// </summary>
        public delegate void SettingsEventParam(object sender, Object param);
        #endregion

        //   --------------------   Dependent Properties  ---------------------  //

        #region --- properties  ---

        public bool SettingsChanged
        {
            // False when no document exists. True when there is no snapshot to compare with, or
            // when the document no longer equals its snapshot.
            get
            {
                if (mSettings == null)
                    return false;

                return mSettingsOrig == null || mSettings.Equals(mSettingsOrig) == false;
            }
        }
        #endregion



        //   --------------------   Fields  ---------------------  //

        #region --- Fields ---
		const int MAX_SITENAME_DISPLAY = 40;
		
        //   --------------------   Other  ---------------------  //

        string mSettingsFilePath;

        /// <summary>
        /// The document being edited; every child control is given this same instance.
        /// </summary>
        QuoteSettings mSettings;

        /// <summary>
        /// Clone taken on new, load and successful save; SettingsChanged compares against it to
        /// detect unsaved edits.
        /// </summary>
        QuoteSettings mSettingsOrig;

        /// <summary>
        /// Text shown in the status bar while the document matches its snapshot; xUpdateStatus
        /// replaces it with the "unsaved" text when it doesn't.
        /// </summary>
        string mLastAction = Properties.Resources.Welcome;

        /// <summary>
        /// Collects menu items dropped from rebuilt menus; they are disposed when the form closes
        /// or is disposed.
        /// </summary>
        protected readonly DelayedDisposer mDisposer = new DelayedDisposer();

        #endregion

		
		
        #region --- constructor and overrides ---
        /// <summary>
        /// preOpen is an optional path to open at start. If it is null or the file is missing, an
        /// empty document is created instead.
        /// </summary>
        public DlgMain(string preOpen)
        {
			//   --------------------   Very Begining  ---------------------  //
			
            InitializeComponent();

			//   --------------------   Initialize Top-of-dialog background image  ---------------------  //
			
            tlpTop.RightToLeft = RightToLeft.No;
            // The top panel is forced left-to-right, while the menu and toolbar take the form's
            // own RightToLeft value.
            mnuMain.RightToLeft = RightToLeft;
            tsMain.RightToLeft = RightToLeft;

			xUpdateBranding();
			
            mnuMain.Renderer = new Lorletor.Utils.MenuStrip(mnuMain.Items);
            tsMain.Renderer = new Lorletor.Utils.BordlessToolStrip();

			//   --------------------   Setup the icons in the Tab's  ---------------------  //
            tabMain.ImageList = ilTabs;

            // Each tab names its icon by a key added to ilTabs just before, so a key and its image
            // must be added together.
            ilTabs.Images.Add("welcome", Properties.Resources.details_24);
            tabDetails.ImageKey = "welcome";

            ilTabs.Images.Add("devices", Properties.Resources.devices_24);
            tabDevices.ImageKey = "devices";

            ilTabs.Images.Add("loops", Properties.Resources.panelloop_24);
            tabLoops.ImageKey = "loops";
            
			//   --------------------   Final Inits  ---------------------  // 

						
			xRefreshProductSets();
            // The product-set menu is built first, so that any set change made during the load or
            // new step is reflected when the menu is rebuilt.
            if (preOpen != null && File.Exists(preOpen))
                xLoad(preOpen);
            else
                xNew();

            xRefreshRecentlyOpened();
        }
        #endregion





        //   --------------------   Methods  ---------------------  //

        #region --- methods ---
        public static void sPrintError(Form parent, string msg)
        {
            // Shows a modal exclamation box with the shared error title, owned by parent.
            MessageBox.Show(parent, msg, Properties.Resources.GeneralError,
                MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }


        /// <summary>
        /// Shows only the exception's Message; the stack trace and inner exceptions are not
        /// displayed.
        /// </summary>
        public static void sPrintError(Form parent, Exception ex)
        {
            sPrintError(parent, ex.Message);
        }


        /// <summary>
        /// Reads the branding images from Program.sBranding and applies them to the top picture,
        /// status strip, toolbar and menu.
        /// </summary>
        void xUpdateBranding()
        {
            var topBack = Program.sBranding.TopRightBackImg;
            var logo = Program.sBranding.CompanyLogoTopRight;

            // The back image is passed with the logo to RendLogoOntoTopRight, and only afterwards
            // is it shown in pbTopRight.
            Program.sBranding.RendLogoOntoTopRight(topBack, logo);

            pbTopRight.Image = topBack;
            statusStrip1.BackgroundImage = Program.sBranding.StatusBackImg;
			tsMain.BackgroundImage = Program.sBranding.ButtonMenuBackImg;
			mnuMain.BackgroundImage = Program.sBranding.DropMenuBackImg;
        }



        /// <summary>
        /// Clears entries whose products are missing and then hands the same document to every
        /// view. The panels/loops view is skipped when refreshPanelsLoops is false, which is used
        /// when that view caused the change.
        /// </summary>
        void xRefreshSettings(bool refreshPanelsLoops)
        {
            xWarnExpungeMissingProducts();

			ucDetails.Settings = mSettings;
			ucProducts.Settings = mSettings;

			if(refreshPanelsLoops)
			{
				ucPanelsLoops.Settings = mSettings;
			}
			
            ucResults.Settings = mSettings;
        }



        /// <summary>
        /// Removes products, panels, loop devices and ZMU sub-devices whose IDs are not found in
        /// Program.ProductsByID, then warns the user. Only the IDs from the product list go into
        /// the message; the other removals happen without listing them.
        /// </summary>
        void xWarnExpungeMissingProducts()
        {
            if (mSettings == null)
                return;

            List<string> missingProducts = new List<string>();

            // Each collection is looped over an array copy, so items can be removed from the live
            // list during the loop.
            foreach (var prod in mSettings.Products.ToArray())
            {
                Lorletor.SI.LoopCalculator.OrderProduct pr = null;
                Program.ProductsByID.TryGetValue(prod.TrueID, out pr);
                if (pr == null)
                {
                    missingProducts.Add(prod.TrueID);
                    mSettings.Products.Remove(prod);
                    // DeviceGen is reset after every removal, so removing three items resets it
                    // three times.
                    Program.DeviceGen.Reset(null);
                }
            }

            foreach (var panel in mSettings.Panels.ToArray())
            {
                Lorletor.SI.LoopCalculator.OrderProduct pr = null;
                Program.ProductsByID.TryGetValue(panel.ID, out pr);
                if (pr == null)
                {
                    mSettings.Panels.Remove(panel);
                    Program.DeviceGen.Reset(null);
                    // A removed panel's loops are not checked, because the panel is already gone.
                    continue;
                }

                foreach (var loop in panel.Loops)
                {
                    foreach (var dev in loop.Devices.ToArray())
                    {
                        Program.ProductsByID.TryGetValue(dev.ID, out pr);
                        if (pr == null)
                        {
                            loop.Devices.Remove(dev);
                            Program.DeviceGen.Reset(null);
                            continue;
                        }

                        foreach (var subDev in dev.ZMUDevices.ToArray())
                        {
                            Program.ProductsByID.TryGetValue(subDev.ID, out pr);
                            if (pr == null)
                            {
                                dev.ZMUDevices.Remove(subDev);
                                Program.DeviceGen.Reset(null);
                            }
                        }
                    }
                }
            }

            // ProcessPanelLoops returns a flag; when it is true, DeviceGen is also reset.
            if (mSettings.ProcessPanelLoops())
                Program.DeviceGen.Reset(null);

            if (missingProducts.Count > 0)
            {
                // Example: if products A and B are missing, the message is formatted with "A, B".
                MessageBox.Show(this, string.Format(Properties.Resources.MissingProductsFoundText, string.Join(", ", missingProducts)),
                    Properties.Resources.MissingProductsFound, MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation);
            }
        }



        /// <summary>
        /// Loads the document from file, takes its snapshot and records the path. If the file uses
        /// a product set other than the default, that set is activated first. Then every view is
        /// refreshed, and the file is added to the recent list.
        /// </summary>
        void xLoad(string file)
        {
            try
            {
                mSettings = Settings.sLoad<QuoteSettings>(file);                
                // The snapshot is taken right after loading, so the file as read counts as
                // unchanged.
                mSettingsOrig = mSettings.Clone() as QuoteSettings;
                mSettingsFilePath = file;

				// Compares the two product-set names ignoring case; an empty name in the file
				// leaves the current set as it is.
				if (!string.IsNullOrEmpty(mSettings.ProductSet) && (!string.Equals(AppSettingsBasic<QBData>.Default.DefaultProductSet, mSettings.ProductSet, StringComparison.InvariantCultureIgnoreCase)))
                {
                    Program.sActivateProductSet(this, mSettings.ProductSet);
                    // After activation, the document records whatever the default product set now
                    // is.
                    mSettings.ProductSet = AppSettingsBasic<QBData>.Default.DefaultProductSet;
                    xRefreshProductSets();
                }
                
				// Passing true also refreshes the panels/loops view, since the whole document was
				// replaced.
				xRefreshSettings(true);

                mLastAction = Properties.Resources.Opened;
                lblFile.Text = mSettingsFilePath;
                AppSettingsBasic<QBData>.Default.AddOpened(file);
                xRefreshRecentlyOpened();
                xUpdateStatus();
            }
            catch(Exception ex)
            {
                // If sLoad itself throws, mSettings and the path have not been assigned yet, so
                // the previous document stays open.
                xPrintError(ex.Message);
                xUpdateStatus();
            }
        }



        /// <summary>
        /// Saves to file. A null file first opens a Save As dialog. Returns false if that dialog is
        /// cancelled or the save throws, and true on success; xTryClearSettings relies on this
        /// result.
        /// </summary>
        bool xSave(string file)
        {
            if (file == null)
            {
                using(SaveFileDialog dlg = new SaveFileDialog())
                {
                    dlg.FileName = "";
                    dlg.Filter = Properties.Resources.FileDialogFilter;
                    if (dlg.ShowDialog(this) != DialogResult.OK)
                    {
                        return false;
                    }
                    file = dlg.FileName;
                }
            }

            try
            {			
				// Product descriptions are refreshed from the current product catalogue so the
				// saved file carries them.
				mSettings.UpdateProductDescriptions(Program.ProductsByID);
                mSettings.Save(file);

                mSettingsFilePath = file;
                // A new snapshot after a successful save makes SettingsChanged false until the
                // next edit.
                mSettingsOrig = mSettings.Clone() as QuoteSettings;

                mLastAction = Properties.Resources.Saved;
                lblFile.Text = mSettingsFilePath;

                AppSettingsBasic<QBData>.Default.AddOpened(file);
                xRefreshRecentlyOpened();
                xUpdateStatus();
                return true;
            }
            catch (Exception ex)
            {
                xPrintError(ex.Message);
                xUpdateStatus();
                return false;
            }
        }



        /// <summary>
        /// Starts a blank document tied to the current default product set, with no file path. The
        /// snapshot is taken before the views are refreshed, so the blank document counts as
        /// unsaved-free.
        /// </summary>
        void xNew()
        {
            mSettings = new QuoteSettings();
            mSettings.ProductSet = AppSettingsBasic<QBData>.Default.DefaultProductSet;
            mSettingsFilePath = null;
            
            if (!string.IsNullOrEmpty(mSettings.ProductSet) && (!string.Equals(AppSettingsBasic<QBData>.Default.DefaultProductSet, mSettings.ProductSet, StringComparison.InvariantCultureIgnoreCase)))
            {
                Program.sActivateProductSet(this, mSettings.ProductSet);
                mSettings.ProductSet = AppSettingsBasic<QBData>.Default.DefaultProductSet;
                xRefreshProductSets();
            }
            
			mSettingsOrig = mSettings.Clone() as QuoteSettings;
            xRefreshSettings(true);

            mLastAction = Properties.Resources.CreatedNew;
            // With no path, Save falls through to the Save As dialog in xSave.
            lblFile.Text = "";
            xUpdateStatus();
        }



        void xPrintError(string msg)
        {
            sPrintError(this, msg);
        }



        void xPrintError(Exception ex)
        {
            sPrintError(this, ex);
        }



        /// <summary>
        /// Save As is enabled whenever a document exists. Save and the Save toolbar button are
        /// enabled only when there are unsaved changes.
        /// </summary>
        void xDoDisablations()
        {
            bool dirty = SettingsChanged;

            saveAsToolStripMenuItem.Enabled = mSettings != null;
            // Called every second by the timer, so the enabled state is written only when it
            // actually changes.
            if(saveToolStripMenuItem.Enabled != dirty)
            {
                saveToolStripMenuItem.Enabled = toolStripButtonSave.Enabled = dirty;
            }                    
        }
        
        /// <summary>
        /// Rebuilds the window title and status text from the site name and the last action, and
        /// updates the Save buttons.
        /// </summary>
        void xUpdateStatus()
        {
            xDoDisablations();                    

            string siteName = null;
            string action = mLastAction;
            if (mSettings != null)
            {
                siteName = mSettings.Setup.Name;
                // Example: a 50-character name is cut to its first 37 characters and passed
                // through the TruncatedString format.
                if (!string.IsNullOrEmpty(siteName) && siteName.Length > MAX_SITENAME_DISPLAY)
                    siteName = string.Format(Properties.Resources.TruncatedString, siteName.Substring(0, MAX_SITENAME_DISPLAY - 3));
            }

            // Unsaved changes always override the last-action text.
            if (SettingsChanged)
                action = Properties.Resources.Unsaved;

            // Without a site name the title is just the application title; with one, both title
            // and status pair their text with the name.
            if (string.IsNullOrEmpty(siteName))
            {
                Text = Properties.Resources.ApplicationTitle;
                lblStatus.Text = action;
            }
            else
            {
                Text = string.Format(Properties.Resources.TextPair, Properties.Resources.ApplicationTitle, siteName);
                lblStatus.Text = string.Format(Properties.Resources.TextPair, action, siteName);
            }
        }



        /// <summary>
        /// Returns true when the current document may be replaced or closed. Without changes this
        /// happens at once. Otherwise the user is asked: No discards the changes, Yes saves and
        /// returns the save's result, Cancel keeps the document.
        /// </summary>
        bool xTryClearSettings()
        {
            if (!SettingsChanged)
                return true;

            switch (MessageBox.Show(this, Properties.Resources.SettingsChangedMsg,
                Properties.Resources.PleaseConfirm,  MessageBoxButtons.YesNoCancel, MessageBoxIcon.Asterisk))
            {
                case DialogResult.Cancel:
                    return false;
                case DialogResult.No:
                    return true;
                case DialogResult.Yes:
                    // With no path, xSave shows Save As, so cancelling that dialog also cancels
                    // the whole operation.
                    return xSave(mSettingsFilePath);
            }

            return false;
        }



        /// <summary>
        /// Rebuilds the recent-files submenu from application settings. Each item keeps its path in
        /// Tag and shares the Open handler, which loads Tag paths directly.
        /// </summary>
        void xRefreshRecentlyOpened()
        {
            // Clear only detaches the old items, so they are handed to mDisposer first to be
            // disposed later.
            mDisposer.AddAll(recentlyOpenedToolStripMenuItem.DropDownItems);
            recentlyOpenedToolStripMenuItem.DropDownItems.Clear();
            foreach (var opened in AppSettingsBasic<QBData>.Default.RecentOpened)
            {
                var item = new ToolStripMenuItem(opened, recentlyOpenedToolStripMenuItem.Image);
                item.Tag = opened;
                item.Click += openToolStripMenuItem_Click;
                recentlyOpenedToolStripMenuItem.DropDownItems.Add(item);
            }

            // An empty list disables the submenu instead of showing an empty dropdown.
            recentlyOpenedToolStripMenuItem.Enabled = recentlyOpenedToolStripMenuItem.DropDownItems.Count > 0;
        }



        /// <summary>
        /// Rebuilds the product-set submenu. The item whose ID matches DefaultProductSet under
        /// EqualsI is checked; a null default checks none.
        /// </summary>
        void xRefreshProductSets()
        {
            mDisposer.AddAll(productSetToolStripMenuItem.DropDownItems);
            productSetToolStripMenuItem.DropDownItems.Clear();
            foreach (var set in Program.ProductSets)
            {
                var item = new ToolStripMenuItem(set.Title);
                item.Tag = set.ID;
                item.Click += productSetToolStripMenuItem_Click;
                productSetToolStripMenuItem.DropDownItems.Add(item);
                item.CheckState = (AppSettingsBasic<QBData>.Default.DefaultProductSet ?? string.Empty).EqualsI(set.ID) ? 
                    CheckState.Checked : CheckState.Unchecked;
            }

            productSetToolStripMenuItem.Enabled = productSetToolStripMenuItem.DropDownItems.Count > 0;
        }



        /// <summary>
        /// Asks the user to confirm a product-set change; only OK returns true.
        /// </summary>
        bool xContinueProductSetChange()
        {
            DialogResult ret = MessageBox.Show(this, Properties.Resources.ProductImportMsg,
                Properties.Resources.PleaseConfirm, MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk);
            if (ret == DialogResult.OK)
                return true;
            return false;
        }



        /// <summary>
        /// A second confirmation, shown only before deleting imported products.
        /// </summary>
        bool xContinueProductSetDelete()
        {
            DialogResult ret = MessageBox.Show(this, Properties.Resources.ProductSetDeleteMsg,
                Properties.Resources.PleaseConfirm, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
            if (ret == DialogResult.OK)
                return true;
            return false;
        }
        #endregion



        #region --- Handlers ---

        /// <summary>
        /// Runs every 1000 ms, so the title, status bar and Save state follow edits made in the
        /// child views within about a second.
        /// </summary>
        private void tmrPulse_Tick(object sender, EventArgs e)
        {
            xUpdateStatus();
        }



        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            xSave(mSettingsFilePath);
        }



        private void saveAsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            xSave(null);
        }



        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }



        private void newToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!xTryClearSettings())
                return;

            xNew();
        }



        /// <summary>
        /// Shared by the Open menu item, the Open toolbar button and the recent-file items. Only
        /// recent items carry a string Tag, so the others fall through to the file dialog.
        /// </summary>
        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Unsaved changes are settled before either path, so a cancelled prompt aborts the
            // open.
            if (!xTryClearSettings())
                return;

            var item = sender as ToolStripMenuItem;
            if (item != null && item.Tag is string)
            {
                xLoad(item.Tag as string);
                return;
            }            

            using(OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Multiselect = false;
                dlg.Filter = Properties.Resources.FileDialogFilter;
                dlg.FileName = "";
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    xLoad(dlg.FileName);
                }
            }
        }



        /// <summary>
        /// Needs a document; the results control is passed along with the settings for the report.
        /// </summary>
        private void generateLoadReportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (mSettings == null)
                return;

            DlgReportLoad.sShowCalcReport(this, ucResults, mSettings);
        }

        private void generateProductReportMenuItem_Click(object sender, EventArgs e)
        {
            if (mSettings == null)
                return;

            DlgReportLoad.sShowProductReport(this, mSettings);
        }


        private void helpToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // The manual is looked up in the local application folder through
            // Files.sGenerateLocalPath.
            string helpFile = Files.sGenerateLocalPath(@"User Manual.pdf");

            if (!File.Exists(helpFile))
            {
                xPrintError(Properties.Resources.NoManualInstalled);
                return;
            }

            try
            {

                // Opens the file with its associated program; a failure to start is shown as an
                // error, not thrown.
                System.Diagnostics.Process.Start(helpFile);
            }
            catch(Exception ex)
            {
                xPrintError(ex.Message);
            }
        }



        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using(DlgAbout dlg = new DlgAbout())
            {
                dlg.ShowDialog(this);
            }
        }



        /// <summary>
        /// Cancelling the unsaved-changes prompt, or a Save As that fails, keeps the window open.
        /// </summary>
        private void DlgMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            if(!xTryClearSettings())
            {
                e.Cancel = true;
                return;
            }
        }



        /// <summary>
        /// Saves the window state and, only in the Normal state, its bounds, so a maximized window
        /// keeps its last normal size. Saving is tried at most twice.
        /// </summary>
        private void DlgMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            mDisposer.Dispose();
            int tries = 0;
            // Trace: on the first failure tries is 1, so the loop retries without a message. A
            // second failure shows the error and the loop ends. Success breaks out at once.
            while (tries++ < 2)
            {
                try
                {
                    AppSettingsBasic<QBData>.Default.GuiWindowState = this.WindowState;
                    if (this.WindowState == FormWindowState.Normal)
                    {
                        AppSettingsBasic<QBData>.Default.GuiLeft = this.Left;
                        AppSettingsBasic<QBData>.Default.GuiWidth = this.Width;
                        AppSettingsBasic<QBData>.Default.GuiTop = this.Top;
                        AppSettingsBasic<QBData>.Default.GuiHeight = this.Height;
                    }
                    AppSettingsBasic<QBData>.Save();
                }
                catch (Exception ex)
                {
                    if (tries > 1)
                        xPrintError(ex.Message);
                    continue;
                }
                break;
            }
        }



        /// <summary>
        /// Restores the state and bounds saved in DlgMain_FormClosed. Any exception is ignored, so
        /// bad stored values leave the designer defaults in place.
        /// </summary>
        private void DlgMain_Load(object sender, EventArgs e)
        {
            try
            {
                WindowState = AppSettingsBasic<QBData>.Default.GuiWindowState;
                if (this.WindowState == FormWindowState.Normal)
                {
                    Left = AppSettingsBasic<QBData>.Default.GuiLeft;
                    Width = AppSettingsBasic<QBData>.Default.GuiWidth;
                    Top = AppSettingsBasic<QBData>.Default.GuiTop;
                    Height = AppSettingsBasic<QBData>.Default.GuiHeight;
                }
            }
            catch { }
        }



        private void tabMain_Selected(object sender, TabControlEventArgs e)
        {
        }

        /// <summary>
        /// After a successful import, the document is switched to the new default set. The refresh
        /// then clears out products the new catalogue lacks.
        /// </summary>
        private void importProductsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!xContinueProductSetChange()) //warns that import clears existing set (ie overwrites existing set)
                return;

            using(Form dlg = new DlgImportProducts())
            {
                if(dlg.ShowDialog(this) == DialogResult.OK)
                {
                    if (mSettings != null)
                    {
                        mSettings.ProductSet = AppSettingsBasic<QBData>.Default.DefaultProductSet;
                    }
                    xRefreshSettings(true);
                    xRefreshProductSets();
                }
            }
        }

        private void deleteImportedToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // Both confirmations must be accepted; declining the first skips the second.
            if((!xContinueProductSetChange() || !xContinueProductSetDelete()))
                return;

            if(Program.sDeleteImportedProducts(this))
            {
                if (mSettings != null && !string.IsNullOrEmpty(mSettings.ProductSet))
                {
                    // If the document's set survived the deletion, it is reactivated. Otherwise
                    // the first remaining set is activated, and its ID is recorded in the document
                    // through the default.
                    if (Program.ProductSets.Any(r => (r.ID ?? string.Empty).EqualsI(mSettings.ProductSet)))
                    {
                        Program.sActivateProductSet(this, mSettings.ProductSet);                        
                    }
                    else if(Program.ProductSets.Length > 0)
                    {                        
                        Program.sActivateProductSet(this, Program.ProductSets[0].ID);
                        mSettings.ProductSet = AppSettingsBasic<QBData>.Default.DefaultProductSet;
                    }
                }

                xRefreshSettings(true);
                xRefreshProductSets();
            }
        }



        //If not called by the panels/loops view, it should also refresh loops
        private void event_OnStructureChange(object sender)
        {
            // Any change also runs the missing-product cleanup and updates every view given the
            // document.
            xRefreshSettings(!(sender is IUCPanelsLoops));
        }



        private void event_OnCalculationRequired(object sender)
        {
            // Results are recalculated before the products view refreshes its calculated columns.
            ucResults.UpdateResults();
            ucProducts.RefreshCalcuations();
        }



        /// <summary>
        /// Only the affected loop is refreshed in the products view. The panels/loops view is
        /// skipped when it raised the event, and the results are then updated.
        /// </summary>
        private void event_OnLoopStructureChange(object sender, QuoteSettings.PanelLoopLocation location, Lorletor.SI.LoopCalculator.OrderProduct[] changedProds)
        {
            ucProducts.RefreshLoop(location, changedProds);
            if (!(sender is IUCPanelsLoops))
                ucPanelsLoops.RefreshLoop(location, changedProds);
            ucResults.UpdateResults();
        }



        private void ucProducts_OnAddPanel(object sender, object param)
        {
            // The loops tab is selected first so the new panel is added in the view the user is
            // looking at. A param that is not an OrderProduct reaches AddPanel as null.
            tabMain.SelectedTab = tabLoops;
            ucPanelsLoops.AddPanel(param as Lorletor.SI.LoopCalculator.OrderProduct);
        }

        #endregion

        /// <summary>
        /// Acts only on an unchecked set item. Confirmation is asked only if the document already
        /// contains products; then the set is activated and all views are rebuilt.
        /// </summary>
        private void productSetToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var item = sender as ToolStripMenuItem;
            if (item.CheckState != CheckState.Checked && item != null && item.Tag is string)
            {
                if (mSettings != null)
                {
                    if (mSettings.Products.Count > 0)
                    {
                        if (!xContinueProductSetChange())
                        {
                            return;
                        }
                    }

                }                
                Program.sActivateProductSet(this, item.Tag as string);

                if (mSettings != null)
                {
                    // The document records the default set as it stands after activation.
                    mSettings.ProductSet = AppSettingsBasic<QBData>.Default.DefaultProductSet;
                }
                xRefreshSettings(true);
                xRefreshProductSets();
            }
        }

        /// <summary>
        /// mDisposer is disposed whether or not disposing is true, after the designer components.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(disposing && components != null)
            {
                components.Dispose();
            }
            mDisposer.Dispose();
            base.Dispose(disposing);
        }
    }


}
