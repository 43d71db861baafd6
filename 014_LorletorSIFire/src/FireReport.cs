/*
 * Builds a printable report for one fire site, in one of three layouts: overview, device list or
 * loop calculation. The constructor stores the site and an optional panel, loop and zone selection
 * and sets the report title. PreProcess hands this report and that selection to a dialog.
 * xPreGenerate then fills either the site report data or the loop-calculation data according to
 * mType. XSLTData and XSLTPath switch on the same mType, so the stylesheet always matches the data
 * object it is given.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Lorletor.Panels.Common;
using Lorletor.Panels.FireAll;
using SISettings = Lorletor.SI.Config.SISettings;
using Lorletor.SI.LoopCalculator;
using Lorletor.Utils;
using System.IO;
using Lorletor.Reporting;

namespace Lorletor.SI.Fire
{
    public class FireReport : Common.UnitReport
    {
        #region Constants
        /// <summary>
        /// mType is never assigned in the constructor, so a new report starts as Overview (0) until
        /// SetType is called.
        /// </summary>
        public enum TYPE { Overview = 0, Device = 1, LoopCalc = 2, }
        #endregion

        #region Fields
        private readonly SISettings.FireSite mSite;
        private readonly FireReportData mData;
        private readonly CalcResultData mDataLC;

        /// <summary>
        /// A null selection means that level was not chosen; xNameReport falls back to a broader
        /// title and xFillLCData skips panel calculation.
        /// </summary>
        private int? mSelectPanel;
        private int? mSelectLoop;
        private int? mSelectCombinedZone;
        private TYPE mType;
        #endregion

        #region Properties

        public override ReportData XSLTData
        {
            get
            {
                // Overview and Device share the same site data object; only LoopCalc uses the
                // calculation results.
                if (mType != TYPE.LoopCalc)
                {
                    return mData;
                }
                return mDataLC;
            }
        }

        public override string XSLTPath
        {
            get
            {
                string filename;

                switch (mType)
                {
                    case TYPE.Overview: filename = "overview"; break;
                    case TYPE.Device: filename = "devices"; break;
                    case TYPE.LoopCalc: filename = "loopcalc"; break;
                    // Reached only by a TYPE value cast from an undefined integer.
                    default:
                        throw new NotImplementedException("unknown report TYPE.");
                }

                // For example, Device gives "devices", combined into the FireReports folder as
                // devices.xslt.
                return sGenXLSTPath(filename);
            }
        }

        public override string Name { get { return mData.ReportName; } }
        #endregion

        #region XML & Creation methods

        /// <summary>
        /// Any value other than Device or LoopCalc, including undefined ones, yields the overview
        /// text.
        /// </summary>
        public static string sToString(TYPE type)
        {
            switch (type)
            {
                case TYPE.Device: return Properties.Resources.DevicesReport;
                case TYPE.LoopCalc: return Properties.Resources.LoopCalculatorReport;
                default: return Properties.Resources.OverviewReport;
            }
        }

        public static string sGenXLSTPath(string filename)
        {
            return Path.Combine("FireReports", filename + ".xslt");
        }
        #endregion

        #region CTOR

        /// <summary>
        /// The initial title comes from the selection alone, because mType is still Overview at
        /// this point.
        /// </summary>
        public FireReport(SISettings.FireSite site, int? selectPanel, int? selectLoop, int? selectCombinedZone = null)
        {
            mSite = site;

            mData = new FireReportData(Properties.Resources.SiteReport);
            mData.Site = site;
            mDataLC = new CalcResultData();

            mSelectPanel = selectPanel;
            mSelectLoop = selectLoop;
            mSelectCombinedZone = selectCombinedZone;

            // Naming here gives Name a value before SetType or xPreGenerate runs.
            xNameReport();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Updates both the field used for titles and loop calculation and the string entry in
        /// mParams, so the two stay in step.
        /// </summary>
        public void SetOnlyPanel(int address)
        {
            mSelectPanel = address;
            mParams["onlypanel"] = address.ToString();
        }

        public void SetOnlyLoop(int loopNo)
        {
            mSelectLoop = loopNo;
            mParams["onlyloopno"] = loopNo.ToString();
        }

        public void SetOnlyZoneNo(int number)
        {
            mSelectCombinedZone = number;
            mParams["onlyzoneno"] = number.ToString();
        }

        public void SetDeviceType(int number)
        {
            mParams["onlydevicetype"] = number.ToString();
        }

        /// <summary>
        /// Booleans are stored lower-case, as "true" or "false". The title is recomputed because it
        /// depends on the type.
        /// </summary>
        public void SetType(TYPE type, bool loopDetails, bool zoneGroups)
        {
            mType = type;
            mParams["showloopdetails"] = loopDetails.ToString().ToLower();
            mParams["showzonegroups"] = zoneGroups.ToString().ToLower();
            xNameReport();
        }
        #endregion

        #region IReport

        public override bool PreProcess(Control parentForm)
        {
            // The dialog gets this report, so it can act on it. The using block disposes the
            // dialog whether it is cancelled or accepted.
            using (var dlg = new DlgFireReport(this, mData.Site, mSelectPanel, mSelectLoop, mSelectCombinedZone))
            {
                if (dlg.ShowDialog(parentForm) == DialogResult.Cancel)
                {
                    return false;
                }
                return true;
            }
        }
        #endregion

        private void xNameReport()
        {
            string title;
            switch (mType)
            {
                case TYPE.Device:
                case TYPE.LoopCalc:
                    title = sToString(mType);
                    break;
                default:
                    // Checks run from most to least specific. A zone set without a loop therefore
                    // produces a panel title, not a zone title.
                    if (mSelectPanel != null && mSelectLoop != null && mSelectCombinedZone != null)
                    {
                        title = Properties.Resources.ZoneReport;
                    }
                    else if (mSelectPanel != null && mSelectLoop != null)
                    {
                        title = Properties.Resources.LoopReport;
                    }
                    else if (mSelectPanel != null)
                    {
                        title = Translations.Format(Properties.Resources.PanelReport);
                    }
                    else
                    {
                        title = Properties.Resources.SiteReport;
                    }
                    break;
            }
            mData.ReportName = title;
        }

        private void xFillLCData()
        {
            #region SITE
            mDataLC.Site.Address1 = mSite.Address1;
            mDataLC.Site.Address2 = mSite.Address2;
            mDataLC.Site.Address3 = mSite.Address3;
            mDataLC.Site.CommentsReport = mSite.CommentsReport;
            mDataLC.Site.Email = mSite.Email;
            mDataLC.Site.Fax = mSite.Fax;
            mDataLC.Site.Name = mSite.Name;
            mDataLC.Site.PostCode = mSite.PostCode;
            mDataLC.Site.Telephone = mSite.Telephone;
            mDataLC.Site.Text = mSite.Name;
            #endregion

            #region PANEL
            // With no panel selected, only the site fields are filled and no panel results are
            // built.
            if (mSelectPanel.HasValue)
            {
                var panelCfg = mSite.FindPanel(mSelectPanel.Value);
                // An address with no matching panel leaves the calculation data holding site
                // details only.
                if (panelCfg == null)
                    return;

                var panelFactory = Panels.Common.Panel.sLoadPanel(typeof(FirePanel), panelCfg.TypeID, Devices.Common.Device.FAILACTION.UNKNOWN);

                using (var c = new PnlLoopCalc(panelFactory, mSite, panelCfg, false))
                {
                    // The calculator is activated before its loop and panel statistics are read
                    // below.
                    c.BecomeActive(null);

                    List<CalcResultData.PanelResult> data = new List<CalcResultData.PanelResult>();
                    var panelResult = new CalcResultData.PanelResult();
                    panelResult.Address = panelCfg.Address;
                    panelResult.Loops = c.LoopStats;
                    panelResult.Name = panelCfg.Text;
                    panelResult.Panel = c.PanelStats;
                    panelResult.PanelBase = c.PanelStats.PanelSettings;
                    panelResult.PanelIDAndName = c.PanelType.ProductIDAndFullName;

                    data.Add(panelResult);

                    // Results are built from a one-element list holding only the selected panel.
                    mDataLC.BuildData(mSite, data);
                }
            }
            #endregion
        }

        /// <summary>
        /// Runs before generation and picks which data object to fill. LoopCalc does not rename the
        /// report, so it keeps the title set by SetType. Other types recompute the title from the
        /// current selection before gathering data.
        /// </summary>
        protected override void xPreGenerate()
        {
            switch (mType)
            {
                case TYPE.LoopCalc:
                    xFillLCData();
                    break;

                default:
                    xNameReport();
                    mData.ObtainData();
                    break;
            }
        }
    }
}
