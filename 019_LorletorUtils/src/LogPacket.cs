/*
 * Holds a packet's bytes and its direction, and WasSent is the negation of WasRetrieved.
 */
namespace Lorletor.Utils
{
    public class LogPacket
    {
        public byte[] Content { get; }
        public bool WasRetrieved { get; }
        public bool WasSent { get { return !WasRetrieved; } }

        public LogPacket(byte[] content, bool wasRetrieved)
        {
            Content = content;
            WasRetrieved = wasRetrieved;
        }
    }
}
