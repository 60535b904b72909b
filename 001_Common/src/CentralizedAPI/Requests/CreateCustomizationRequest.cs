/*
 * Request body pairing optional customization settings with logo content and its file extension,
 * both defaulting to empty strings.
 */
using Common.Client.Models;

namespace CentralizedAPI.Requests
{
    public class CreateCustomizationRequest
    {
        public CustomizationInfo? CustomizationInfo { get; set; }
        public string LogoContent { get; set; } = string.Empty;
        public string LogoExtension { get; set; } = string.Empty;
    }
}
