/*
 * Reads the first analogue value as a bit field instead of a voltage: the 64 bit sets the Isolated
 * state, while the 16, 32 and 128 bits become relay, isolator and test text placed after the
 * current reading taken from the second analogue value.
 */
using System.Collections.Generic;
using Lorletor.LoopDevices.Properties;

namespace Lorletor
{
    public abstract class LightingDeviceBitStatesEC2 : LightingDeviceEC2
    {
        public override Device.DeviceState State
        {
            get
            {
                // Only the isolation bit affects State; every other combination, including zero,
                // reports None.
                if ((analogueValue0 & 64) > 0)
                {
                    return Device.DeviceState.Isolated;
                }

                return Device.DeviceState.None;
            }
        }

        public override string StatusText
        {
            get
            {
                List<string> statusItems = new List<string>();

                // The current always comes first, so unlike the parent class this text never falls
                // back to the base status, even when every bit is clear.
                statusItems.Add(string.Format(Messages.LightingAFormat, Current));

                if ((analogueValue0 & 16) > 0)
                {
                    statusItems.Add(Messages.RelayOn);
                }
                else
                {
                    statusItems.Add(Messages.RelayOff);
                }

                if ((analogueValue0 & 32) > 0)
                {
                    statusItems.Add(Messages.IsoClosed);
                }
                else
                {
                    statusItems.Add(Messages.IsoOpen);
                }

                if ((analogueValue0 & 128) > 0)
                {
                    statusItems.Add(Messages.InTest);
                }

                return string.Join(", ", statusItems.ToArray());
            }
        }

        protected LightingDeviceBitStatesEC2(byte[] bs)
            : base(bs)
        { }
    }
}
