/*
 * Models the loop cable as a type choice plus the width and impedance that go with it, and plugs
 * into the Settings machinery through the x-prefixed overrides. Setting Type to a standard size
 * fills in width and impedance from a fixed table. CUSTOM keeps whatever values were already
 * there, so a custom cable starts from the last standard values and is then edited through Width
 * and Impedance. sGetAllCables gives one fresh instance per type for selection lists.
 */
using System;
using System.Collections.Generic;
using Lorletor.Utils.XML;

namespace Lorletor.SI.LoopCalculator
{
    public class Cable : Settings
    {
        public enum TYPE { W0_8, W1_0, W1_5, W2_5, CUSTOM };
        TYPE mType = TYPE.W1_5;
        public TYPE Type
        {
            get { return mType; }
            set
            {
                mType = value;
                // CUSTOM has no case, so width and impedance stay as they were; for example, going
                // from W2_5 to CUSTOM keeps 2.5 and 7.41.
                switch (mType)
                {
                    case TYPE.W0_8:
                        mWidth = 0.8M;
                        mImpedance = 37.00M;
                        break;
                    case TYPE.W1_0:
                        mWidth = 1.0M;
                        mImpedance = 18.10M;
                        break;
                    case TYPE.W1_5:
                        mWidth = 1.5M;
                        mImpedance = 12.10M;
                        break;
                    case TYPE.W2_5:
                        mWidth = 2.5M;
                        mImpedance = 7.41M;
                        break;
                }
            }
        }

        public Cable() { Type = TYPE.W1_5; }
        /// <summary>
        /// Setting W1_5 first gives a CUSTOM cable a width of 1.5 and an impedance of 12.10,
        /// because the later Type = CUSTOM leaves both values alone.
        /// </summary>
        public Cable(TYPE type) { if (type == TYPE.CUSTOM) Type = TYPE.W1_5;  Type = type; }

        public override string ToString()
        {
            if (Type == TYPE.CUSTOM)
                return Properties.Resources.CustomCableDesc;
            return string.Format(Properties.Resources.CableDesc, mWidth);
        }

        decimal mWidth;
        public decimal Width {
            get { return mWidth; }
            set { mWidth = value; }
        }
        decimal mImpedance;
        public decimal Impedance
        {
            get { return mImpedance; }
            set { mImpedance = value; }
        }
        [System.Xml.Serialization.XmlIgnore()]
        public string FullDescription
        {
            get
            {
                if (Type == TYPE.CUSTOM)
                    return string.Format(Properties.Resources.CableCustomOhms, Impedance);
                return ToString();
            }
        }

        /// <summary>
        /// Copies width and impedance but leaves Type alone, so a CUSTOM cable can take a standard
        /// cable's values and stay CUSTOM.
        /// </summary>
        public void CopyValuesOnlyFrom(Cable rhs)
        {
            mWidth = rhs.mWidth;
            mImpedance = rhs.mImpedance;
        }

        public static List<Cable> sGetAllCables()
        {
            return new List<Cable>()
            {
                new Cable(TYPE.W0_8), new Cable(TYPE.W1_0),
                new Cable(TYPE.W1_5),  new Cable(TYPE.W2_5),
                new Cable(TYPE.CUSTOM)
            };
        }

        #region Settings Methods

        protected override ISettings xNew() { return new Cable(); }
        protected override bool xEquals(Settings obj)
        {
            if (!base.xEquals(obj))
                return false;
            var rhs = obj as Cable;
            if (rhs == null)
                return false;
            return mType == rhs.mType && mWidth == rhs.mWidth && mImpedance == rhs.mImpedance;
        }
        protected override int xHashCode() { return base.xHashCode()
                                                      ^ mType.GetHashCode() ^ mWidth.GetHashCode() ^ mImpedance.GetHashCode(); }
        /// <summary>
        /// Assigns the fields directly rather than through the Type setter, so a copied CUSTOM
        /// cable keeps the source's edited width and impedance.
        /// </summary>
        protected override void xCopyFrom(Settings obj)
        {
            base.xCopyFrom(obj);
            var rhs = obj as Cable;
            if (rhs == null) return;
            mType = rhs.mType;
            mWidth = rhs.mWidth;
            mImpedance = rhs.mImpedance;
        }

        #endregion
    }
}
