using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Xml;
using Lorletor.Panel.ConfigTransfer.UK;
using Lorletor.Reports.XML;
using Lorletor.Utils;
using Database = Lorletor.Panel.ConfigTransfer.UK.Database;
using Xunit;

namespace Dallatia.Tests.OldGen
{
    public class XmlReportTests : IDisposable
    {
        private readonly string mDir = Path.Combine(Path.GetTempPath(), "oldgen-" + Guid.NewGuid().ToString("N"));

        public XmlReportTests()
        {
            Directory.CreateDirectory(mDir);
            // The Devices function lists device classes found by this scan, such as type 1, the
            // optical detector.
            Reflection.InitReflection(AppDomain.CurrentDomain.BaseDirectory);
            Cultures.InitCultures();
        }

        public void Dispose()
        {
            Directory.Delete(mDir, true);
        }

        /// <summary>
        /// The indexer throws for a name not in Values, so every bind name a template uses must be
        /// set. AddParam ignores parameters.
        /// </summary>
        private class Binder : ReportDataTemplate.BindSource
        {
            public readonly Dictionary<string, object> Values = new Dictionary<string, object>();
            public object this[string name] => Values[name];
            public List<string> AllKeys => new List<string>(Values.Keys);
            public void AddParam(ReportDataTemplate.Parameter p) { }
        }

        [Fact]
        public void ReportFromATemplateHoldsTheSelectedRowsAndTheInheritedDeviceList()
        {
            // panels.xml overrides the base's Panels select by name. The base's "Ignored" element
            // must therefore not appear, while its Devices function is kept.
            File.WriteAllText(Path.Combine(mDir, "base.xml"),
                @"<ReportDataTemplate>
                    <Selects>
                      <Function name=""Devices"" element=""Device"" call=""FireDeviceDetails"" />
                      <Select name=""Panels"" element=""Ignored"" SQL=""SELECT Name FROM tblPanel"" />
                    </Selects>
                  </ReportDataTemplate>");
            // The bind named "from" takes binder.Values["from"] for the query's ? mark.
            File.WriteAllText(Path.Combine(mDir, "panels.xml"),
                @"<ReportDataTemplate inherit=""base"">
                    <Selects>
                      <Select name=""Panels"" element=""Panel"" SQL=""SELECT Name, Address FROM tblPanel WHERE Address &gt;= ? ORDER BY Address"">
                        <Binds><Bind name=""from"" bind=""0"" /></Binds>
                      </Select>
                    </Selects>
                  </ReportDataTemplate>");

            string path = Path.Combine(mDir, "site.sdf");
            XmlDocument report = new XmlDocument();
            using (IDbConnection db = Database.CreateNew(path, false)) {
                // The panels are inserted out of order, so only ORDER BY can put them in order.
                // from = 2 leaves out panel 1.
                foreach (int address in new[] { 3, 1, 2 }) {
                    using (IDbCommand cmd = Database.createCommand("INSERT INTO tblPanel(SiteID, PanelTypeID, Name, Address) VALUES(1, 1, ?, ?)", db)) {
                        Database.addParameter(cmd, "name", "Panel " + address);
                        Database.addParameter(cmd, "addr", address);
                        cmd.ExecuteNonQuery();
                    }
                }
                Binder binder = new Binder();
                binder.Values["from"] = 2;
                using (MemoryStream s = new MemoryStream()) {
                    ReportDataTemplate.Load(Path.Combine(mDir, "panels.xml")).Build(db, null, binder, s, null);
                    // Rewound so the XML is read from the start.
                    s.Position = 0;
                    report.Load(s);
                }
            }

            XmlNodeList panels = report.SelectNodes("/Report/Panels/Panel");
            Assert.Equal(2, panels.Count);
            Assert.Equal("Panel 2", panels[0]["Name"].InnerText);
            Assert.Equal("3", panels[1]["Address"].InnerText);
            XmlNode optical = report.SelectSingleNode("/Report/Devices/Device[id='1']");
            Assert.Equal("Optical Detector", optical["name"].InnerText);
            Assert.Equal("FireDevice", optical["basetype"].InnerText);
        }
    }
}
