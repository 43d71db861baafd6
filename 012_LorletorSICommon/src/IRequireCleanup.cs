/*
 * Declares one parameterless Cleanup method for implementing types to provide.
 */
namespace Lorletor.SI.Common
{
    public interface IRequireCleanup
    {
        void Cleanup();
    }
}
