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
    }
}
