/*
 * Maps each ASPECT value to a localised display name from the resource strings, so aspects of a
 * panel or device can be shown to a user. sToString is a static lookup that keeps no state.
 */
using Lorletor.Panels.Common.XML;

namespace Lorletor.Panels.Common
{
	public class DeviceAspect
	{
		public static string sToString(ASPECT aspect)
		{
			switch (aspect)
			{
				case ASPECT.All:         return Properties.Resources.All;
				case ASPECT.General:     return Properties.Resources.General;
				case ASPECT.Partial:     return Properties.Resources.Partial;
				case ASPECT.IO:          return Properties.Resources.IO;
				case ASPECT.FRE:         return Properties.Resources.FRE;
				case ASPECT.FPE:         return Properties.Resources.FPE;
				case ASPECT.ClassChange: return Properties.Resources.ClassChange;
				case ASPECT.AuxRelay:    return Properties.Resources.AuxRelay;
				case ASPECT.FaultRelay:  return Properties.Resources.FaultRelay;
				case ASPECT.Buzzer:      return Properties.Resources.Buzzer;
				case ASPECT.Sounders:    return Properties.Resources.Sounders;
				case ASPECT.Delays:      return Properties.Resources.Delays;
				case ASPECT.Outputs:     return Properties.Resources.Outputs;
				case ASPECT.AuxOutputs:  return Properties.Resources.AuxOutputs;
				case ASPECT.Key:         return Properties.Resources.Key;
				case ASPECT.Card:        return Properties.Resources.Card;
				case ASPECT.System:      return Properties.Resources.System;
				case ASPECT.Network:     return Properties.Resources.Network;
				case ASPECT.NetworkCard: return Properties.Resources.NetworkCard;
				// An ASPECT value with no case above falls back to the enum member's own
				// identifier from ToString, so it still gets a readable label instead of failing.
				default:                 return aspect.ToString();
			}
		}
	}
}
