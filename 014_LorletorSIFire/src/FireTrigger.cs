using Lorletor.SI.Config;

namespace Lorletor.SI
{
    /// <summary>
    /// The triggers a fan controller stage runs on, as FireOutputStage.Trigger holds them: each
    /// names the output stage trigger whose allocations it sends (panels, zones, devices or none).
    /// </summary>
    public static class FireTrigger
    {
        public const int AutoCallPoints = (int)SISettings.FireOutputStage.TRIGGER.Panels;
        public const int AutoZone = (int)SISettings.FireOutputStage.TRIGGER.Zones;
        public const int AutoPanel = (int)SISettings.FireOutputStage.TRIGGER.Devices;
        public const int AutoController = (int)SISettings.FireOutputStage.TRIGGER.Global;
    }
}
