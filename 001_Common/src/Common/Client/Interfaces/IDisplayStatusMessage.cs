/*
 * Contract for showing a status message, with an optional color that defaults to null.
 */
using Common.Client.Models;

namespace Common.Client.Interfaces
{
    public interface IDisplayStatusMessage
    {
        void DisplayStatusMessage(string text, ArgbColor? color = null);
    }
}
