using Lorletor.SI.Config;

namespace Lorletor.SI.Fire
{
    /// <summary>
    /// The values of FirePanel.DataMode when sending: in auto-address mode the user is asked
    /// whether the PC's panel data goes along, in data mode it always does.
    /// </summary>
    public static class PanelDataMode
    {
        public const int AutoAddress = (int)SISettings.FirePanel.DATAMODE.Ask;
        public const int Data = (int)SISettings.FirePanel.DATAMODE.AlwaysSend;
    }
}
