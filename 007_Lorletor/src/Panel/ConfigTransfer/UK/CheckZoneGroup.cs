/*
 * Base for checks on one zone group: stores the group given at construction and returns it as
 * Component for subclasses' PerformCheck.
 */
namespace Lorletor.Panel.ConfigTransfer.UK
{
	public abstract class CheckZoneGroup : CheckBase
	{
		protected PanelConfig.ZoneGroup zoneGroup;

		public abstract void PerformCheck(bool deMode);

		protected CheckZoneGroup(PanelConfig.ZoneGroup z)
		{
			this.zoneGroup = z;
		}

		public override object Component
		{
			get
			{
				return this.zoneGroup;
			}
		}
	}
}
