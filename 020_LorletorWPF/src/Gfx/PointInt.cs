/*
 * An integer pixel coordinate with value equality, used as the point type that the filters and
 * pixel processors pass around.
 */
namespace Lorletor.WPF.Gfx
{
    public struct PointInt
    {
        public int X { get; set; }
        public int Y { get; set; }

        public PointInt(int x, int y)
        {
            X = x;
            Y = y;
        }

        public override bool Equals(object obj)
        {
            return obj is PointInt ? ((PointInt)obj).X == X && ((PointInt)obj).Y == Y : false;
        }

        public override int GetHashCode()
        {
            // XOR of the coordinate hashes; for ints these are the values themselves, so (1, 2)
            // and (2, 1) both give 3.
            return X.GetHashCode() ^ Y.GetHashCode();
        }

        public PointInt[] GetAdjacentPoints()
        {
            // Lists the eight surrounding points row by row from the top-left, excluding this one;
            // nothing here limits them to an image's bounds.
            return new PointInt[] {
                new PointInt(X - 1, Y - 1), new PointInt(X, Y - 1), new PointInt(X + 1, Y - 1),
                new PointInt(X - 1, Y), new PointInt(X + 1, Y),
                new PointInt(X - 1, Y + 1), new PointInt(X, Y + 1), new PointInt(X + 1, Y + 1)
            };
        }

        public override string ToString()
        {
            return string.Format("{0},{1}", X, Y);
        }
    }
}
