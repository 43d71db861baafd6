namespace Lorletor.Utils.XML
{
    using System.Collections.Generic;
    using System;

    /// <summary>
    /// Represents an object that contains an ISettings element within itself.
    /// </summary>
    /// <typeparam name="T">The element type MUST implement ISettings</typeparam>
    public class SettingsHost<T>
        : Settings
        where T : class, ISettings
    {
        /// <summary>
        /// Gets or sets the value that is hosted by this settings object.
        /// </summary>
        public T Value { get; set; }

        /// <summary>
        /// Instantiates a new container for a settings element.
        /// </summary>
        public SettingsHost()
        {
            Value = default(T);
        }

        /// <summary>
        /// Instantiates a new container for a settings element with some value inside.
        /// </summary>
        /// <param name="value">The ISettings value</param>
        public SettingsHost(T value)
        {
            Value = value;
        }

        protected override ISettings xNew()
        {
            return new SettingsHost<T>();
        }

        protected override void xCopyFrom(Settings obj)
        {
            // Base state is copied first; the type check follows, so a wrong type throws only
            // after the base copy has run.
            base.xCopyFrom(obj);

            SettingsHost<T> s = obj as SettingsHost<T>;
            if (s == null)
                throw new InvalidCastException();

            // The hosted value is copied through sSafeCopy rather than shared, so the copy owns
            // its own value.
            Value = sSafeCopy<T>(s.Value);
        }

        protected override bool xEquals(Settings obj)
        {
            if (!base.xEquals(obj))
                return false;

            SettingsHost<T> s = obj as SettingsHost<T>;
            if (s == null)
                return xRetNotEqual();

            // Equality uses object.Equals on the hosted values, so two null values count as equal.
            return object.Equals(Value, s.Value)
                || xRetNotEqual();
        }

        protected override int xHashCode()
        {
            // Hosted value hash is XOR-ed into the base hash; sSafeHash is used so a null value
            // can take part.
            return base.xHashCode() ^ sSafeHash(Value);
        }

        protected override IEnumerable<ISettings> xEnumerateSubSettings()
        {
            foreach (var b in base.xEnumerateSubSettings())
                yield return b;
            // The hosted value is yielded after the base sub-settings, even when it is null.
            yield return Value;
        }
    }
}
