using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using Lorletor.SI.Common;
using Lorletor.SI.Config;

namespace Dallatia.Tests.SICommon
{
    /// <summary>
    /// Under Mono the WPF-typed SISettings.FloorView cannot load; the first code that touches it
    /// (a test of any part) leaves it unloadable for the whole run, and from then on every class
    /// with a FloorView field that is not laid out yet fails to load too. The classes of the unit
    /// tree and model that hold one are laid out here, when the test assembly loads.
    /// </summary>
    internal static class LoadOrder
    {
        [ModuleInitializer]
        internal static void LayOutFloorViewHolders()
        {
            // An object made without its constructor must not reach a finalizer (a control's would
            // run Dispose on it).
            foreach (var type in new[] { typeof(SISettings.FireSite), typeof(SISettings.ECSite), typeof(UCLoop), typeof(FloorViewUnit), typeof(TestPanelUnit) })
                System.GC.SuppressFinalize(FormatterServices.GetUninitializedObject(type));
        }
    }
}

namespace System.Runtime.CompilerServices
{
    /// <summary>net48 lacks the attribute; the compiler only needs its name.</summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class ModuleInitializerAttribute : Attribute { }
}
