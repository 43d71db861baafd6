using System.Linq;
using Ionic.Zip;

namespace Lorletor.Utils {
	/// <summary>
	/// ZipFile extension methods.
	/// </summary>
	public static class ZipFileEx {
		/// <summary>
		/// Calculates the total extracted size of the ZipFile.
		/// </summary>
		/// <param name="o">ZipFile to calculate the total extracted size of.</param>
		/// <returns>Size in bytes of the files when the ZipFile is extracted.</returns>
		public static long CalculateTotalExtractedSize(this ZipFile o) {
			// UncompressedSize values are read from the archive's own entry records, and the sum
			// is checked for overflow, so a huge total throws instead of wrapping.
			return o.Entries.Sum(r => r.UncompressedSize);
		}
	}
}
