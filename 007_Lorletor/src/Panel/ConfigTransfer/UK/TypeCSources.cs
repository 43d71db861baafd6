/*
 * Warns about coincidence panel outputs that have no addresses.
 */
namespace Lorletor.Panel.ConfigTransfer.UK
{
	public class TypeCSources : CheckPanel
	{
		public TypeCSources(PanelConfig.Panel p) : base(p)
		{
        }

		public override void PerformCheck(bool deMode)
		{
			    // With deMode false the check passes, whatever the outputs hold.
			    if (!deMode)
				{
					return;
				}

				foreach (PanelConfig.Panel.PanelOutput o in panel.Outputs.Values)
				{
					if (o.Coincidence && o.Addresses.Count == 0)
					{
						throw new CheckFailureWarning();
					}
				}
		}

		public override string Message
		{
			get { return Lorletor.Panel.ConfigTransfer.UK.Properties.CheckMessages.TypeCEmpty; }
		}
	}
}
