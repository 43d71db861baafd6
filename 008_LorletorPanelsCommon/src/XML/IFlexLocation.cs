namespace Lorletor.Panels.Common.XML
{
	/// <summary>
	/// The location numbers shared by FlexLocation and FlexLocationMatch, so either can be
	/// compared against a FlexLocation.
	/// </summary>
	public interface IFlexLocation
	{
		int NetworkAddress { get; }
		int PanelAddress { get; }
		int Board { get; }
		int ChannelNumber { get; }
		int LineNumber { get; }
		int LoopNumber { get; }
		int DeviceAddress { get; }
		int ZoneNumber { get; }
		int ZANumber { get; }
		int ZSNumber { get; }

		int? NetworkAddressNulled { get; }
		int? PanelAddressNulled { get; }
		int? BoardNulled { get; }
		int? ChannelNumberNulled { get; }
		int? LineNumberNulled { get; }
		int? LoopNumberNulled { get; }
		int? DeviceAddressNulled { get; }
		int? ZoneNumberNulled { get; }
		int? ZANumberNulled { get; }
		int? ZSNumberNulled { get; }
	}
}
