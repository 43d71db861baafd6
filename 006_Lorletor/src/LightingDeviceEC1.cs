/*
 * Reports a lighting device as always OK. It derives a voltage from the first analogue reading and
 * a current from the second, each scaled by type ID. The status text shows whichever of the two
 * readings is non-zero. Current for type IDs 101 to 104 comes from LightingDeviceEC2's converter,
 * and all other types use the stepped table here.
 */
using System.Collections.Generic;
using Lorletor.LoopDevices.Properties;

namespace Lorletor
{
    public abstract class LightingDeviceEC1
        : DeviceI, IVoltageAndCurrent
    {
        #region IVoltageAndCurrent

        public override DeviceState State
        {
            get { return DeviceState.OK; }
        }

        public virtual float Current
        {
            get
            {
                // Uses the AnalogueValue1 property, while Voltage reads the analogueValue0 field
                // directly.
                if(TypeID >= 101 && TypeID <= 104)
                    return LightingDeviceEC2.sConvertToCurrent(AnalogueValue1, TypeID);
                return sConvertToCurrent(AnalogueValue1, TypeID);
            }
        }

        public virtual float Voltage
        {
            get { return sConvertToVoltage(analogueValue0, TypeID); }
        }

        public virtual bool HasVoltage
        {
            // A zero reading counts as absent and is left out of the status text.
            get { return analogueValue0 > 0; }
        }
        public virtual bool HasCurrent
        {
            get { return analogueValue1 > 0; }
        }

        public override string StatusText
        {
            get
            {
                List<string> all = new List<string>();

                // With both readings zero, the base status text is used instead.
                if (HasVoltage && HasCurrent)
                    all.Add(string.Format(Messages.LightingVaFormat, Voltage, Current));
                else if (HasCurrent)
                    all.Add(string.Format(Messages.LightingAFormat, Current));
                else if (HasVoltage)
                    all.Add(string.Format(Messages.LightingVFormat, Voltage));
                else
                    return base.StatusText;

                return string.Join(", ", all.ToArray());
            }
        }

        #endregion
        #region Static...

        public static float sConvertToVoltage(int val, int type)
        {
            // Type 101 divides by 23, types 102 and 103 by 14.1, and any other type by 25.45; a
            // reading of 230 with type 101 gives 10.0.
            if (type == 101)
                return val / 23.0f;
            if (type == 102 || type == 103)
                return val / 14.1f;
            return val / 25.45f;
        }
        public static float sConvertToCurrent(int val, int type)
        {
            int res = 0;
            float v = val;
            // Readings up to 30 map to fixed step values from 0 to 50.
            if (v <= 5)
                res = 0;
            else if (v <= 12)
                res = 20;
            else if (v <= 17)
                res = 30;
            else if (v <= 21)
                res = 35;
            else if (v <= 24)
                res = 40;
            else if (v <= 28)
                res = 45;
            else if (v <= 30)
                res = 50;
            else
            {
                // Above 30, whole multiples of 45 go into n and the leftover fraction into m; a
                // reading of 120 gives h 2.0, n 2, m 0, so res = 100 + 50 + 8 = 158.
                float h = (v - 30) / 45.0f;
                float n = (int)h;
                float m = h - n;
                if (n >= 4)
                    res = (int)((n - 4) * 50 + (m * 45 + 8) + 200);
                else
                    res = (int)(n * 50 + 50 + (m * 45 + 8));
            }

            // Rounds down to a multiple of 10 before dividing by 1000, so 158 becomes 150 and
            // returns 0.15.
            res -= res % 10;

            return res / 1000.0f;
        }
        #endregion
        #region Constructors...

        protected LightingDeviceEC1(byte[] bs) : base(bs) {}

        #endregion
        #region Explicit interface implementation

        /// <summary>
        /// Both explicit interface properties forward to the inherited AnalogueValue0 and
        /// AnalogueValue1 for reading and writing.
        /// </summary>
        int IVoltageAndCurrent.AnalogueValue0
        {
            get { return AnalogueValue0; }
            set { AnalogueValue0 = value; }
        }
        int IVoltageAndCurrent.AnalogueValue1
        {
            get { return AnalogueValue1; }
            set { AnalogueValue1 = value; }
        }
        #endregion
    }
}
