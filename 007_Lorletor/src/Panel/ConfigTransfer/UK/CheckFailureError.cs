/*
 * Message-less exception that checks throw to report an error-level failure.
 */
namespace Lorletor.Panel.ConfigTransfer.UK
{
	public class CheckFailureError : System.Exception
	{
		public CheckFailureError()
		{
		}
	}
}
