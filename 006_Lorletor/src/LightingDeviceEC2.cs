/*
 * Exposes a lighting device's two analogue readings as a voltage and a current through
 * IVoltageAndCurrent, converting the raw values with the static scale functions, and builds status
 * text from whichever readings are positive.
 */
using Lorletor.LoopDevices.Properties;
using System.Collections.Generic;

namespace Lorletor
{
    public abstract class LightingDeviceEC2 : DeviceI, IVoltageAndCurrent
    {
        #region IVoltageAndCurrent

        public virtual float Current => sConvertToCurrent(AnalogueValue1, TypeID);

        public virtual float Voltage => sConvertToVoltage(analogueValue0, TypeID);

        public virtual bool HasVoltage => analogueValue0 > 0;

        public virtual bool HasCurrent => analogueValue1 > 0;

        /// <summary>
        /// Explicit interface members pass straight through to the base analogue properties, so
        /// writes made through the interface change the same stored values.
        /// </summary>
        int IVoltageAndCurrent.AnalogueValue0
        {
            get { return base.AnalogueValue0; }
            set { base.AnalogueValue0 = value; }
        }

        int IVoltageAndCurrent.AnalogueValue1
        {
            get { return base.AnalogueValue1; }
            set { base.AnalogueValue1 = value; }
        }

        #endregion

        public override string StatusText
        {
            get
            {
                List<string> statusItems = new List<string>();
                // Status shows both readings or just one, and defers to the base text when neither
                // raw value is positive.
                if (HasVoltage && HasCurrent)
                {
                    statusItems.Add(string.Format(Messages.LightingVaFormat, Voltage, Current));
                }
                else if (HasCurrent)
                {
                    statusItems.Add(string.Format(Messages.LightingAFormat, Current));
                }
                else if (HasVoltage)
                {
                    statusItems.Add(string.Format(Messages.LightingVFormat, Voltage));
                }
                else
                {
                    return base.StatusText;
                }

                return string.Join(", ", statusItems.ToArray());
            }
        }

        public override Device.DeviceState State => Device.DeviceState.None;

        public static float sConvertToVoltage(int val, int type)
        {
            // The divisor depends on the type ID: type 1 with raw 230 gives 10 V, type 2 with raw
            // 141 gives 10 V, and any unlisted type with raw 509 gives 20 V.
            if (type == 1 || type == 101)
            {
                return val / 23f;
            }
            if (type == 2 || type == 3 || type == 102 || type == 103)
            {
                return val / 14.1f;
            }

            return val / 25.45f;
        }

        public static float sConvertToCurrent(int val, int type)
        {
            // Raw 115 is the zero point, with 114 to 116 clamped to 0; otherwise each 80 counts is
            // one amp, so 195 gives 1.0 and 35 gives -1.0.
            return (val >= 114 && val <= 116) ? 0 : ((val - 115) / 80.0f);
        }

        protected LightingDeviceEC2(byte[] bs)
            : base(bs)
        { }
    }
}
