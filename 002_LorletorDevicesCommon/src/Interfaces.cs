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
