namespace CentralizedAPI.Models
{
    public class WakeOnLanInfos
    {
        public string IpAddress { get; set; }
        public string MacAddresses { get; set; }
        public bool IsEnabled { get; set; }
    }
}
