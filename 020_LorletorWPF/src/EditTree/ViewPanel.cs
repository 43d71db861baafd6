/*
 * Pairs a unit with the view showing it, so reattaching updates Unit and passes the new unit on to
 * the wrapped view.
 */
using System.Windows.Markup;

namespace Lorletor.WPF.EditTree
{
    public class ViewPanel : IAttachableView
    {
        public TreeUnit Unit { get; private set; }
        public IAttachableView View { get; set; }

        public ViewPanel(TreeUnit unit, IAttachableView view)
        {
            this.Unit = unit;
            this.View = view;
        }

        public void Reattach(TreeUnit unit)
        {
            this.Unit = unit;
            this.View.Reattach(unit);
        }
    }
}
