using Lorletor.Devices.Common;

namespace Lorletor.Devices.Fire
{
    /// <summary>
    /// Слейв-устройства промежутка ID [64..95]
    /// </summary>
    public abstract class FireExtDevice : FireDevice
    {
        /// <summary>
        /// Both bounds are inclusive, so the range covers 32 type IDs.
        /// </summary>
        public const int RangeStartID = 64;
        public const int RangeEndID = 95;

        /// <summary>
        /// Holds the typeID given to the constructor; it is used only to build DeviceTypeName.
        /// </summary>
        private readonly int mID;

        /// <summary>
        /// Когда создается специализированный класс он должен переопределять это свойство. 
        /// Новый класс должен переопределять это свойство возвращая Properties.Resources.gasreleaseslave_boxed50
        /// </summary>
        public override System.Drawing.Image DeviceImageBoxed50 { get { return Properties.Resources.gasreleaseslave_boxed50; } }
        /// <summary>
        /// Когда создается специализированный класс он должен переопределять это свойство. 
        /// Новый класс должен переопределять это свойство возвращая Properties.Resources.gasreleaseslave16
        /// </summary>
        public override System.Drawing.Image DeviceImage16 { get { return Properties.Resources.gasreleaseslave16; } }
        /// <summary>
        /// Когда создается специализированный класс он должен переопределять это свойство. 
        /// Новый класс должен переопределять это свойство возвращая Properties.Resources.gasreleaseslave32
        /// </summary>
        public override System.Drawing.Image DeviceImage32 { get { return Properties.Resources.gasreleaseslave32; } }
        /// <summary>
        /// Когда создается специализированный класс он должен переопределять это свойство. 
        /// Новый класс должен переопределять это свойство возвращая Properties.Resources.gasreleaseslave64
        /// </summary>
        public override System.Drawing.Image DeviceImage64 { get { return Properties.Resources.gasreleaseslave64; } }

        /// <summary>
        /// Состояние слейв устройства. Сейчас оно всегда DeviceState.OK
        /// </summary>
        public override DeviceState State
        {
            get
            {
                // AnalogueValue0 is not read, so a slave never reports PreAlarm, Alarm or Fault
                // whatever value it receives.
                return DeviceState.OK;
            }
        }

        /// <summary>
        /// Имя устройства определается "Gas Ext Slave Device #" + typeID;
        /// </summary>
        public override string DeviceTypeName
        {
            get
            {
                // For example, typeID 70 gives "Gas Ext Slave Device #70".
                return "Gas Ext Slave Device #" + mID.ToString();
            }
        }

        /// <summary>
        /// Создает устройство для дополнительных знаков модуля газового пожаротушения
        /// </summary>
        public FireExtDevice(int address, int typeID)
            : base(address, typeID)
        {
            // mID is readonly, so each constructor must set it; without this the name would always
            // end in 0.
            mID = typeID;
        }

        /// <summary>
        /// Создает устройство для дополнительных знаков модуля газового пожаротушения
        /// </summary>
        public FireExtDevice(int address, int typeID, int av0, int av1)
            : base(address, typeID, av0, av1)
        {
            // Same as the other constructor: the type ID also serves as the number shown in the
            // name.
            mID = typeID;
        }
    }
}
