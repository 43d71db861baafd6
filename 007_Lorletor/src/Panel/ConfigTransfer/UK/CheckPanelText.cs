/*
 * Errors when the panel Name is longer than 25 characters, so 25 passes and 26 fails. deMode is
 * ignored.
 */
namespace Lorletor.Panel.ConfigTransfer.UK
{
	public class CheckPanelText : CheckPanel
	{
		public CheckPanelText(PanelConfig.Panel p) : base(p)
		{
		}

		public override void PerformCheck(bool deMode)
		{
			if (panel.Name.Length > 25)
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
