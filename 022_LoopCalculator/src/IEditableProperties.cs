/*
 * Declares two contracts, one toggling a simple refresh loop and one clearing events.
 */
namespace LoopCalculator
{
    public interface IUCPanelsLoops
    {
        bool EnableSimpleRefreshLoop { get; set; }
    }
    public interface IEditableProperties
    {
        void ClearEvents();
    }
}
