using CentralizedAPI.Requests;
using Common.Client;
using Common.Client.Models;
using log4net;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;

namespace RemoteSupport.Helpers
{
    /// <summary>
    /// Builds a customized client: original.bin (a copy of the program's own exe), then the files of
    /// the customization folder (name, length, bytes), then a trailer holding the offset where those
    /// files start and a marker, so that the started client finds them at the end of its own exe.
    /// </summary>
    public static class ExeCustomPayload
    {
        private static readonly ILog log = LogManager.GetLogger("ExeCustomPayload");
        private const string Marker = "RSCUSTOM";

        public static readonly string TempCustomizationFolderName = "customization";
        public static readonly string TempCustomInfosFilePath = Path.Combine(TempCustomizationFolderName, "CustomizationInfo.json");
        public static readonly string BlobInfosFilePath = Path.Combine(TempCustomizationFolderName, "BlobInfos.json");

        public static bool Generate(string exeFilePath, CreateCustomizationRequest request)
        {
            bool writing = false;
            try
            {
                byte[] original = File.ReadAllBytes("original.bin");
                Guid customizationId = Task.Run(() => UserClient.CreateCustomization(request)).Result;
                if (customizationId == Guid.Empty)
                    return false;
                File.WriteAllText(BlobInfosFilePath, JsonConvert.SerializeObject(new BlobInfos() { CustomizationId = customizationId }));

                writing = true;
                using (var writer = new BinaryWriter(File.Create(exeFilePath)))
                {
                    writer.Write(original);
                    foreach (string file in Directory.GetFiles(TempCustomizationFolderName))
                    {
                        byte[] content = File.ReadAllBytes(file);
                        writer.Write(Path.GetFileName(file));
                        writer.Write(content.Length);
                        writer.Write(content);
                    }
                    writer.Write((long)original.Length);
                    writer.Write(Encoding.ASCII.GetBytes(Marker));
                }
                // The generated client reads the same settings as this program (hosts of this machine).
                string config = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
                if (File.Exists(config))
                    File.Copy(config, exeFilePath + ".config", true);
                return true;
            }
            catch (Exception e)
            {
                log.Error("Cannot generate the customized client " + exeFilePath, e);
                if (writing && File.Exists(exeFilePath))
                    File.Delete(exeFilePath);
                return false;
            }
        }

        /// <summary>
        /// Restores the customization folder from the payload at the end of the given exe; false when
        /// the exe holds none.
        /// </summary>
        public static bool Restore(string exeFilePath)
        {
            using (var reader = new BinaryReader(File.OpenRead(exeFilePath)))
            {
                long trailer = reader.BaseStream.Length - sizeof(long) - Marker.Length;
                if (trailer < 0)
                    return false;
                reader.BaseStream.Position = trailer;
                long start = reader.ReadInt64();
                if (Encoding.ASCII.GetString(reader.ReadBytes(Marker.Length)) != Marker)
                    return false;

                if (Directory.Exists(TempCustomizationFolderName))
                    Directory.Delete(TempCustomizationFolderName, true);
                Directory.CreateDirectory(TempCustomizationFolderName);
                reader.BaseStream.Position = start;
                while (reader.BaseStream.Position < trailer)
                {
                    string name = reader.ReadString();
                    File.WriteAllBytes(Path.Combine(TempCustomizationFolderName, Path.GetFileName(name)), reader.ReadBytes(reader.ReadInt32()));
                }
                return true;
            }
        }
    }
}
