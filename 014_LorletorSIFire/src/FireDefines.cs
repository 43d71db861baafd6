using Lorletor.SI.LoopCalculator;
using Lorletor.Utils;

namespace Lorletor.SI.Fire {
    /// <summary>
    /// Holds the product catalogue shared across the fire module.
    /// </summary>
    public static class FireDefines {
        /// <summary>
        /// The static constructor does not set this. It stays null until assigned elsewhere.
        /// </summary>
        public static OrderProducts AllProducts;

        static FireDefines() {
        }

        /// <summary>
        /// The code stored for the text of a product cell: the ID of the listed product at the
        /// text's index in items, or for other text the part before the first colon, so
        /// "1234: Name" gives "1234". With a leading colon or no colon, the whole text is kept.
        /// </summary>
        public static string sProductCode(string text, System.Collections.IList items, System.Collections.Generic.IList<OrderProduct> products) {
            int index = items.IndexOf(text);
            if (index >= 0 && index < products.Count)
                return products[index].ID;
            int colon = text.IndexOf(':');
            return colon > 0 ? text.Substring(0, colon) : text;
        }
    }
}
