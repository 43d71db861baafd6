/*
 * Base for checks on one panel: stores the panel given at construction and returns it as
 * Component.
 */
namespace Lorletor.Panel.ConfigTransfer.UK
{
	public abstract class CheckPanel : CheckBase
	{
		protected PanelConfig.Panel panel;

		public abstract void PerformCheck(bool deMode);

		protected CheckPanel(PanelConfig.Panel p)
		{
			this.panel = p;
		}

		public override object Component
		{
			get
			{
				return this.panel;
			}
		}
	}
}
