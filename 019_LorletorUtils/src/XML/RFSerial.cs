/*
 * Holds a three-byte serial number as a Settings object. ByInt is the form written to XML, and it
 * packs the bytes into a 24-bit integer. ByString gives uppercase hex text for display and
 * ToString. By3Bytes exposes the raw array. Copying, equality and hashing all work through ByInt,
 * on top of the base Settings behaviour.
 */
using System;
using System.Xml.Serialization;

namespace Lorletor.Utils.XML
{
    public class RFSerial : Settings
    {
        //
        // Properties (Serializable)
        //

        public int ByInt
        {
            // The bytes are read big-endian, with mSerial[0] as the high byte: {0x12, 0x34, 0x56}
            // gives 0x123456 (1193046).
            get { return ((int)mSerial[0] << 16) | ((int)mSerial[1] << 8) | ((int)mSerial[2]); }
            set
            {
                // Only the low 24 bits are kept. 0x01123456 is stored as 12 34 56 and reads back
                // as 0x123456, and -1 is stored as FF FF FF and reads back as 16777215.
                mSerial[0] = (byte)((0x00FF0000 & value) >> 16);
                mSerial[1] = (byte)((0x0000FF00 & value) >> 8);
                mSerial[2] = (byte)((0x000000FF & value));
            }
        }
        [XmlIgnore()]
        public string ByString
        {
            get { return Formatters.HexName(mSerial).ToUpper(); }
        }
        [XmlIgnore()]
        public byte[] By3Bytes
        {
            get { return mSerial; }
            // A null or wrong-length array becomes three zero bytes. A valid array is stored as
            // given, and the getter returns the same array, so writing into it changes the serial.
            set { mSerial = value == null || value.Length != 3 ? new byte[3] : value; }
        }


        //
        // Fields
        //

        private byte[] mSerial = new byte[3];


        //
        // Constructor & Destructor
        //

        public RFSerial()
        {
        }

        public RFSerial(int serial)
        {
            ByInt = serial;
        }

        public RFSerial(byte[] serial)
        {
            By3Bytes = serial;
        }

        public RFSerial(byte b1, byte b2, byte b3)
        {
            By3Bytes = new byte[] { b1, b2, b3 };
        }


        //
        // Methods
        //

        #region PUBLIC

        public override string ToString()
        {
            return ByString;
        }

        #endregion

        #region PRIVATE

        #endregion

        #region Overrides

        protected override ISettings xNew()
        {
            return new RFSerial();
        }

        protected override void xCopyFrom(Settings obj)
        {
            base.xCopyFrom(obj);

            var topic = obj as RFSerial;
            if (topic == null)
                throw new InvalidCastException();

            // Copying through ByInt fills this instance's own array rather than sharing the
            // source's array.
            ByInt = topic.ByInt;
        }

        protected override bool xEquals(Settings obj)
        {
            if (!base.xEquals(obj))
                return false;

            var topic = obj as RFSerial;
            if (topic == null)
                return xRetNotEqual();

            // When the integers differ, the result is whatever xRetNotEqual returns.
            return ByInt == topic.ByInt || xRetNotEqual();
        }

        protected override int xHashCode()
        {
            return base.xHashCode() ^ ByInt.GetHashCode();
        }

        #endregion
    }
}
