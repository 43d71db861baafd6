using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Lorletor.SI.Common;
using Xunit;

namespace Dallatia.Tests.SICommon
{
    /// <summary>
    /// Tests in one xUnit collection run one at a time, so the forms shown here never overlap with
    /// those of the loop view tests.
    /// </summary>
    [Collection("SICommon windows")]
    public class ActionHandlerTests
    {
        [Fact]
        public void UnitRequestsReachTheHandlerItsParentHadAndItsClone()
        {
            var calls = new List<string>();
            var handler = new ActionHandler
            {
                OnRefreshChildrenReq = u => calls.Add("children " + u.Title),
                OnDeviceSizeViewChange = (u, size) => calls.Add("size " + size),
                OnZonesChanged = u => calls.Add("zones"),
                OnSelectUnit = (id, sub) => id == null ? (object)"not a unit" : new TestUnit(null, null),
                OnGetSettings = () => null,
            };
            var parent = new TestUnit(null, handler);
            var child = new TestUnit(parent) { AutoRefresh = true };
            // The child keeps the handler it copied when it was made.
            parent.Handler = new ActionHandler();

            child.RefreshChildrenReq();
            child.DeviceSizeViewChange(1);
            child.NotifyZonesChanged();
            // The child's AutoRefresh makes its zone change ask for a child refresh. The parent's
            // replaced handler has no delegates and its AutoRefresh is false, so it adds nothing
            // to the calls.
            child.HandleZonesChanged();
            parent.HandleZonesChanged();
            Assert.Equal(new[] { "children test unit", "size 1", "zones", "children test unit" }, calls);
            Assert.IsType<TestUnit>(child.SelectUnit(new Lorletor.SI.Config.SISettings(), null));
            // OnSelectUnit answers a string for a null id. The null expected here shows that a
            // result that is not a unit comes back as null.
            Assert.Null(child.SelectUnit(null, null));
            // No delegate is set for this request, and the expected answer is false.
            Assert.False(child.TransferSendRequired(null));

            var clone = (ActionHandler)handler.Clone();
            // The clone holds the same delegate instances, not copies, so a unit built on it
            // reaches the same list.
            Assert.Same(handler.OnRefreshChildrenReq, clone.OnRefreshChildrenReq);
            Assert.Same(handler.OnGetSettings, clone.OnGetSettings);
            new TestUnit(null, clone).DeviceSizeViewChange(0);
            Assert.Equal("size 0", calls.Last());
        }

        [Fact]
        public void PopupOffersAddDeleteAndRetrieveTaggedWithTheUnitAndDispatchesThem()
        {
            var clicked = new List<object>();
            EventHandler record = (s, e) => clicked.Add(((ToolStripItem)s).Tag);
            var handler = new ActionHandler { OnAdd = record, OnDelete = record, OnRetrieve = record };
            var parent = new TestUnit(null, handler) { Delete = true };
            var extra = new ToolStripMenuItem("extra");
            var unit = new TestUnit(parent) { Add = true, Retrieve = true, Extra = new ToolStripItem[] { extra } };

            using (var form = new Form())
            {
                form.Show();
                unit.ShowPopup(form, unit, form, Point.Empty);
                ToolStrip menu = extra.Owner;
                try
                {
                    ToolStripItem[] items = menu.Items.Cast<ToolStripItem>().ToArray();
                    Assert.Equal(new[] { "Add", "Delete", "-", "Retrieve", "-", "extra" },
                        items.Select(i => i is ToolStripSeparator ? "-" : i.Text));
                    Assert.Same(unit, extra.Tag);
                    items[0].PerformClick();
                    items[1].PerformClick();
                    items[3].PerformClick();
                    Assert.Equal(new object[] { unit, unit, unit }, clicked);
                }
                finally
                {
                    menu.Dispose();
                }
            }
        }
    }
}
