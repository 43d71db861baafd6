/*
 * Errors when a zone group holds no entries or more than 32. The message names the first group
 * that fails.
 */
namespace Lorletor.Panel.ConfigTransfer.UK
{
	public class ZoneGroupsLimit : CheckPanel
	{
		protected string mMessage = Lorletor.Panel.ConfigTransfer.UK.Properties.CheckMessages.ZoneGroupsLimit;


		public ZoneGroupsLimit(PanelConfig.Panel p)
			: base(p)
		{
		}

		public override void PerformCheck(bool deMode)
		{
			// A missing panel, a missing group collection or panel type 10 skips the check.
			if (this.panel == null)
				return;

			if (this.panel.ZoneGroups == null)
				return;

			if (this.panel.PanelTypeID == 10)
				return;

			foreach (PanelConfig.ZoneGroup zone in this.panel.ZoneGroups)
			{
				if ((zone.Entries.Count == 0) || (zone.Entries.Count > 32))
				{
					// This is set before the throw so that Message names the failing group. The
					// field keeps this text afterwards.
					mMessage = string.Format(Lorletor.Panel.ConfigTransfer.UK.Properties.CheckMessages.ZoneGroupsLimitNumber, zone.Number);
					throw new CheckFailureError();
				}
			}
		}

		public override string Message
		{
			get { return mMessage; }
		}
	}
}
