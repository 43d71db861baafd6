/*
 * Message-less exception that checks throw to report a warning-level failure.
 */
namespace Lorletor.Panel.ConfigTransfer.UK
{
	public class CheckFailureWarning : System.Exception
	{
		public CheckFailureWarning()
		{
		}
	}
}
