/*
 * Shows both analogue readings as lowercase hex with a 0x prefix instead of decimal.
 */
using Lorletor.LoopDevices.Properties;

namespace Lorletor
{
    public abstract class BinaryChineseFireDevice
        : ChineseFireDevice
    {
        #region Properties...

        public override string AnalogueValue0Display
        {
            // Padded to at least two digits, so a reading of 10 shows as 0x0a.
            get { return string.Format("0x{0:x2}", analogueValue0); }
        }

        public override string AnalogueValue1Display
        {
            get { return string.Format("0x{0:x2}", analogueValue1); }
        }
        #endregion

        public BinaryChineseFireDevice(byte[] bs) : base(bs) { }
    }
}
