namespace Lorletor.Panels.Common.XML
{
	/// <summary>
	/// The part of a panel or device an event or state concerns. Stored and parsed by name (see
	/// NetworkLog.LocationState), so renaming a member breaks reading saved data.
	/// </summary>
	public enum ASPECT
	{
		All,
		General,
		Partial,
		IO,
		FRE,
		FPE,
		ClassChange,
		AuxRelay,
		FaultRelay,
		Buzzer,
		Sounders,
		Delays,
		Outputs,
		AuxOutputs,
		Key,
		Card,
		System,
		Network,
		NetworkCard,
		Update
	}
}
