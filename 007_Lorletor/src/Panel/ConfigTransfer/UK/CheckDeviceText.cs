/*
 * Errors when the device's Text is longer than 25 characters, so 25 passes and 26 fails. deMode is
 * ignored.
 */
namespace Lorletor.Panel.ConfigTransfer.UK
{
	public class CheckDeviceText : CheckDevice
	{
		public CheckDeviceText(PanelConfig.Device d) : base(d)
		{
		}

		public override void PerformCheck(bool deMode)
		{
			if (device.Text.Length > 25)
			{
				throw new CheckFailureError();
			}
		}

		public override string Message
		{
			get { return Lorletor.Panel.ConfigTransfer.UK.Properties.CheckMessages.TextTooLong; }
		}
	}
}
