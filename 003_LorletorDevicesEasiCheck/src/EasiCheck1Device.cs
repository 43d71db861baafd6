/*
 * Base for the first EasiCheck family. It turns AnalogueValue0 into Voltage and AnalogueValue1
 * into Current through static conversions keyed on TypeID, and always reports State as Unknown.
 * Type IDs 101–104 borrow the linear current conversion from EasiCheck2Device, and every other ID
 * goes through the banded table here.
 */
using Lorletor.Devices.Common;
using Lorletor.Devices.EasiCheck.Properties;

namespace Lorletor.Devices.EasiCheck
{
    [DeviceTypeScope]
    public abstract class EasiCheck1Device : EasiCheckDevice
    {
        #region Device properties

        public override Device.DeviceState State
        {
            get { return Device.DeviceState.Unknown; }
        }

        public override float Current
        {
            get
            {
                // The bounds are the EC1SelfConSCAEL and EC1SelfConLED constants, so 102 and 103
                // also fall inside.
                if (this.TypeID >= EC1SelfConSCAEL.TYPEID && this.TypeID <= EC1SelfConLED.TYPEID)
                    return EasiCheck2Device.sConvertToCurrent(this.AnalogueValue1, this.TypeID);

                return sConvertToCurrent(this.AnalogueValue1, this.TypeID);
            }
        }

        public override float Voltage
        {
            get
            {
                return sConvertToVoltage(this.AnalogueValue0, this.TypeID);
            }
        }

        #endregion // Device properties

        #region Conversion methods

        /// <summary>
        /// With type 101, a reading of 230 gives 10.0. With type 102 or 103, a reading of 141 gives
        /// 10.0. Any other type divides by 25.45, so 255 gives about 10.02.
        /// </summary>
        public static float sConvertToVoltage(int val, int type)
        {
            if (type == EC1SelfConSCAEL.TYPEID)
                return val/23f;
            if (type == EC1SelfConLeadAcid6v.TYPEID
                || type == EC1SelfConLeadAcid12v.TYPEID)
                return val/14.1f;
            return val/25.45f;
        }

        public static float sConvertToCurrent(int val, int type)
        {
            int x = 0;
            float v = val;
            if (v <= 5f)
                x = 0;
            else if (v <= 12f)
                x = 20;
            else if (v <= 17f)
                x = 30;
            else if (v <= 21f)
                x = 35;
            else if (v <= 24f)
                x = 40;
            else if (v <= 28f)
                x = 45;
            else if (v <= 30f)
                x = 50;
            else
            {
                // Above 30, each 45 counts form one step. For a reading of 100, isec = 70/45 ≈
                // 1.556, so mulisec is 1, remisec ≈ 0.556 and x = 50 + 50 + 25 + 8 = 133.
                float isec = (v - 30f)/45f;
                float mulisec = (int) isec;
                float remisec = isec - mulisec;
                if (mulisec >= 4)
                    x = (int) (((mulisec - 4)*50) + ((remisec*45f) + 8) + 200);
                else
                    x = (int) ((mulisec*50) + 50 + ((remisec*45f) + 8));
            }
            // Rounds x down to a multiple of 10 and scales it by 1/1000, so 133 returns 0.13. For
            // 255, isec is exactly 5, which takes the ≥4 branch: x = 50 + 8 + 200 = 258, returning
            // 0.25.
            x = x - x%10;
            return x/1000f;
        }
        #endregion

        #region Constructors

        protected EasiCheck1Device()
        {
        }

        protected EasiCheck1Device(int address) : base(address)
        {
        }

        protected EasiCheck1Device(int address, int typeID) : base(address, typeID)
        {
        }

        protected EasiCheck1Device(int address, int typeID, int av0, int av1) : base(address, typeID, av0, av1)
        {
        }

        #endregion
    }
}
