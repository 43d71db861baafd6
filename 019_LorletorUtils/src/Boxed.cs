namespace Lorletor.Utils
{
    /// <summary>
    /// Allows a value type to be passed around by reference.
    /// </summary>
    public class Boxed<T>
    {
        /// <summary>
        /// Value is mutable, so every holder of the same Boxed instance sees changes.
        /// </summary>
        public T Value { get; set; }

        public Boxed()
        {
            Value = default(T);
        }

        public Boxed(T value)
        {
            Value = value;
        }

        public override string ToString()
        {
            // A null value prints as an empty string.
            return Value?.ToString() ?? string.Empty;
        }
    }
}
