using System;
using System.Linq;
using Lorletor.Devices.Common;

namespace Lorletor.Devices.Fire
{
    /// <summary>
    /// Базовый класс пожарных устройств с аналоговой передачей данных. 
    /// В качестве константных значений AnalogueValue0 может выступать, например, яркость в оптическом дымовом пожарном адресном извещателе.
    /// </summary>
    public abstract class AnalogueFireDevice : FireDevice
    {
        /// <summary>
        /// A null range is never matched; State skips it and moves on to the next one.
        /// </summary>
        public Range OK;

        public Range PreAlarm;

        public Range Alarm;

        /// <summary>
        /// Аналогоибно ассоциации входов выходов дискретных входов, здесь возвращается значение 1. 
        /// </summary>
        public new int MaxInputs { get { return 1; } }

        /// <summary>
        /// Any range may be null; State then never reports that state.
        /// </summary>
        protected AnalogueFireDevice(Range ok, Range pre, Range alarm)
            : base()
        {
            OK = ok;
            PreAlarm = pre;
            Alarm = alarm;
        }

        protected AnalogueFireDevice(int address, Range ok, Range pre, Range alarm)
            : base(address)
        {
            OK = ok;
            PreAlarm = pre;
            Alarm = alarm;
        }

        protected AnalogueFireDevice(int address, int typeID, Range ok, Range pre, Range alarm)
            : base(address, typeID)
        {
            OK = ok;
            PreAlarm = pre;
            Alarm = alarm;
        }

        protected AnalogueFireDevice(int address, int typeID, int av0, int av1, Range ok, Range pre, Range alarm)
            : base(address, typeID, av0, av1)
        {
            OK = ok;
            PreAlarm = pre;
            Alarm = alarm;
        }

        /// <summary>
        /// Вычисляемое состояние устройства. 
        /// Определяется по тому, в какой из диапазонов (OK, PreAlarm, Alarm) попадает значение AnalogueValue0. 
        /// Если значение не попадает ни в один из диапазонов - Fault.
        /// </summary>
        public override DeviceState State
        {
            get
            {
                // Ranges are tested in the order OK, PreAlarm, Alarm, with both bounds inclusive,
                // so where they overlap the earlier one wins: with OK 0..10 and PreAlarm 10..20, a
                // value of 10 gives OK.
                if (OK != null)
                    if (AnalogueValue0 >= OK.Min && AnalogueValue0 <= OK.Max)
                        return DeviceState.OK;
                if (PreAlarm != null)
                    if (AnalogueValue0 >= PreAlarm.Min && AnalogueValue0 <= PreAlarm.Max)
                        return DeviceState.PreAlarm;
                if (Alarm != null)
                    if (AnalogueValue0 >= Alarm.Min && AnalogueValue0 <= Alarm.Max)
                        return DeviceState.Alarm;
                // Reached when every range is null, or when AnalogueValue0 falls outside all of
                // them, including a gap between ranges such as 11 with OK 0..10 and PreAlarm
                // 12..20.
                return DeviceState.Fault;
            }
        }

        /// <summary>
        /// Копирование специфических параметров устройства в указанный объект
        /// </summary>
        public override void CopySettingsTo(Device device)
        {
            (device as AnalogueFireDevice).OK = OK;
            (device as AnalogueFireDevice).PreAlarm = PreAlarm;
            (device as AnalogueFireDevice).Alarm = Alarm;
        }
    }
}
