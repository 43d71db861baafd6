/*
 * Declares an abstract base for a change that subclasses apply to a given object.
 */
namespace Lorletor.Utils
{
    public abstract class Mutation
    {
        public abstract void ApplyTo(object item);
    }
}
