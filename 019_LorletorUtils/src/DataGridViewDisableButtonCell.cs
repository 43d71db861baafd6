/*
 * A grid button cell whose button can be hidden per cell. With VisableButton true (the default,
 * also carried over by Clone) the normal button is painted; with it false, Paint draws only the
 * background and border the grid asks for, so the cell looks empty.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Lorletor.Utils
{
    /// <summary>
    /// A button cell whose button can be hidden: hidden, the cell shows only its background.
    /// </summary>
    public class DataGridViewDisableButtonCell : DataGridViewButtonCell
    {
        public bool VisableButton { get; set; }

        public DataGridViewDisableButtonCell()
        {
            VisableButton = true;
        }

        public override object Clone()
        {
            // base.Clone builds a cell of this type but does not know the added property, so it is
            // copied here; otherwise copies would show their buttons again.
            var cell = (DataGridViewDisableButtonCell)base.Clone();
            cell.VisableButton = VisableButton;
            return cell;
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates elementState, object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle,
            DataGridViewPaintParts paintParts)
        {
            if (VisableButton)
            {
                base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value, formattedValue,
                    errorText, cellStyle, advancedBorderStyle, paintParts);
                return;
            }

            // Only background and border are painted; content, focus and error parts are skipped,
            // so no button face or text appears.
            if ((paintParts & DataGridViewPaintParts.Background) == DataGridViewPaintParts.Background)
            {
                // A selected row keeps its highlight colour even without a button.
                bool selected = (elementState & DataGridViewElementStates.Selected) != 0;
                using (var brush = new SolidBrush(selected ? cellStyle.SelectionBackColor : cellStyle.BackColor))
                {
                    graphics.FillRectangle(brush, cellBounds);
                }
            }
            if ((paintParts & DataGridViewPaintParts.Border) == DataGridViewPaintParts.Border)
            {
                PaintBorder(graphics, clipBounds, cellBounds, cellStyle, advancedBorderStyle);
            }
        }
    }
}
