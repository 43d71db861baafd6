/*
 * Errors when any panel output lists more than 8 source addresses, so 8 passes and 9 fails. deMode
 * is ignored.
 */
namespace Lorletor.Panel.ConfigTransfer.UK
{
	public class PanelOutputSources : CheckPanel
	{
		public PanelOutputSources(PanelConfig.Panel p)
			: base(p)
		{
		}

		public override void PerformCheck(bool deMode)
		{
			foreach (PanelConfig.Panel.PanelOutput o in panel.Outputs.Values)
			{
				if (o.Addresses.Count > 8)
				{
					throw new CheckFailureError();
				}
			}
		}

		public override string Message
		{
			get { return Lorletor.Panel.ConfigTransfer.UK.Properties.CheckMessages.SourceListSize; }
		}
	}
}
