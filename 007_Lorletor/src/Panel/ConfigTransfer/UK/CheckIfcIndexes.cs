/*
 * Requires the panel's IFC keys to run from 0 to Count-1 with no gaps.
 */
namespace Lorletor.Panel.ConfigTransfer.UK
{
    public class CheckIfcIndexes : CheckPanel
    {
        public CheckIfcIndexes(PanelConfig.Panel p)
			: base(p)
		{
		}

		public override void PerformCheck(bool deMode)
		{
                // Keys {0,1,3} give Count 3, so index 2 is missing and an error is thrown. An
                // empty collection passes.
                for (byte i = 0; i < panel.IFCs.Count; i++)
                {
                    if (!panel.IFCs.ContainsKey(i))
                    {
                        throw new CheckFailureError();
                    }
                }
		}

		public override string Message
		{
            get { return Lorletor.Panel.ConfigTransfer.UK.Properties.CheckMessages.IfcIndexesInvalid; }
        }
	}
}
