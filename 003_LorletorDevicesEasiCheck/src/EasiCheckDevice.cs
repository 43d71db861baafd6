/*
 * Common base of both EasiCheck families. It adds to Device the voltage/current interface,
 * capability and range defaults, and text built from the two analogue readings. Subclasses supply
 * Current and Voltage, and HasVoltage and HasCurrent decide which of them appear in the text.
 * StatusText passes those flags into CreateStatusText, which subclasses may override.
 */
using System.Collections.Generic;
using System.Linq;
using Lorletor.Devices.Common;
using Lorletor.Devices.EasiCheck.Properties;

namespace Lorletor.Devices.EasiCheck
{
    public abstract class EasiCheckDevice : Device, IVoltageAndCurrent
    {
        #region Device properties

        /// <summary>
        /// These are overridable defaults. Among these classes only EC141 overrides one,
        /// CanUseIgnoreCurrent.
        /// </summary>
        public virtual bool CanUseIgnoreCurrent
        {
            get { return false; }
        }
 
        public virtual int MinCurrent
        {
            get { return 0; }
        }

        public virtual int MaxCurrent
        {
            get { return 1000; }
        }

        public virtual int MinCells
        {
            get { return 1; }
        }
        public virtual int MaxCells
        {
            get { return 8; }
        }

        public abstract float Current { get; }

        public abstract float Voltage { get; }

        /// <summary>
        /// A reading counts as present only when it is above zero, so a raw value of 0 or less
        /// hides it in the text methods below.
        /// </summary>
        public virtual bool HasVoltage
        {
            get { return this.AnalogueValue0 > 0;}
        }

        public virtual bool HasCurrent
        {
            get { return this.AnalogueValue1 > 0;}
        }

        /// <summary>
        /// Asks for analogue text only when at least one reading is present, and never for state.
        /// Virtual dispatch lets EasiCheck2DeviceBitStates replace the text.
        /// </summary>
        public override string StatusText
        {
            get
            {
                return this.CreateStatusText(false, this.HasVoltage || this.HasCurrent);
            }
        }

        #endregion // Device properties

        #region Methods

        /// <summary>
        /// Without includeTextExtra, each value uses a plain "{0}" format. A missing reading yields
        /// an empty string, not 0.
        /// </summary>
        public virtual void CreateCurrentVoltText(bool includeTextExtra,out string current, out string voltage)
        {
            current = this.HasCurrent
                ? string.Format(includeTextExtra ? Resources.LightingAFormat : "{0}", this.Current)
                : string.Empty;
            voltage = this.HasVoltage
                ? string.Format(includeTextExtra ? Resources.LightingVFormat : "{0}", this.Voltage)
                : string.Empty;
        }

        public override string CreateStatusText(bool includeState, bool includeAVs)
        {
            List<string> list = new List<string>();

            if (includeAVs)
            {
                // Produces one combined entry when both readings are present, otherwise whichever
                // one exists. With neither reading, or with includeAVs false, the result is empty,
                // and includeState is not read.
                if (this.HasVoltage && this.HasCurrent)
                    list.Add(string.Format(Resources.LightingVaFormat, this.Voltage, this.Current));
                else if (this.HasCurrent)
                    list.Add(string.Format(Resources.LightingAFormat, this.Current));
                else if (this.HasVoltage)
                    list.Add(string.Format(Resources.LightingVFormat, this.Voltage));
            }

            return string.Join(", ", list.ToArray());
        }

        #endregion // Methods


        #region Constructors

        protected EasiCheckDevice()
        {
        }

        protected EasiCheckDevice(int address) : base(address)
        {
        }

        protected EasiCheckDevice(int address, int typeID) : base(address, typeID)
        {
        }

        protected EasiCheckDevice(int address, int typeID, int av0, int av1) : base(address, typeID, av0, av1)
        {
        }

        #endregion
    }
}
