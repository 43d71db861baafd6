namespace Lorletor.WPF
{
	/// <summary>
	/// A view that checks its own input before it is accepted; Validate throws with a message for
	/// the user when something is wrong.
	/// </summary>
	public interface ISettingsValidate
	{
		void Validate();
	}
}
