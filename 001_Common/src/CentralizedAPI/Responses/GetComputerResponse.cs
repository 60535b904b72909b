/*
 * Response carrying a computer's remote support ID, its relay address and port, and the time its
 * trial started.
 */
using System;

namespace CentralizedAPI.Responses
{
    public class GetComputerResponse
    {
        public string? RemoteSupportId { get; set; }
        public string? RelayAddress { get; set; }
        public int RelayPort { get; set; }
        public DateTime TrialStartedAt { get; set; }
    }
}
