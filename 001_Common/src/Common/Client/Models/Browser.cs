/*
 * A plain data holder that describes a browser by name, executable path, icon path and version
 * text.
 */
namespace Common.Client.Models
{
    public class Browser
    {
        public string Name { get; set; }
        public string Path { get; set; }
        public string IconPath { get; set; }
        public string Version { get; set; }
    }
}
