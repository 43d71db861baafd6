using Lorletor.Panels.Common;
using Lorletor.Utils;

namespace LoopCalculator
{
    public static class LoopCalculatorBranding
    {
        /// <summary>
        /// Inherits the nested Dallatia below, so the default is Dallatia branding.
        /// </summary>
        public class Default : Dallatia { public Default() { } }

        /// <summary>
        /// global:: keeps the nested Dallatia and Lorletor classes from shadowing the Lorletor
        /// namespace and base types.
        /// </summary>
        public class Dallatia : global::Lorletor.Utils.ProductBranding.Dallatia
        {
            public Dallatia() : base(new LoopCalculatorProduct.Default(COMPANYTITLE)) { }
        }

        public class Lorletor : global::Lorletor.Utils.ProductBranding.Lorletor
        {
            public Lorletor() : base(new LoopCalculatorProduct.Default(COMPANYTITLE)) { }
        }

        public class DallatiaJaltetia : global::Lorletor.Utils.ProductBranding.JaltetiaDallatia
        {
            public DallatiaJaltetia() : base(new LoopCalculatorProduct.Jaltetia(global::Lorletor.Utils.ProductBranding.Dallatia.COMPANYTITLE)) { }
            /// <summary>
            /// Regional brands override panel mutations to offer their own panel model.
            /// </summary>
            public override Mutation[] CreatePanelMutations() => new Mutation[] { new PanelMutation(7, COP3000) };
        }

        public class DallatiaAras : global::Lorletor.Utils.ProductBranding.ArasDallatia
        {
            public DallatiaAras() : base(new LoopCalculatorProduct.Aras(global::Lorletor.Utils.ProductBranding.ArasDallatia.COMPANYTITLE)) { }
            public override Mutation[] CreatePanelMutations() => new Mutation[] { new PanelMutation(7, FIRAS2000) };
        }
    }
}
