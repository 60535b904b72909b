/*
 * Base JSON reply with a status and error text; ResponseStatus holds the two status strings, "OK"
 * and "KO".
 */
namespace Common.Client.Messages
{
    using Newtonsoft.Json;

    public class JsonPostResponse
    {
        [JsonProperty("Status")]
        public string Status { get; set; }

        [JsonProperty("Error")]
        public string Error { get; set; }
    }

    public static class ResponseStatus
    {
        public static readonly string OK = "OK";
        public static readonly string KO = "KO";
    }
}
