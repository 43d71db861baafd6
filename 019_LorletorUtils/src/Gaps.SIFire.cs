using System.Windows.Forms;

namespace Lorletor.Utils
{
    /// <summary>
    /// Two values carried together, e.g. as a menu item's Tag (SI.Fire's device handler and
    /// input/output dialog).
    /// </summary>
    public class Paired<T1, T2>
    {
        public readonly T1 First;
        public readonly T2 Second;

        public Paired(T1 first, T2 second)
        {
            First = first;
            Second = second;
        }
    }

    /// <summary>
    /// The extension form of Windows.SetValue, as SI.Fire calls it (<c>numAddress.SetValue(x)</c>).
    /// </summary>
    public static class NumericUpDownEx
    {
        public static decimal SetValue(this NumericUpDown ctrl, decimal value)
        {
            return Windows.SetValue(ctrl, value);
        }
    }
}
