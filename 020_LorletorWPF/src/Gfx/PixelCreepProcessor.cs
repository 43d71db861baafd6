using System.Collections.Generic;
using Lorletor.Utils;

namespace Lorletor.WPF.Gfx
{
    /// <summary>
    /// Runs a per-pixel step over a Pixels buffer, starting at the border. In creep mode only the
    /// border pixels are offered first; each pixel the step processes hands on its eight
    /// neighbours, so processing spreads inward until it meets pixels the step refuses. Those
    /// refused pixels form the unprocessed edge. Otherwise every pixel is offered once.
    /// Steps read the source buffer as it was before the pass; changes go to a copy that
    /// replaces the buffer at the end.
    /// </summary>
    public class PixelCreepProcessor : IProcessedEdge
    {
        public delegate void ProcessPixel(PointInt pointInt, ref byte[] pixel, out bool wasProcessed, out bool pixelChanged);

        private readonly TaskControl mCtrl;
        private readonly ProcessPixel mProcess;
        private readonly bool mCreep;
        private readonly List<PointInt> mProcessed = new List<PointInt>();
        private readonly List<PointInt> mUnprocessedEdge = new List<PointInt>();

        public PixelCreepProcessor(TaskControl ctrl, ProcessPixel process, bool creep)
        {
            mCtrl = ctrl;
            mProcess = process;
            mCreep = creep;
        }

        public IEnumerable<PointInt> GetProcessed()
        {
            return mProcessed;
        }

        public IEnumerable<PointInt> GetUnprocessedEdge()
        {
            return mUnprocessedEdge;
        }

        /// <summary>
        /// Adds the number of changed pixels to processedPixelCount.
        /// </summary>
        public void ProcessFromOutside(ref Pixels pixels, ref int processedPixelCount)
        {
            mProcessed.Clear();
            mUnprocessedEdge.Clear();

            Pixels source = pixels;
            Pixels result = (Pixels)source.Clone();
            int width = source.Width;
            int height = source.Height;
            if (width < 1 || height < 1)
                return;

            bool[] visited = new bool[width * height];
            Stack<PointInt> pending = new Stack<PointInt>();
            byte[] bytes = new byte[source.Format.ByteSize];

            if (mCreep)
            {
                for (int x = 0; x < width; x++)
                {
                    xQueue(pending, visited, width, x, 0);
                    xQueue(pending, visited, width, x, height - 1);
                }
                for (int y = 1; y < height - 1; y++)
                {
                    xQueue(pending, visited, width, 0, y);
                    xQueue(pending, visited, width, width - 1, y);
                }
            }
            else
            {
                for (int y = height - 1; y >= 0; y--)
                    for (int x = width - 1; x >= 0; x--)
                        xQueue(pending, visited, width, x, y);
            }

            int done = 0;
            while (pending.Count > 0)
            {
                if ((++done & 0xFFF) == 0)
                    mCtrl?.EnsureShouldContinue();

                PointInt p = pending.Pop();
                source.GetPixelBytes(p.X, p.Y, bytes);
                bool wasProcessed;
                bool pixelChanged;
                mProcess(p, ref bytes, out wasProcessed, out pixelChanged);

                if (pixelChanged)
                {
                    result.SetPixelBytes(p.X, p.Y, bytes);
                    processedPixelCount++;
                }

                if (!wasProcessed)
                {
                    mUnprocessedEdge.Add(p);
                    continue;
                }

                mProcessed.Add(p);
                if (mCreep)
                {
                    foreach (PointInt n in p.GetAdjacentPoints())
                    {
                        if (n.X >= 0 && n.X < width && n.Y >= 0 && n.Y < height)
                            xQueue(pending, visited, width, n.X, n.Y);
                    }
                }
            }

            pixels = result;
        }

        private static void xQueue(Stack<PointInt> pending, bool[] visited, int width, int x, int y)
        {
            int index = y * width + x;
            if (visited[index])
                return;
            visited[index] = true;
            pending.Push(new PointInt(x, y));
        }
    }
}
