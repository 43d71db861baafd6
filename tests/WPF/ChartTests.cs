/*
 * Drives a Chart through its public methods and through the protected mouse handlers of its first
 * child control, which are invoked by reflection. Each test then checks either the clamped points
 * or the range the chart reports through RangeSelected or TimesSelected. A test that needs real
 * layout docks the chart in a borderless form placed at the screen origin and moves the real
 * cursor before each mouse event.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Lorletor.Charting;
using Xunit;

namespace Dallatia.Tests.WPF
{
    [Collection("WinForms")]
    public class ChartTests
    {
        /// <summary>
        /// Sends a one-click event at position 0,0, so any test that depends on where the button is
        /// released must set Cursor.Position before calling this.
        /// </summary>
        private static void xMouseUp(Chart chart, MouseButtons button)
        {
            // The chart's PictureBox raises MouseUp through its own wiring, as a real click would.
            Control pb = chart.Controls[0];
            typeof(Control).GetMethod("OnMouseUp", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(pb, new object[] { new MouseEventArgs(button, 1, 0, 0, 0) });
        }

        [Fact]
        public void AddValue_ClampsThePointIntoTheAxisRange()
        {
            using (var chart = new Chart())
            {
                // The point 150,-20 lies outside both axes, so x is expected to clamp to 100 and y
                // to -10.
                chart.SetAxisSize(0, 100, -10, 10);
                int line = chart.AddDataLine("RSSI", Color.Red, 2, Chart.LINETYPE.NORMAL);
                var point = new Chart.GraphPointValue(150, -20);

                // The assertions read point after the call, so the clamp is expected on the passed
                // object itself.
                chart.AddValue(line, point);

                Assert.Equal(100f, point.X);
                Assert.Equal(-10f, point.Y);
            }
        }

        [Fact]
        public void AddTimeValue_NeedsTimeMode()
        {
            using (var chart = new Chart())
            {
                // No time axis is ever set on this chart, so adding a GraphPointTime must fail.
                // Assert.Throws<Exception> passes only for exactly Exception, not for a subclass.
                int line = chart.AddDataLine("A", Color.Red, 2, Chart.LINETYPE.HexValue);
                Assert.Throws<Exception>(() => chart.AddValue(line, new Chart.GraphPointTime(DateTime.Now, 1)));
            }
        }

        [Fact]
        public void RightClick_AsksForTheWindowWidenedByHalfEachSide()
        {
            using (var chart = new Chart())
            {
                float low = 0, high = 0;
                chart.RangeSelected += (s, e) => { low = s; high = e; };
                // The window 10..30 is 20 wide, so half a width on each side gives the expected
                // 0..40.
                chart.SetAxisSize(10, 30, 0, 1);

                xMouseUp(chart, MouseButtons.Right);

                Assert.Equal(0f, low);
                Assert.Equal(40f, high);
            }
        }

        [Fact]
        public void Dragging_AsksForTheRangeUnderTheMouse()
        {
            // A borderless form at the origin keeps client and screen coordinates a fixed offset
            // apart, and Show plus DoEvents lets the chart lay out before any pixel is used.
            using (var form = new Form { StartPosition = FormStartPosition.Manual, Location = new Point(0, 0), ClientSize = new Size(600, 400), FormBorderStyle = FormBorderStyle.None })
            using (var chart = new Chart { Dock = DockStyle.Fill })
            {
                form.Controls.Add(chart);
                form.Show();
                Application.DoEvents();
                float low = 0, high = 0;
                chart.RangeSelected += (s, e) => { low = s; high = e; };
                chart.SetAxisSize(10, 30, 0, 1);
                chart.UpdateAndRedraw();
                Control pb = chart.Controls[0];

                // The axis runs from x 80 to 520, so 190 is a quarter along (15) and 410 three
                // quarters (25).
                Cursor.Position = pb.PointToScreen(new Point(190, 200));
                Application.DoEvents();
                // The mouse-down carries 190,200 as well as the cursor being there, so the start
                // of the drag agrees with either source.
                typeof(Control).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(pb, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 190, 200, 0) });
                Cursor.Position = pb.PointToScreen(new Point(410, 200));
                Application.DoEvents();
                // The release event carries 0,0, so the expected end of 25 can only come from the
                // cursor at 410.
                xMouseUp(chart, MouseButtons.Left);

                Assert.Equal(15f, low);
                Assert.Equal(25f, high);
            }
        }

        [Fact]
        public void RightClick_InTimeModeClampsToTheHighestTime()
        {
            using (var chart = new Chart())
            {
                DateTime start = DateTime.MinValue, end = DateTime.MinValue;
                chart.TimesSelected += (s, e) => { start = s; end = e; };
                // The window 23:00..23:40 is 40 minutes wide, so widening it gives 22:40 to 00:20
                // on the next day. That end is expected to come back as Chart.HIGHEST_TIME
                // instead.
                chart.SetAxisSize(new DateTime(2100, 12, 31, 23, 0, 0), new DateTime(2100, 12, 31, 23, 40, 0), 0, 1);

                xMouseUp(chart, MouseButtons.Right);

                Assert.Equal(new DateTime(2100, 12, 31, 22, 40, 0), start);
                Assert.Equal(Chart.HIGHEST_TIME, end);
            }
        }
    }
}
