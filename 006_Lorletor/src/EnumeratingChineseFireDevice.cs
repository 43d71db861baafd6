/*
 * Maps the first analogue reading to a device state through a per-device table keyed by exact
 * values, and can copy that table into another device of the same kind.
 */
using System.Collections.Generic;

namespace Lorletor
{
    public abstract class EnumeratingChineseFireDevice : ChineseFireDevice
    {
        public Dictionary<int, DeviceState> states = new Dictionary<int, DeviceState>();
        

        public EnumeratingChineseFireDevice(byte[] bs) : base(bs) { }

        public override DeviceState State
        {
            get
            {
                // Readings missing from the table give Unknown; with {3: Alarm}, a reading of 3
                // gives Alarm and 4 gives Unknown.
                if (states.ContainsKey(analogueValue0))
                    return states[analogueValue0];
                return DeviceState.Unknown;
            }
        }

        public override void CopySettingsTo(Device device)
        {
            (device as EnumeratingChineseFireDevice).states.Clear();
            // The target table is cleared first, so afterwards it holds exactly the source
            // entries.
            foreach (KeyValuePair<int, DeviceState> s in states)
            {
                (device as EnumeratingChineseFireDevice).states.Add(s.Key, s.Value);

            }
        }
    }
}
