/*
 * Wraps a value together with a callback so that every assignment to Value is reported, and
 * carries an arbitrary Source object alongside it.
 */
using System;

namespace Lorletor.Utils
{
    public class Editable<TSource, TValue>
    {
        private TValue mValue;
        private readonly Action<TValue> mUpdateAction;

        public TSource Source { get; private set; }
        public TValue Value
        {
            get { return mValue; }
            set
            {
                mValue = value;
                // The field is updated before the callback runs. The callback fires on every set,
                // even when the value is unchanged, and it must be non-null for Value to be set.
                mUpdateAction.Invoke(value);
            }
        }

        public Editable(TSource source, TValue value, Action<TValue> updateAction)
        {
            Source = source;
            mValue = value;
            mUpdateAction = updateAction;
        }

        public Editable<TNewSource, TValue> ToNewSource<TNewSource>(TNewSource source)
        {
            // The copy starts with the current value and shares the same callback, but from then
            // on it holds its own value.
            return new Editable<TNewSource, TValue>(source, mValue, mUpdateAction);
        }

        public override string ToString()
        {
            return Value?.ToString() ?? string.Empty;
        }
    }

    public class Editable<TValue> : Editable<object, TValue>
    {
        public Editable(object source, TValue value, Action<TValue> updateAction) : base(source, value, updateAction)
        {
        }
    }
}
