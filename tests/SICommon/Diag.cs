using System.Linq;
using System.Windows.Forms;
using Lorletor.Panels.FireAll;
using Lorletor.SI.Common;
using Lorletor.SI.Config;
using Lorletor.Utils;
using Xunit;
using Xunit.Abstractions;
namespace Dallatia.Tests.SICommon
{
    [Collection("SICommon windows")]
    public class DiagTests
    {
        private readonly ITestOutputHelper o;
        public DiagTests(ITestOutputHelper o) { this.o = o; Reflection.InitReflection(System.AppDomain.CurrentDomain.BaseDirectory); }
        void check(string w) { try { new SISettings(); o.WriteLine(w + ": settings ok"); } catch (System.Exception e) { o.WriteLine(w + ": POISONED"); } }
        [Fact]
        public void Diag()
        {
            int step = int.Parse(System.Environment.GetEnvironmentVariable("DIAG_STEP"));
            var loop = new SISettings.FireLoop { Number = 1 };
            var root = new TestUnit(null, new ActionHandler { OnZonesChanged = u => { } });
            var panelUnit = new TestPanelUnit(root, new SISettings.FirePanel(), new CF2000());
            using (var form = new Form { Width = 800, Height = 600 })
            {
                var uc = new UCLoop(form, panelUnit, panelUnit, 1, 2, "Loop 1", null, panelUnit.Settings, loop, null,
                    null, "Zone", true, false, null, null, null, null, null, null, null);
                uc.Dock = DockStyle.Fill; form.Controls.Add(uc); form.Show(); Application.DoEvents();
                var grid = (UCImageGrid)uc.Controls.Find("ucImageGrid", true)[0];
                if (step >= 1) ((Button)uc.Controls.Find("btAdd", true).Single()).PerformClick();
                if (step >= 2) grid.Selected = new UCImageGrid.Cell[] { grid.GetCell(2), grid.GetCell(3) };
                if (step >= 3) grid.GetCell(2).OnMouseKey(grid, System.Drawing.Point.Empty, MouseButtons.Left);
                check("end " + step);
            }
        }
    }
}
