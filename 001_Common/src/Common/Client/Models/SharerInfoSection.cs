/*
 * Holds a parsed section's name and its key/value pairs.
 */
using log4net;
using System.Collections.Generic;
using System.Linq;

namespace Common.Client.Models
{
    public class SharerInfoSection
    {
        private static readonly ILog log = LogManager.GetLogger("SharerInfoSection");

        public string Name { get; set; }
        public List<KeyValuePair<string, string>> SharerInfoSectionParam { get; set; }

        public int GetMaxKeyLength()
        {
            // Max throws when the section has no keys, so callers need at least one.
            return this.SharerInfoSectionParam
                .Select(sectionParam => sectionParam.Key.Length)
                .Max();
        }
    }
}
