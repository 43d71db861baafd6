/*
 * Abstract root of all checks: each exposes its checked object and message text.
 */
namespace Lorletor.Panel.ConfigTransfer.UK
{
	public abstract class CheckBase
	{
		public abstract object Component { get; }

		public abstract string Message { get; }
	}
}
