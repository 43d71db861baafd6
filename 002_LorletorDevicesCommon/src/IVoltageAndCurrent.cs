/*
 * Declares the read-only voltage and current readings, flags for their presence, and two settable
 * analogue values.
 */
namespace Lorletor
{
    public interface IVoltageAndCurrent
    {
        float Current { get; }
        float Voltage { get; }
        bool HasVoltage { get; }
        bool HasCurrent { get; }
        int AnalogueValue0 { get; set; }
        int AnalogueValue1 { get; set; }
    }
}
