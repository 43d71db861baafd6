/*
 * Builds device objects from a four-byte record of address, type ID and two analogue values. It
 * uses reflection to find the subclass of a given base class whose DeviceID constant equals the
 * type byte, and caches that subclass's byte[] constructor per base class and type ID. Unmatched
 * IDs fall back to UnknownDevice. Setting an analogue value reads the derived State before and
 * after the change to decide whether to raise StateChanged, and a zero value also clears the test
 * LED. The file also holds the loop data records, interception hooks and category marker
 * interfaces.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;

using Lorletor.LoopBase.Properties;


namespace Lorletor
{
    public abstract partial class Device
    {
        /// <summary>
        /// Cache from base class to a map of type ID to the constructor taking byte[]; inner maps
        /// and entries are added lazily by CreateByArrayDefault.
        /// </summary>
        static protected Dictionary<Type, Dictionary<byte, ConstructorInfo>> allDevices = new Dictionary<Type, Dictionary<byte, ConstructorInfo>>();

        /// <summary>
        /// Held as an int because Interlocked.Exchange has no enum overload; the setter swaps it
        /// atomically while the getter does a plain read.
        /// </summary>
        static private int mOperationMode = (int)Operation.Default;
        static public Operation OperationMode
        {
            get { return (Operation)mOperationMode; }
            set { System.Threading.Interlocked.Exchange(ref mOperationMode, (int)value); }
        }

        /// <summary>
        /// Both analogue fields are first set from bs[2] and bs[3] in the constructor, so each
        /// starts at 0 to 255.
        /// </summary>
        protected int analogueValue0 = 0;
        protected int analogueValue1 = 0;
        public int AnalogueValue0
        {
            get
            {
                return analogueValue0;
            }
            set
            {
                try
                {
                    // State is read before the store and again after it; on the base class this
                    // first read throws, so the catch below stores the value instead.
                    DeviceState prevState = State;
                    int prevValue = analogueValue0;
                    analogueValue0 = value;
                    // Fires on a state change or whenever the old value was zero, so 0 to 45
                    // always notifies, and so does 0 to 0.
                    if ((State != prevState) || (prevValue == 0))
                        if (StateChanged != null)
                            StateChanged(this);
                    // A zero reading forces the test LED off, and LEDChanged is raised only if the
                    // LED had been on.
                    if (analogueValue0 == 0)
                    {
                        bool prevTestLED = testLED;
                        testLED = false;
                        if ((LEDChanged != null) && (testLED != prevTestLED))
                            LEDChanged(this);
                    }
                }
                catch (NotImplementedException)
                {
                    analogueValue0 = value;
                }
            }
        }
        public int AnalogueValue1
        {
            get
            {
                return analogueValue1;
            }
            set
            {
                try
                {
                    // Same logic as AnalogueValue0, applied to the second analogue channel.
                    DeviceState prevState = State;
                    int prevValue = analogueValue1;
                    analogueValue1 = value;
                    if ((State != prevState) || (prevValue == 0))
                        if (StateChanged != null)
                            StateChanged(this);
                    if (analogueValue1 == 0)
                    {
                        bool prevTestLED = testLED;
                        testLED = false;
                        if ((LEDChanged != null) && (testLED != prevTestLED))
                            LEDChanged(this);
                    }
                }
                catch (NotImplementedException)
                {
                    analogueValue1 = value;
                }
            }
        }

        protected bool testLED = false;
        public bool TestLED
        {
            get
            {
                return testLED;
            }
            set
            {
                // If the loop does not implement ISupportTestLED, the set does nothing and the
                // flag keeps its old value; otherwise the loop command goes out before the local
                // flag is updated.
                if (Loop is LoopConnector.ISupportTestLED)
                {
                    (Loop as LoopConnector.ISupportTestLED).TestLED(Address, value);
                    bool prevTestLED = testLED;
                    testLED = value;
                    if ((LEDChanged != null) && (testLED != prevTestLED))
                        LEDChanged(this);
                }
            }
        }

        /// <summary>
        /// ImageDefault sets this before reading DeviceImage, so subclasses can vary the image by
        /// subtype.
        /// </summary>
        public int SubType = 0;

        public abstract string StatusText { get; }
        public abstract string DeviceTypeName { get; }
        public abstract Image DeviceImage { get; }
        /// <summary>
        /// Devices that report no state keep this body; the AnalogueValue setters catch its
        /// NotImplementedException and only store the value.
        /// </summary>
        public virtual DeviceState State
        {
            get { throw new NotImplementedException(); }
        }

        public readonly byte TypeID;
        /// <summary>
        /// Needs at least four bytes; bs[0] is the address and bs[1] the type ID. A zero type byte
        /// takes the subclass's DeviceID constant instead, and if that field is absent the caught
        /// exception leaves TypeID at 0.
        /// </summary>
        protected Device(byte[] bs)
        {
            Address = bs[0];
            if (bs[1] == 0)
            {
                try
                {
                    TypeID = (byte)GetType().GetField("DeviceID").GetRawConstantValue();
                }
                catch { }
            }
            else
                TypeID = bs[1];
            analogueValue0 = bs[2];
            analogueValue1 = bs[3];
        }

        public byte Address = 0;

        public virtual bool FixedIOQty
        {
            get { return true; }
        }

        public virtual bool UploadCauseAndEffect
        {
            get { return true; }
        }

        /// <summary>
        /// Same as the overload below, with address 0.
        /// </summary>
        public static Device CreateDefault(byte type, Type baseClass)
        {
            return CreateDefault(type, 0, baseClass);
        }
        /// <summary>
        /// Packs the arguments into a record {address, type, 0, 0}, so both analogue values start
        /// at zero.
        /// </summary>
        public static Device CreateDefault(byte type, byte address, Type baseClass)
        {
            return CreateByArrayDefault(new byte[] { address, type, 0, 0 }, baseClass);
        }
        /// <summary>
        /// On a cache hit the stored constructor is invoked directly; on a miss, for example bs {5,
        /// 12, 0, 0}, type 12 is resolved by GetDeviceType and its constructor is cached before the
        /// call.
        /// </summary>
        public static Device CreateByArrayDefault(byte[] bs, Type baseClass)
        {
            if (bs.Length < 4) throw new ArgumentException();
            if (allDevices.ContainsKey(baseClass) == false)
                allDevices[baseClass] = new Dictionary<byte, ConstructorInfo>();
            Dictionary<byte, ConstructorInfo> devs = allDevices[baseClass];
            if (devs.ContainsKey(bs[1]))
                return devs[bs[1]].Invoke(new object[] { bs }) as Device;
            Type valType = GetDeviceType(bs[1],baseClass);
            devs[bs[1]] = valType.GetConstructor(new Type[] { typeof(byte[]) });
            return devs[bs[1]].Invoke(new object[] { bs }) as Device;
        }

        /// <summary>
        /// Creates a throwaway device at address 0 only to read its image for the given type and
        /// subtype.
        /// </summary>
        public static Image ImageDefault(byte devid, byte subType, Type DeviceClass)
        {
            Device dev = CreateDefault(devid, DeviceClass);
            dev.SubType = subType;
            return dev.DeviceImage;
        }
        public delegate void StateChange(Device device);
        /// <summary>
        /// A single delegate field, so assigning it replaces any earlier handler; the analogue
        /// value setters invoke it.
        /// </summary>
        public StateChange StateChanged = null;

        public delegate void LEDChange(Device device);
        public LEDChange LEDChanged = null;


        public virtual string AnalogueValue0Display
        {
            get { return analogueValue0.ToString(); }
        }
        public virtual string AnalogueValue1Display
        {
            get { return analogueValue1.ToString(); }
        }


        /// <summary>
        /// Scans the types returned for baseClass and returns the first with a DeviceID constant
        /// equal to typeid. Types without the field, or whose constant is not a byte and so fails
        /// the unboxing cast, are skipped by the catch.
        /// </summary>
        public static Type GetDeviceType(byte typeid, Type baseClass)
        {
            foreach (Type type in Utils.Reflection.ImplementorsOf(new Type[] {baseClass}))
                try
                {
                    if ((byte)type.GetField("DeviceID").GetRawConstantValue() == typeid)
                        return type;
                }
                catch { }
            // Nothing matched, so the device is shown as unknown and reports Fault.
            return typeof(UnknownDevice);
        }

        static public Device CreateFromDeviceType(Type type)
        {
            // Passes an all-zero record: address 0 and both analogue values 0, and the zero type
            // byte makes TypeID come from the type's DeviceID constant.
            return type.GetConstructor(new Type[] {typeof(byte[])}).Invoke(new object[]{new byte[4]}) as Device;
        }

        /// <summary>
        /// The base copies nothing; subclasses override this to transfer their own settings.
        /// </summary>
        public virtual void CopySettingsTo(Device device)
        {
        }

        /// <summary>
        /// Owning loop; TestLED uses it to reach the hardware.
        /// </summary>
        public LoopConnector Loop = null;

        /// <summary>
        /// It has no DeviceID field, so a zero type byte leaves TypeID at 0, and any other type
        /// byte is kept as given.
        /// </summary>
        public class UnknownDevice : Device
        {
            public UnknownDevice(byte[] bs) : base(bs) { }
            public override Image DeviceImage
            {
                get { return Images.Unknown; }
            }
            public override DeviceState State
            {
                get { return DeviceState.Fault; }
            }
            public override string StatusText
            {
                get { return "?"; }
            }
            public override string DeviceTypeName
            {
                get { return Messages.UnknownDevice; }
            }
        }
        /// <summary>
        /// Its DeviceID of 0 lets a zero type byte resolve to this class when it is among the types
        /// scanned.
        /// </summary>
        public class Missing : Device
        {
            public const byte DeviceID = 0;
            public Missing(byte[] bs) : base(bs) { }
            public override Image DeviceImage
            {
                get { return Images.Missing; }
            }
            public override DeviceState State
            {
                get { return DeviceState.Fault; }
            }
            public override string StatusText
            {
                get { return "?"; }
            }
            public override string DeviceTypeName
            {
                get { return Messages.Missing; }
            }
        }


        public enum Operation
        {
            Default = 0,
            Chinese = 1,
            BuildingStyle_Input = 2,
        }

        /// <summary>
        /// The values the State property reports, used by the analogue setters to detect changes.
        /// </summary>
        public enum DeviceState
        {
            OK = 0,
            Fault = 1,
            PreAlarm = 2,
            Alarm = 3,
            None = 4,
            Isolated = 5,
            Unknown = 6,
        }
    }

    public partial class Device
    {
        /// <summary>
        /// Plain record of a device's address, type and parent byte, passed to the loop
        /// interception hooks.
        /// </summary>
        public class LoopDeviceData
        {
            public readonly byte Address;
            public readonly byte Type;
            public readonly byte Parent;
            public LoopDeviceData(byte a, byte t, byte p)
            {
                Address = a;
                Type = t;
                Parent = p;
            }
        }
        /// <summary>
        /// Map keyed by a byte to LoopDeviceData, handed to the add and remove hooks.
        /// </summary>
        public class LoopContents : Dictionary<byte, LoopDeviceData>
        {
        }

        /// <summary>
        /// Lets a device see the current loop contents and the address and type about to be added.
        /// </summary>
        public interface IInterceptLoopAdditions
        {
            void BeforeAddDeviceToLoop(LoopContents loop, byte newAddr, byte newType);
        }
        public interface IInterceptLoopRemovals
        {
            void BeforeRemoveDeviceFromLoop(LoopContents loop, byte removeAddr, byte removeType);
        }
        /// <summary>
        /// FixedIOQty matches the virtual Device property, so a Device subclass meets this member
        /// with the inherited one.
        /// </summary>
        public interface InputDevice
        {
            bool FixedIOQty { get; }
            int MaxInputs { get; }
        }
        public interface OutputDevice
        {
            bool FixedIOQty { get; }
            int MaxOutputs { get; }
        }

        // Markers for the device categories (see RFDevices.sGetCategory).
        public interface SounderType { }
        public interface IOType { }
        public interface ZMUType { }
        public interface ICallPointType { }
        public interface IRepeaterType { }
        public interface IRFHybrid { }
        public interface IReservedType { }
        public interface IBoosterType { }

    }
}
