/*
 * Base for checks on one device: stores the device given at construction and returns it as
 * Component.
 */
namespace Lorletor.Panel.ConfigTransfer.UK
{
	public abstract class CheckDevice : CheckBase
	{
		protected PanelConfig.Device device;

		public abstract void PerformCheck(bool deMode);

		protected CheckDevice(PanelConfig.Device d)
		{
			this.device = d;
		}

		public override object Component
		{
			get
			{
				return this.device;
			}
		}
	}
}
