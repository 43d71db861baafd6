using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using Lorletor.Utils;

namespace Lorletor.Devices.Common
{
    /// <summary>
    /// Base of every loop device type. A concrete type declares its number as a public constant
    /// TYPEID and is found by it among the implementors of the class marked [DeviceTypeScope]
    /// above it, so numbers only need to be unique within one such scope (EasiCheck and Fire
    /// numbers overlap).
    /// </summary>
    public abstract class Device
    {
        /// <summary>
        /// The number of no device type; concrete types hide it with their own.
        /// </summary>
        public const int TYPEID = -1;

        #region Nested types

        public enum DeviceState
        {
            OK = 0,
            Fault = 1,
            PreAlarm = 2,
            Alarm = 3,
            Active,
            Inactive,
            AnalogueOutOfRangeLow,
            Unknown,
        }

        /// <summary>
        /// What the factories do when a type number has no device type in the scope, or the type
        /// cannot be built. THROW is the default value.
        /// </summary>
        public enum FAILACTION
        {
            THROW,
            NULL,
            UNKNOWN,
        }

        /// <summary>
        /// Both bounds are inclusive.
        /// </summary>
        public class Range
        {
            public int Min { get; set; }
            public int Max { get; set; }

            public Range(int min, int max)
            {
                Min = min;
                Max = max;
            }
        }

        public class Exception_UnknownDevice : Exception
        {
            public Exception_UnknownDevice(Exception inner) : base(Properties.Resources.Unknown, inner) {}
        }

        #endregion

        #region Properties

        public int Address { get; set; }

        public int TypeID { get; }

        public int SubType { get; set; }

        public string Text { get; set; }

        public int AnalogueValue0 { get; set; }

        public int AnalogueValue1 { get; set; }

        public bool HasAnalogueValue0 { get; set; }

        public bool HasAnalogueValue1 { get; set; }

        public virtual string AnalogueValue0Display
        {
            get { return AnalogueValue0.ToString(); }
        }

        public virtual string AnalogueValue1Display
        {
            get { return AnalogueValue1.ToString(); }
        }

        public abstract string DeviceTypeName { get; }

        public abstract Image DeviceImage16 { get; }

        public abstract Image DeviceImage32 { get; }

        public abstract Image DeviceImage64 { get; }

        public abstract Image DeviceImageBoxed50 { get; }

        public abstract DeviceState State { get; }

        /// <summary>
        /// The state in words; types with finer readings override it.
        /// </summary>
        public virtual string StatusText
        {
            get { return CreateStatusText(true, false); }
        }

        public virtual bool IsOpenProtocol
        {
            get { return false; }
        }

        public virtual bool AllowAdd
        {
            get { return true; }
        }

        public virtual bool AllowEditCauseAndEffect
        {
            get { return true; }
        }

        public virtual bool UploadCauseAndEffect
        {
            get { return true; }
        }

        public virtual bool FixedIOQty
        {
            get { return true; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Joins the state text and the analogue values that are present with ", ".
        /// </summary>
        public virtual string CreateStatusText(bool includeState, bool includeAVs)
        {
            List<string> list = new List<string>();
            if (includeState)
                list.Add(sStateText(State));
            if (includeAVs && HasAnalogueValue0)
                list.Add(AnalogueValue0Display);
            if (includeAVs && HasAnalogueValue1)
                list.Add(AnalogueValue1Display);
            return string.Join(", ", list.ToArray());
        }

        public static string sStateText(DeviceState state)
        {
            switch (state)
            {
                case DeviceState.OK: return Properties.Resources.DevStateOK;
                case DeviceState.PreAlarm: return Properties.Resources.DevStatePreAlarm;
                case DeviceState.Alarm: return Properties.Resources.DevStateAlarm;
                case DeviceState.Active: return Properties.Resources.DevStateActive;
                case DeviceState.Inactive: return Properties.Resources.DevStateInactive;
                case DeviceState.AnalogueOutOfRangeLow: return Properties.Resources.DevStateOutOfRangeLow;
                case DeviceState.Unknown: return Properties.Resources.DevStateUnknown;
                default: return Properties.Resources.DevStateFault;
            }
        }

        /// <summary>
        /// Copies the settings a type keeps beyond address, type and readings.
        /// </summary>
        public virtual void CopySettingsTo(Device device)
        {
        }

        /// <summary>
        /// A new instance of this type with its address, type number, readings, sub type and text,
        /// plus what CopySettingsTo copies; other state of the instance is not carried over.
        /// </summary>
        public Device CreateAlmostClone()
        {
            Device d = (Device)Activator.CreateInstance(GetType(), Address, TypeID, AnalogueValue0, AnalogueValue1);
            d.SubType = SubType;
            d.Text = Text;
            d.HasAnalogueValue0 = HasAnalogueValue0;
            d.HasAnalogueValue1 = HasAnalogueValue1;
            CopySettingsTo(d);
            return d;
        }

        /// <summary>
        /// Returns null when the type has no public parameterless constructor.
        /// </summary>
        public Device CreateNew()
        {
            return GetType().GetConstructor(Type.EmptyTypes)?.Invoke(null) as Device;
        }

        #endregion

        #region Factories

        /// <summary>
        /// The class marked [DeviceTypeScope] at or above the given type, or null.
        /// </summary>
        static Type xsScopeOf(Type type)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                if (t.IsDefined(typeof(DeviceTypeScopeAttribute), false))
                    return t;
            return null;
        }

        /// <summary>
        /// The value of the type's own TYPEID constant, or null when it declares none.
        /// </summary>
        static int? xsTypeIDOf(Type type)
        {
            FieldInfo fi = type.GetField(@"TYPEID");
            if (fi == null || !fi.IsLiteral)
                return null;
            return Convert.ToInt32(fi.GetRawConstantValue());
        }

        /// <summary>
        /// The concrete device types below scope that belong to the same scope.
        /// </summary>
        static IEnumerable<Type> xsTypesInScope(Type scope)
        {
            Type s = xsScopeOf(scope);
            return Reflection.ImplementorsOf(new[] { scope }).Where(t => xsScopeOf(t) == s);
        }

        static readonly Dictionary<Type, Dictionary<int, Type>> msTypes = new Dictionary<Type, Dictionary<int, Type>>();

        /// <summary>
        /// The device type with this number in the scope, or null. The first found wins when two
        /// share a number.
        /// </summary>
        public static Type sFindDeviceType(Type scope, int typeID)
        {
            Dictionary<int, Type> map;
            lock (msTypes)
            {
                if (!msTypes.TryGetValue(scope, out map))
                {
                    map = new Dictionary<int, Type>();
                    foreach (Type t in xsTypesInScope(scope))
                    {
                        int? id = xsTypeIDOf(t);
                        if (id.HasValue && !map.ContainsKey(id.Value))
                            map[id.Value] = t;
                    }
                    msTypes[scope] = map;
                }
            }
            Type res;
            return map.TryGetValue(typeID, out res) ? res : null;
        }

        static Device xsFail(FAILACTION failAction, int address, int typeID, Exception inner)
        {
            switch (failAction)
            {
                case FAILACTION.NULL:
                    return null;
                case FAILACTION.UNKNOWN:
                    return new Unknown(address, typeID);
                default:
                    throw new Exception_UnknownDevice(inner);
            }
        }

        public static Device sCreate(Type scope, int typeID, FAILACTION failAction)
        {
            return sCreateAddress(scope, typeID, 0, failAction);
        }

        public static Device sCreateAddress(Type scope, int typeID, int address, FAILACTION failAction)
        {
            Exception inner = null;
            Type t = sFindDeviceType(scope, typeID);
            if (t != null)
                try
                {
                    return (Device)Activator.CreateInstance(t, address, typeID);
                }
                catch (TargetInvocationException x)
                {
                    inner = x.InnerException;
                }
                catch (MissingMethodException x)
                {
                    inner = x;
                }
            return xsFail(failAction, address, typeID, inner);
        }

        /// <summary>
        /// Builds the device type through its public parameterless constructor.
        /// </summary>
        public static Device sCreateFromDeviceType(Type deviceType, FAILACTION failAction)
        {
            try
            {
                return (Device)deviceType.GetConstructor(Type.EmptyTypes).Invoke(null);
            }
            catch (Exception x)
            {
                return xsFail(failAction, 0, xsTypeIDOf(deviceType) ?? 0, x is TargetInvocationException ? x.InnerException : x);
            }
        }

        public static IEnumerable<Device> sCreateFromDeviceType(IEnumerable<Type> deviceTypes)
        {
            return deviceTypes.Select(t => sCreateFromDeviceType(t, FAILACTION.THROW)).ToArray();
        }

        /// <summary>
        /// One device of every type in the scope.
        /// </summary>
        public static IEnumerable<Device> sCreateAllFromDeviceType(Type scope)
        {
            return sCreateFromDeviceType(xsTypesInScope(scope));
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Address 0, and the type number of the type's own TYPEID constant.
        /// </summary>
        protected Device()
            : this(0)
        {
        }

        protected Device(int address)
        {
            Address = address;
            TypeID = xsTypeIDOf(GetType()) ?? TYPEID;
        }

        protected Device(int address, int typeID)
        {
            Address = address;
            TypeID = typeID;
        }

        protected Device(int address, int typeID, int av0, int av1)
            : this(address, typeID)
        {
            AnalogueValue0 = av0;
            AnalogueValue1 = av1;
            HasAnalogueValue0 = true;
            HasAnalogueValue1 = true;
        }

        #endregion
    }
}
