/*
 * Builds an ordered chain of mutations, optionally extending an earlier mutator's chain, and
 * applies each one in turn to an object.
 */
using System.Linq;

namespace Lorletor.Utils {
    public class Mutator {
        private Mutation[] mMutations;

        public Mutator(Mutation[] mutations)
            : this(null, mutations) {
        }

        public Mutator(Mutator previous, Mutation[] mutations) {
            // The earlier mutator's mutations run first, then the new ones; a null argument adds
            // nothing.
            this.mMutations = (previous?.mMutations ?? new Mutation[0]).Concat(mutations ?? new Mutation[0]).ToArray();
        }

        public void ApplyTo(object item) {
            foreach (var mutation in this.mMutations) {
                mutation.ApplyTo(item);
            }
        }
    }
}
