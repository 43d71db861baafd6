using System.Windows.Controls;

namespace Lorletor.WPF.EditTree
{
    public partial class UCMessage : UserControl, IAttachableView
    {
        /// <summary>
        /// Message to display
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// The text does not depend on any unit, so Reattach leaves it unchanged.
        /// </summary>
        public UCMessage(string message)
        {
            this.Message = message;
            this.InitializeComponent();

            // Message raises no change notification, so the text comes from the value set in the
            // constructor.
            this.DataContext = this;
        }

        /// <summary>
        /// Pass to another record
        /// </summary>
        /// <param name="unit">Record</param>
        public void Reattach(TreeUnit unit) { }
    }
}
