/*
 * Describes one participant's connection within a session for reports, serialized with
 * Newtonsoft.Json.
 */
using Newtonsoft.Json;
using System;

namespace CentralizedAPI.Reports
{
    public class ParticipantConnection
    {
        /// <summary>
        /// JsonIgnore keeps SessionId out of serialized JSON and leaves it at 0 when deserializing.
        /// </summary>
        [JsonIgnore]
        public int SessionId { get; set; }
        public int UserId { get; set; }
        public string Username { get; set; }
        public double Duration { get; set; }
        public DateTime ConnectedAt { get; set; }
        public DateTime DisconnectedAt { get; set; }
    }
}
