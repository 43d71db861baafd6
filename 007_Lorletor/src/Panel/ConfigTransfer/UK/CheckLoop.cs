/*
 * Base for checks on one loop: stores the loop given at construction and returns it as Component.
 */
namespace Lorletor.Panel.ConfigTransfer.UK
{
	public abstract class CheckLoop : CheckBase
	{
		protected PanelConfig.Loop loop;

		public abstract void PerformCheck(bool deMode);

		protected CheckLoop(PanelConfig.Loop l)
		{
			this.loop = l;
		}

		public override object Component
		{
			get
			{
				return this.loop;
			}
		}
	}
}
