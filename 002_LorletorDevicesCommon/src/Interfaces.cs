namespace Lorletor.Devices.Common
{
    /// <summary>
    /// A device with inputs; MaxInputs is how many.
    /// </summary>
    public interface IInputDevice
    {
        int MaxInputs { get; }
    }

    /// <summary>
    /// A device with outputs; MaxOutputs is how many.
    /// </summary>
    public interface IOutputDevice
    {
        int MaxOutputs { get; }
    }

    /// <summary>
    /// A device whose readings are a voltage and a current. AnalogueValue0/1 match Device's, so a
    /// device subclass meets them through its base class.
    /// </summary>
    public interface IVoltageAndCurrent
    {
        float Current { get; }
        float Voltage { get; }
        bool HasVoltage { get; }
        bool HasCurrent { get; }
        int AnalogueValue0 { get; set; }
        int AnalogueValue1 { get; set; }
    }

    // Markers of device families.
    public interface ISounderType {}
    public interface ICallPointType {}
    public interface IIOType {}
    public interface IZMUType {}
    public interface IRepeaterType {}
    public interface IRFHybridType {}
    public interface IReservedType {}
    public interface IBoosterType {}
    public interface IScaelType {}
}
