/*
 * Defines the saved calculation as a tree: a Calc holds a site name and its panels, each Panel
 * holds loops plus lists of conventional sounders, aux boards and accessories, and each Loop holds
 * devices. Calc.sSave and Calc.sLoad write and read the whole tree as XML with XmlSerializer.
 * Clone on each level copies the level below, so a copy can be edited without touching the source.
 * Equals compares every level by value, while GetHashCode uses only list counts.
 */
using System;
using System.Collections.Generic;
using Lorletor.Utils.XML;

namespace Lorletor.SI.LoopCalculator
{
    /// <summary>
    /// Holds the settings and contents of one panel; it offers Clone without implementing
    /// ICloneable, so callers use Clone directly rather than through the interface.
    /// </summary>
    public class Panel
    {
        public string Name = "";
        public int Type;
        public List<Loop> Loops = new List<Loop>();
        public decimal MaxBatteryPower;
        public decimal AmpsRequirementStandby;
        public decimal AmpsRequirementAlarm;
        public decimal MaxCurrentPerLoop;
        public decimal MaxCurrentSounders;
        public decimal BatteryCapacity;
        public decimal DiscountRate = 100M;
        public bool NetPriceKnown;
        public decimal NetPrice;
        public string NetProdCode = "";
        public int BatteryStandbyTimeHours;
        public int BatteryAlarmTimeMins;
        public List<Device> ConvSounders = new List<Device>();
        public List<Device> AuxBoards = new List<Device>();
        public List<Device> Accessories = new List<Device>();
        public int MaxConvSoundersOutputs;
        public int MaxLoopLength;

        public Panel() { }
        /// <summary>
        /// Name comes from the argument and Type is copied from the panel description's TypeID; the
        /// limits and currents keep their defaults.
        /// </summary>
        public Panel(string name, Lorletor.Panels.Common.Panel pb)
        {
            Name = name;
            Type = pb.TypeID;
            PanelBase = pb;
        }

        #region IClonable

        /// <summary>
        /// PanelBase takes no part in the comparison, so two panels with different descriptions but
        /// identical values are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var rhs = obj as Panel;
            if (rhs == null)
                return false;
            return Name.Equals(rhs.Name)
                && Type == rhs.Type
                && MaxBatteryPower == rhs.MaxBatteryPower
                && AmpsRequirementStandby == rhs.AmpsRequirementStandby && AmpsRequirementAlarm == rhs.AmpsRequirementAlarm
                && MaxCurrentPerLoop == rhs.MaxCurrentPerLoop && MaxCurrentSounders == rhs.MaxCurrentSounders
                && BatteryCapacity == rhs.BatteryCapacity
                && DiscountRate == rhs.DiscountRate
                && NetPriceKnown == rhs.NetPriceKnown && NetPrice == rhs.NetPrice && NetProdCode == rhs.NetProdCode
                && BatteryStandbyTimeHours == rhs.BatteryStandbyTimeHours && BatteryAlarmTimeMins == rhs.BatteryAlarmTimeMins
                && Collections.AllEquals(Loops, rhs.Loops)
                && Collections.AllEquals(ConvSounders, rhs.ConvSounders) && Collections.AllEquals(AuxBoards, rhs.AuxBoards)
                && Collections.AllEquals(Accessories, rhs.Accessories)
                && MaxConvSoundersOutputs == rhs.MaxConvSoundersOutputs && MaxLoopLength == rhs.MaxLoopLength;
        }
        public override int GetHashCode()
        {
            // Uses list counts rather than list references, so equal panels hash alike.
            return Name.GetHashCode() ^ Type.GetHashCode()
                ^ Loops.Count.GetHashCode()
                ^ MaxBatteryPower.GetHashCode()
                ^ AmpsRequirementStandby.GetHashCode() ^ AmpsRequirementAlarm.GetHashCode()
                ^ MaxCurrentPerLoop.GetHashCode() ^ MaxCurrentSounders.GetHashCode()
                ^ BatteryCapacity.GetHashCode()
                ^ DiscountRate.GetHashCode()
                ^ NetPriceKnown.GetHashCode() ^ NetPrice.GetHashCode() ^ NetProdCode.GetHashCode()
                ^ BatteryStandbyTimeHours.GetHashCode() ^ BatteryAlarmTimeMins.GetHashCode()
                ^ ConvSounders.Count.GetHashCode() ^ AuxBoards.Count.GetHashCode() ^ Accessories.Count.GetHashCode()
                ^ MaxConvSoundersOutputs.GetHashCode() ^ MaxLoopLength.GetHashCode();
        }

        public object Clone()
        {
            var p = new Panel();
            // PanelBase is shared by reference, while the loops and all three device lists are
            // cloned element by element.
            p.PanelBase = PanelBase;
            p.Name = Name;
            p.Type = Type;
            p.MaxBatteryPower = MaxBatteryPower;
            p.AmpsRequirementStandby = AmpsRequirementStandby;
            p.AmpsRequirementAlarm = AmpsRequirementAlarm;
            p.MaxCurrentPerLoop = MaxCurrentPerLoop;
            p.MaxCurrentSounders = MaxCurrentSounders;
            p.BatteryCapacity = BatteryCapacity;
            p.DiscountRate = DiscountRate;
            p.NetPriceKnown = NetPriceKnown;
            p.NetPrice = NetPrice;
            p.NetProdCode = NetProdCode;
            p.BatteryStandbyTimeHours = BatteryStandbyTimeHours;
            p.BatteryAlarmTimeMins = BatteryAlarmTimeMins;
            foreach (var l in Loops)
                p.Loops.Add(l.Clone() as Loop);
            foreach (var cs in ConvSounders)
                p.ConvSounders.Add(cs.Clone() as Device);
            foreach (var ab in AuxBoards)
                p.AuxBoards.Add(ab.Clone() as Device);
            foreach (var ac in Accessories)
                p.Accessories.Add(ac.Clone() as Device);
            p.MaxConvSoundersOutputs = MaxConvSoundersOutputs;
            p.MaxLoopLength = MaxLoopLength;
            return p;
        }

        #endregion

        #region Calc specific members

        /// <summary>
        /// Reference to the panel description passed to the constructor; Clone shares it, and
        /// Equals and GetHashCode ignore it.
        /// </summary>
        public Lorletor.Panels.Common.Panel PanelBase;

        #endregion
    }

    /// <summary>
    /// Root object that sSave and sLoad read and write; like Panel, it has Clone without
    /// implementing ICloneable.
    /// </summary>
    public class Calc
    {
        public string SiteName = "";
        public List<Panel> Panels = new List<Panel>();

        public Calc() { }

        #region Override

        public override bool Equals(object obj)
        {
            var rhs = obj as Calc;
            if (rhs == null)
                return false;
            return SiteName.Equals(rhs.SiteName)
                && Collections.AllEquals(Panels, rhs.Panels);
        }
        public override int GetHashCode()
        {
            // Uses the Panels count rather than its reference, so equal calcs hash alike.
            return SiteName.GetHashCode()
                ^ Panels.Count.GetHashCode();
        }
        /// <summary>
        /// Each panel is cloned, which in turn clones its loops and their devices, so the whole
        /// tree is copied.
        /// </summary>
        public object Clone()
        {
            var c = new Calc();
            c.SiteName = SiteName;
            foreach (var p in Panels)
                c.Panels.Add(p.Clone() as Panel);
            return c;
        }

        #endregion

        #region Serialisation

        /// <summary>
        /// Reads the whole calculation tree from an XML file; errors from XmlSerializer propagate
        /// to the caller, and the using block closes the file either way.
        /// </summary>
        public static Calc sLoad(string file)
        {
            using (var fs = System.IO.File.OpenRead(file))
            {
                var sx = new System.Xml.Serialization.XmlSerializer(typeof(Calc));
                return sx.Deserialize(fs) as Calc;
            }
        }

        /// <summary>
        /// FileMode.Create truncates an existing file before writing, and the using block closes
        /// the stream even if Serialize throws.
        /// </summary>
        public static void sSave(string file, Calc settings)
        {
            using (var fs = new System.IO.FileStream(file, System.IO.FileMode.Create, System.IO.FileAccess.Write))
            {
                var sx = new System.Xml.Serialization.XmlSerializer(typeof(Calc));
                sx.Serialize(fs, settings);
            }
        }
        #endregion
    }
}
