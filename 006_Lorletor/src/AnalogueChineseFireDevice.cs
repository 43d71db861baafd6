/*
 * Classifies a device's first analogue reading as OK, pre-alarm or alarm by testing it against
 * three inclusive byte ranges, and can pass those ranges on to another device of the same kind.
 */
namespace Lorletor
{
    public abstract class AnalogueChineseFireDevice
        : ChineseFireDevice
    {
        #region Raw properties...

        public int MaxInputs { get { return 1; } }

        #endregion
        #region Properties...

        /// <summary>
        /// Used to specify normal analog value.
        /// </summary>
        ///
        public DeviceI.ByteRange OK;

        public DeviceI.ByteRange PreAlarm;

        public DeviceI.ByteRange Alarm;

        #endregion

        public AnalogueChineseFireDevice(byte[] bs, DeviceI.ByteRange ok, DeviceI.ByteRange pre, DeviceI.ByteRange alarm) : base(bs)
        {
            OK = ok;
            PreAlarm = pre;
            Alarm = alarm;
        }

        public override DeviceState State
        {
            get
            {
                // Ranges are tested in the order OK, PreAlarm, Alarm, so where they overlap the
                // earlier one wins, a null range is skipped, and a value in none gives Unknown;
                // with OK 0–20 and PreAlarm 21–40, a reading of 30 gives PreAlarm.
                if (OK != null && analogueValue0 >= OK.min && analogueValue0 <= OK.max)
                    return DeviceState.OK;
                if (PreAlarm != null && analogueValue0 >= PreAlarm.min && analogueValue0 <= PreAlarm.max)
                    return DeviceState.PreAlarm;
                if (Alarm != null && analogueValue0 >= Alarm.min && analogueValue0 <= Alarm.max)
                    return DeviceState.Alarm;

                return DeviceState.Unknown;
            }
        }
        /// <summary>
        /// The target is cast with as, which yields null for any other type, so it must be an
        /// AnalogueChineseFireDevice.
        /// </summary>
        public override void CopySettingsTo(Device device)
        {
            (device as AnalogueChineseFireDevice).OK = OK;
            (device as AnalogueChineseFireDevice).PreAlarm = PreAlarm;
            (device as AnalogueChineseFireDevice).Alarm = Alarm;
        }

    }
}
