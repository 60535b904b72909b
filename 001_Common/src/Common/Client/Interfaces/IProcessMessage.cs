/*
 * Contract for handling one received GenericMessage.
 */
using Common.Client.Messages;

namespace Common.Client.Interfaces
{
    public interface IProcessMessage
    {
        void ProcessMessage(GenericMessage message);
    }
}
