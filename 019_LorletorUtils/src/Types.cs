/*
 * Holds a helper for conditional reference casts.
 */
namespace Lorletor.Utils
{
	public static class Types
	{
        /// <summary>
        /// Assigns dest and returns true only when source is a T; otherwise dest is left unchanged.
        /// </summary>
        public static bool TryCast<T>(object source, ref T dest)
            where T: class
        {
            T val = source as T;
            if (val != null)
            {
                dest = val;
                return true;
            }
            else
                return false;
        }
	}
}
