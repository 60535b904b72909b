/*
 * JSON shapes for a posted computer event: the outer object adds a computer GUID, a client ID and
 * a nested message to the inherited Status and Error fields. UnattendedCommandEventMessage copies
 * these fields into its binary form.
 */
namespace Common.Client.Messages
{
    using Newtonsoft.Json;

    public class ComputerEventPostMessage : JsonPostResponse
    {
        [JsonProperty("ComputerGuid")]
        public string ComputerGuid { get; set; }

        [JsonProperty("ClientId")]
        public string ClientId { get; set; }

        [JsonProperty("Message")]
        public ComputerEventMessage Message { get; set; }
    }

    public class ComputerEventMessage
    {
        [JsonProperty("Text")]
        public string Text { get; set; }

        [JsonProperty("Type")]
        public TextType Type { get; set; }

        [JsonProperty("WorkingDirectory")]
        public string WorkingDirectory { get; set; }

        [JsonProperty("OutputId")]
        public uint OutputId { get; set; }
    }
}
