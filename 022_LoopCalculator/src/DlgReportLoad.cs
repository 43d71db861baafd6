using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Lorletor.Reporting;
using Lorletor.SI.LoopCalculator;
using Lorletor.Utils;

namespace LoopCalculator
{
    /// <summary>
    /// Writes the Load Report (the calculated results) and the Product Report (the quote's
    /// products) as HTML through the report XSLTs in the Reports folder beside the program. The
    /// dialog shows while a report is being made; the finished file is then opened with the
    /// program the system holds for it.
    /// </summary>
    public partial class DlgReportLoad : Form
    {
        public const string LOAD_REPORT_XSLT = "loadreport.xslt";
        public const string PRODUCT_REPORT_XSLT = "productreport.xslt";

        private readonly Action mGenerate;

        /// <summary>
        /// The failure of the generation, or null when it succeeded.
        /// </summary>
        public Exception Error { get; private set; }

        public DlgReportLoad(string title, Action generate)
        {
            InitializeComponent();
            Text = title;
            lblMessage.Text = Properties.Resources.GeneratingReport;
            mGenerate = generate;
        }

        private void DlgReportLoad_Shown(object sender, EventArgs e)
        {
            Refresh();
            try
            {
                mGenerate();
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                Error = ex;
                DialogResult = DialogResult.Abort;
            }
            Close();
        }

        /// <summary>
        /// The XSLT of a report, looked for in the Reports folder next to the program.
        /// </summary>
        public static string sGetXSLTPath(string fileName)
        {
            return Files.sGenerateLocalPath(Path.Combine("Reports", fileName));
        }

        /// <summary>
        /// Collects the results shown in the results pane, one entry per calculated panel, and the
        /// site details of the quote.
        /// </summary>
        public static CalcResultData sBuildCalcData(UCResults results, QuoteSettings settings)
        {
            var panels = new List<CalcResultData.PanelResult>();
            for (int i = 0; i < results.PanelSets.Count; ++i)
            {
                UCResults.PanelSet set = results.PanelSets[i];
                // The results pane holds one set per quote panel, in the same order, when every
                // panel resolved to a product and a panel type.
                QuoteSettings.Panel panel = settings.Panels.Count == results.PanelSets.Count ? settings.Panels[i] : null;
                OrderProduct prod = null;
                if (panel != null)
                    Program.ProductsByID.TryGetValue(panel.ID, out prod);

                panels.Add(new CalcResultData.PanelResult
                {
                    Address = panel?.Number ?? i + 1,
                    Name = set.Panel.Title,
                    PanelIDAndName = prod?.ProductIDAndFullName ?? panel?.ID ?? string.Empty,
                    PanelBase = set.Panel.PanelSettings,
                    Panel = set.Panel,
                    Loops = set.Loops.ToArray()
                });
            }

            var data = new CalcResultData();
            data.BuildData(panels);
            data.Site.Name = settings.Setup.Name;
            data.Site.Text = settings.Setup.Name;
            data.Site.Address1 = settings.Customer.Address1;
            data.Site.Address2 = settings.Customer.Address2;
            data.Site.Address3 = settings.Customer.Address3;
            data.Site.PostCode = settings.Customer.PostCode;
            data.Site.Country = settings.Customer.Country;
            data.Site.Telephone = settings.Customer.Tele;
            data.Site.Fax = settings.Customer.Fax;
            data.Site.Email = settings.Customer.Email;
            data.Site.CommentsReport = settings.Setup.Comments;
            return data;
        }

        public static void sShowCalcReport(Form parent, UCResults results, QuoteSettings settings)
        {
            xShowReport(parent, Properties.Resources.LoadReportTitle, "LoadReport.html", path =>
            {
                results.UpdateResults();
                var ps = new ReportParams();
                ps["ReportTitle"] = Properties.Resources.LoadReportTitle;
                LoopCalcReport.Generate(sGetXSLTPath(LOAD_REPORT_XSLT), sBuildCalcData(results, settings), ps,
                    Program.sBranding?.CompanyLogoBig, path);
            });
        }

        public static void sShowProductReport(Form parent, QuoteSettings settings)
        {
            xShowReport(parent, Properties.Resources.ProductReportTitle, "ProductReport.html", path =>
            {
                settings.UpdateProductDescriptions(Program.ProductsByID);
                var data = new ProductData();
                data.BuildData(settings);
                var ps = new ReportParams();
                ps["ReportTitle"] = Properties.Resources.ProductReportTitle;
                ProductReport.Generate(sGetXSLTPath(PRODUCT_REPORT_XSLT), data, ps, Program.sBranding?.CompanyLogoBig, path);
            });
        }

        /// <summary>
        /// Asks where to write the report, makes it while this dialog shows, then opens it.
        /// </summary>
        private static void xShowReport(Form parent, string title, string defaultName, Action<string> generate)
        {
            string path;
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.Filter = Properties.Resources.ReportFileFilter;
                dlg.FileName = defaultName;
                dlg.Title = title;
                if (dlg.ShowDialog(parent) != DialogResult.OK)
                    return;
                path = dlg.FileName;
            }

            using (var dlg = new DlgReportLoad(title, () => generate(path)))
            {
                dlg.ShowDialog(parent);
                if (dlg.Error != null)
                {
                    DlgMain.sPrintError(parent, dlg.Error);
                    return;
                }
            }

            try
            {
                using (var process = Process.Start(path))
                {
                    process?.Close();
                }
            }
            catch (Exception ex)
            {
                DlgMain.sPrintError(parent, ex);
            }
        }
    }
}
