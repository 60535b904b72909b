/*
 * Turns INI-formatted text into a list of named sections whose values have their {…} expressions
 * evaluated by SharerInfoParamParser.TryCompute. The text is parsed through a temporary file,
 * sections and keys with empty names are skipped, and errors are logged instead of thrown.
 */
using Common.Client.Interfaces;
using IniParser;
using IniParser.Model;
using log4net;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Common.Client.Models
{
    public class SharerInfo
    {
        private static readonly ILog log = LogManager.GetLogger("SharerInfoParser");

        public List<SharerInfoSection> sharerInfoSections;
        public string fileName = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public SharerInfo(string sharerInfo, IRegistryHelper registryHelper = null)
        {
            // Empty or null input returns before the list is created, so sharerInfoSections stays
            // null.
            if (string.IsNullOrEmpty(sharerInfo)) { return; }

            try
            {
                sharerInfoSections = new List<SharerInfoSection>();

                // The parser reads from disk, so the text goes through a randomly named file in
                // the temporary folder. It is written and read as UTF-16 and removed in finally.
                File.WriteAllText(fileName, sharerInfo, Encoding.Unicode);

                var parser = new FileIniDataParser();
                var parsedFile = parser.ReadFile(fileName, Encoding.Unicode);

                foreach (SectionData section in parsedFile.Sections)
                {
                    if (string.IsNullOrEmpty(section.SectionName)) { continue; }

                    var sharerInfoSection = new SharerInfoSection { Name = section.SectionName, SharerInfoSectionParam = new List<KeyValuePair<string, string>>() };

                    foreach (KeyData key in section.Keys)
                    {
                        if (string.IsNullOrEmpty(key.KeyName)) { continue; }

                        string computedValue;
                        List<string> invalidSpecialParams;
                        // The success flag and the list of failed expressions are ignored; the
                        // computed value is stored as it comes, with failed expressions replaced
                        // by empty text.
                        SharerInfoParamParser.TryCompute(key.Value, out computedValue, out invalidSpecialParams, registryHelper);
                        sharerInfoSection.SharerInfoSectionParam.Add(new KeyValuePair<string, string>(key.KeyName, computedValue));
                    }

                    this.sharerInfoSections.Add(sharerInfoSection);
                }
            }
            catch (Exception e)
            {
                // After an error the list keeps the sections already added, so a caller can
                // receive a partial result.
                log.Error("An error occurred while creating SharerInfo", e);
            }
            finally
            {
                if (File.Exists(fileName))
                {
                    // Delete temp file
                    File.Delete(fileName);
                }
            }
        }
    }
}
