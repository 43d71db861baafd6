using System;

namespace Lorletor.Devices.Common
{
    /// <summary>
    /// Marks a device class whose subclasses share one space of type numbers. Device.sCreate
    /// looks a number up only among the types whose nearest marked class is the scope's.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class DeviceTypeScopeAttribute : Attribute
    {
    }
}
