using System.Collections.Generic;

namespace Lorletor.WPF.Gfx
{
	/// <summary>
	/// Interface for an edge filling algorithm.
	/// </summary>
	public interface IProcessedEdge
	{
		/// <summary>
		/// Method to get all processed edge values.
		/// </summary>
		/// <returns>All processed edge values.</returns>
		IEnumerable<PointInt> GetProcessed();
		/// <summary>
		/// Method to get all unprocessed edge values.
		/// </summary>
		/// <returns>All unprocessed edge values.</returns>
		IEnumerable<PointInt> GetUnprocessedEdge();
	}
	/// <summary>
	/// Interface for a pixel filtering algorithm.
	/// </summary>
	public interface IPixelsFilter
	{
		/// <summary>
		/// Gets or sets the value determining if processing occurs only if a previous processor had a change.
		/// </summary>
		bool OnlyIfPriorHadChange { get; set; }
		/// <summary>
		/// Member to process a pixel array and deliver back the result.
		/// </summary>
		/// <param name="ctrl">The task control.</param>
		/// <param name="pixels">The incoming pixels to process. Output of processed data.</param>
		/// <param name="processedPixelCount">The number of altered pixels.</param>
		void Process(Utils.TaskControl ctrl, ref Pixels pixels, out int processedPixelCount);
	}
}
