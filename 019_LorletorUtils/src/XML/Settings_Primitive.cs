/*
 * Wraps a single value as a Settings object, with change notification, copying, equality and
 * hashing all based on that value. The closed subclasses below give common value types a
 * non-generic name. PackedSettings.PackSettings refuses generic types, so a BoolSetting can be
 * packed while a ValueSetting<bool> cannot.
 */
using Lorletor.Utils.Properties;

namespace Lorletor.Utils.XML
{
    public class ValueSetting<TValue> : Settings
    {
        private TValue mValue;

        #region Public Properties

        public TValue Value
        {
            get
            {
                return mValue;
            }

            set
            {
                // Compared with object Equals, so structs and strings compare by value. Other
                // types compare by reference unless they override Equals. PropertyChanged fires
                // only on an actual change.
                if (Equals(value, mValue))
                {
                    return;
                }

                mValue = value;
                xPropertyChanged("Value");
            }
        }

        #endregion Public Properties

        public ValueSetting()
        {
            // The field already holds the default, so this assignment raises no notification.
            Value = default(TValue);
        }

        public ValueSetting(TValue value)
        {
            Value = value;
        }

        protected override ISettings xNew() { return new ValueSetting<TValue>(); }
        protected override void xCopyFrom(Settings obj)
        {
            base.xCopyFrom(obj);

            var v = obj as ValueSetting<TValue>;
            // Copying from any other type throws after the base state has been copied; the value
            // itself goes through sSafeCopy.
            if (v == null) { throw new System.InvalidCastException(); }
            Value = sSafeCopy(v.Value);
        }
        protected override bool xEquals(Settings obj)
        {
            if (!base.xEquals(obj)) { return false; }

            var v = obj as ValueSetting<TValue>;
            if (v == null) { return xRetNotEqual(); }
            return Equals(Value, v.Value) ? true : xRetNotEqual();
        }
        protected override int xHashCode()
        {
            // The same member that xEquals compares is hashed.
            return base.xHashCode() ^ sSafeHash(Value);
        }
    }

    /// <summary>
    /// LinearScript.SavePack stores each node's skipped flag as one of these.
    /// </summary>
    public class BoolSetting    : ValueSetting<bool>    { public BoolSetting() { } public BoolSetting(bool    value) : base(value) { } }
    public class IntSetting     : ValueSetting<int>     { public IntSetting() { } public IntSetting(int      value) : base(value) { } }
    public class FloatSetting   : ValueSetting<float>   { public FloatSetting() { } public FloatSetting(float  value) : base(value) { } }
    public class DoubleSetting  : ValueSetting<double>  { public DoubleSetting() { } public DoubleSetting(double value) : base(value) { } }
    public class DecimalSetting : ValueSetting<decimal> { public DecimalSetting() { } public DecimalSetting(decimal value) : base(value) { } }
    public class ByteSetting    : ValueSetting<byte>    { public ByteSetting() { } public ByteSetting(byte   value) : base(value) { } }
    public class CharSetting    : ValueSetting<char>    { public CharSetting() { } public CharSetting(char   value) : base(value) { } }
    public class StringSetting  : ValueSetting<string>  { public StringSetting() { } public StringSetting(string value) : base(value) { } }
    public class LongSetting    : ValueSetting<long>    { public LongSetting() { } public LongSetting(long value) : base(value) { } }
}
