using System;

namespace CentralizedAPI.Responses
{
    public class ClientSubscriptionResponse
    {
        public int Version { get; set; }
        public DateTime? EndDate { get; set; }
    }
}
