/*
 * Response describing a license check: user ID, optional subscription, machine ID, and trial start
 * times for both the user and the computer.
 */
using System;

namespace CentralizedAPI.Responses
{
    public class LicenseResponse
    {
        public int UserId { get; set; }
        public ClientSubscriptionResponse? Subscription { get; set; }
        /// <summary>
        /// Both trial start times default to DateTime.MinValue when not assigned, and MachineId
        /// defaults to empty.
        /// </summary>
        public DateTime UserTrialStartedAt { get; set; } = DateTime.MinValue;
        public string MachineId { get; set; } = "";
        public DateTime ComputerTrialStartedAt { get; set; } = DateTime.MinValue;
    }
}
