using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;
using System.Windows.Forms;
using Lorletor.Charting;
using Xunit;

namespace Dallatia.Tests.WPF
{
    // The hover box shows each line's value under the mouse: HexValue lines as hex bytes of the
    // rounded value, other lines as the plain number. The text is only drawn, so the rendered
    // boxes are compared.
    [Collection("WinForms")]
    public class ChartHoverTests
    {
        private static byte[] xHoverImage(Chart.LINETYPE type, float value)
        {
            using (var form = new Form { StartPosition = FormStartPosition.Manual, Location = new Point(0, 0), ClientSize = new Size(600, 400), FormBorderStyle = FormBorderStyle.None })
            using (var chart = new Chart { Dock = DockStyle.Fill })
            {
                form.Controls.Add(chart);
                form.Show();
                Application.DoEvents();
                chart.SetAxisSize(0, 100, 0, 100000);
                int line = chart.AddDataLine("Value", Color.Red, 2, type);
                chart.AddValue(line, new Chart.GraphPointValue(0, value));
                chart.AddValue(line, new Chart.GraphPointValue(100, value));
                chart.UpdateAndRedraw();

                Control pb = chart.Controls[0];
                Cursor.Position = pb.PointToScreen(new Point(300, 200));
                Application.DoEvents();
                typeof(Control).GetMethod("OnMouseEnter", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(pb, new object[] { EventArgs.Empty });

                using (var ms = new System.IO.MemoryStream())
                {
                    ((PictureBox)pb).Image.Save(ms, ImageFormat.Bmp);
                    return ms.ToArray();
                }
            }
        }

        [Fact]
        public void HoverBox_HexLinesShowTheRoundedValueAndDecimalLinesTheNumber()
        {
            byte[] decimal255 = xHoverImage(Chart.LINETYPE.DecimalValue, 255f);

            // 255.25 rounds to 255, so a hex line shows "FF" for both.
            Assert.Equal(xHoverImage(Chart.LINETYPE.HexValue, 255f), xHoverImage(Chart.LINETYPE.HexValue, 255.25f));
            // A decimal line shows "255" and "255.25"; hex shows "FF", not "255".
            Assert.NotEqual(decimal255, xHoverImage(Chart.LINETYPE.DecimalValue, 255.25f));
            Assert.NotEqual(decimal255, xHoverImage(Chart.LINETYPE.HexValue, 255f));
        }
    }
}
