/*
 * Collects network command names as string constants, so code that builds or matches commands
 * shares one spelling. The class has no state or behaviour.
 */
using Lorletor.Utils;

namespace Lorletor.Panels.Common
{
	public class NetworkCommand
	{
		// Network commands you should be aware of.
		public const string CmdName_GlobalEvac = @"GlobalEvac";
		public const string CmdName_GlobalSilence = @"GlobalSilence";
		public const string CmdName_GlobalReset = @"GlobalReset";
		public const string CmdName_GlobalMute = @"GlobalMute";
		/// <summary>
		/// The _NOTSUPPORTED suffix is in the constant names only. The string values themselves are
		/// plain DisableIo and EnableIo, so matching on the value cannot tell these apart from
		/// names without the suffix.
		/// </summary>
		public const string CmdName_DisableIo_NOTSUPPORTED = @"DisableIo";
		public const string CmdName_EnableIo_NOTSUPPORTED = @"EnableIo";
		public const string CmdName_DisableFRE = @"DisableFRE";
		public const string CmdName_EnableFRE = @"EnableFRE";
		public const string CmdName_DisableSounders = @"DisableSounders";
		public const string CmdName_EnableSounders = @"EnableSounders";
		public const string CmdName_DisableZone = @"DisableZone";
		public const string CmdName_EnableZone = @"EnableZone";
		public const string CmdName_DisableAddress = @"DisableAddress";
		public const string CmdName_EnableAddress = @"EnableAddress";
		public const string CmdName_DisableOutputs = @"DisableOutputs";
		public const string CmdName_EnableOutputs = @"EnableOutputs";
		public const string CmdName_DisableAll = @"DisableAll";
		public const string CmdName_EnableAll = @"EnableAll";
		public const string CmdName_StartTest = @"StartTest";
		public const string CmdName_EndTest = @"EndTest";
	}
}
