/*
 * Runs a short task inside DlgThreadTask's modal dialog and checks that the dialog closes by
 * itself with OK and that the task records success.
 */
using System.Windows.Forms;
using Lorletor.Utils;
using Xunit;

namespace Dallatia.Tests.Utils
{
    public class DlgThreadTaskTests
    {
        [Fact]
        public void Dialog_RunsTheTaskAndClosesWithOK()
        {
            using (var task = new SimpleTask("dialog", (ctrl, p) =>
            {
                ctrl.StartFirstStage(2, 1);
                ctrl.RecordDone("Step one", true);
                ctrl.StartNextStep();
            }))
            using (var dlg = new DlgThreadTask("Title", null, task, false))
            {
                // ShowDialog blocks until the dialog closes; no button is clicked, so OK has to
                // come from the finished task.
                Assert.Equal(DialogResult.OK, dlg.ShowDialog());
                Assert.Equal(true, task.Result.SuccessResult);
            }
        }
    }
}
