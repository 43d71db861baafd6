/*
 * Errors when the zone Name is longer than 25 characters, so 25 passes and 26 fails. deMode is
 * ignored.
 */
namespace Lorletor.Panel.ConfigTransfer.UK
{
	public class CheckZoneText : CheckZone
	{
		public CheckZoneText(PanelConfig.Zone z) : base(z)
		{
		}

		public override void PerformCheck(bool deMode)
		{
			if (zone.Name.Length > 25)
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
