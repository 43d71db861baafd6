/*
 * Base for checks on one zone: stores the zone given at construction and returns it as Component.
 */
namespace Lorletor.Panel.ConfigTransfer.UK
{
	public abstract class CheckZone : CheckBase
	{
		protected PanelConfig.Zone zone;

		public abstract void PerformCheck(bool deMode);

		protected CheckZone(PanelConfig.Zone z)
		{
			this.zone = z;
		}

		public override object Component
		{
			get
			{
				return this.zone;
			}
		}
	}
}
