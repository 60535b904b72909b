/*
 * A plain data holder for branding: logo URL, name, subtitle, mode flag, purchase link, and an RGB
 * color whose use IsColorConfigured marks.
 */
namespace Common.Client.Models
{
    public class CustomizationInfo
    {
        public string LogoUrl { get; set; }
        public string Name { get; set; }
        public string Subtitle { get; set; }
        public bool FullMode { get; set; }
        public string BuyNowLink { get; set; }

        public int ColorR { get; set; }
        public int ColorG { get; set; }
        public int ColorB { get; set; }
        public bool IsColorConfigured { get; set; }
    }
}
