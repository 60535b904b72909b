using CentralizedAPI.Requests;
using System.IO;

namespace RemoteSupport.Helpers
{
    /// <summary>
    /// Builds a customized client. Generate comes with the customization issue.
    /// </summary>
    public static class ExeCustomPayload
    {
        public static readonly string TempCustomizationFolderName = Path.Combine(Path.GetTempPath(), "customization");
        public static readonly string TempCustomInfosFilePath = Path.Combine(TempCustomizationFolderName, "CustomizationInfo.json");

        public static bool Generate(string exeFilePath, CreateCustomizationRequest request)
        {
            return false;
        }
    }
}
