/*
 * A Mutation that renames panels: it sets TypeName to NewName on any Panel whose TypeID equals
 * TargetID, and ignores everything else.
 */
using Lorletor.Utils;

namespace Lorletor.Panels.Common
{
	public class PanelMutation : Mutation
	{
		public int TargetID { get; }
		public string NewName { get; }

		public PanelMutation(int targetId, string newName)
		{
			TargetID = targetId;
			NewName = newName;
		}

		public override void ApplyTo(object item)
		{
			var panel = item as Panel;
			if(panel == null)
				return;
			if(panel.TypeID == TargetID)
				panel.TypeName = NewName;

		}
	}
}
