using System.Collections.Generic;
using Lorletor.Devices.Common;

namespace Lorletor.Devices.Fire
{
    /// <summary>
    /// Базовый класс пожарных устройств с принятием ограниченного набора состояний по AnalogueValue0.
    /// </summary>
    public abstract class EnumeratingFireDevice : FireDevice
    {
        /// <summary>
        /// Codes of AnalogueValue0 of the two-state inputs (non-fire, supervisor, MCIM).
        /// </summary>
        public enum Ans4 : int
        {
            OK = 20,
            FAULT = 80,
        }

        /// <summary>
        /// Заполняет массив возможных состояний, реализуется в производном классе.
        /// </summary>
        protected abstract void xLoadStates();

        /// <summary>
        /// Ассоциативный массив состояний устройства с привязкой к AnalogueValue0
        /// </summary>
        public Dictionary<int, DeviceState> States = new Dictionary<int, DeviceState>();

        /// <summary>
        /// Состояние устройства. 
        /// Использует States для определения состояния. 
        /// При этом, если значение AnalogueValue0 становится вне установленных в States, то устройство переходит в состояние fault до тех пор, пока значение AnalogueValue0 не придет к установленному.
        /// </summary>
        public override DeviceState State
        {
            get
            {
                // Only an exact key match counts; there are no ranges here, so a value one away
                // from a listed key still gives Fault.
                if (States.ContainsKey(AnalogueValue0))
                    return States[AnalogueValue0];
                return DeviceState.Fault;
            }
        }

        /// <summary>
        /// Копирование специфических параметров устройства в указанный объект
        /// </summary>
        public override void CopySettingsTo(Device device)
        {
            (device as EnumeratingFireDevice).States.Clear();
            // The target was cleared first, so its old entries are replaced, not merged, and Add
            // cannot meet a duplicate key because the source keys are unique. The target keeps its
            // own dictionary, so later additions to the source do not reach it.
            foreach (KeyValuePair<int, DeviceState> kv in States)
                (device as EnumeratingFireDevice).States.Add(kv.Key, kv.Value);
        }

        /// <summary>
        /// Создает новый экземпляр класса EnumeratingFireDevice (EnumeratingFireDevice), заполняет массив возможных состояний устройства (xLoadStates).
        /// </summary>
        protected EnumeratingFireDevice()
            : base()
        {
            // This runs inside the base constructor, before any derived constructor body, so
            // xLoadStates must not rely on fields set there; States is already created by its
            // initializer at this point.
            xLoadStates();
        }

        /// <summary>
        /// Создает новый экземпляр класса EnumeratingFireDevice (EnumeratingFireDevice), заполняет массив возможных состояний устройства (xLoadStates).
        /// </summary>
        protected EnumeratingFireDevice(int address)
            : base(address)
        {
            xLoadStates();
        }

        /// <summary>
        /// Создает новый экземпляр класса EnumeratingFireDevice (EnumeratingFireDevice), заполняет массив возможных состояний устройства (xLoadStates).
        /// </summary>
        protected EnumeratingFireDevice(int address, int typeID)
            : base(address, typeID)
        {
            xLoadStates();
        }

        /// <summary>
        /// Создает новый экземпляр класса EnumeratingFireDevice (EnumeratingFireDevice), заполняет массив возможных состояний устройства (xLoadStates).
        /// </summary>
        protected EnumeratingFireDevice(int address, int typeID, int av0, int av1)
            : base(address, typeID, av0, av1)
        {
            xLoadStates();
        }
    }
}
