/*
 * Lists the accepted report names and checks a name against them.
 */
using System.Collections.Generic;

namespace CentralizedAPI.Reports
{
    public static class SumUpReportName
    {
        public const string Last7Days = "last7days";
        public const string Last30Days = "last30days";
        public const string Custom = "custom";

        private static readonly List<string> ReportNames = new() { Last7Days, Last30Days, Custom };

        /// <summary>
        /// The check is an exact, case-sensitive match, so "Last7Days" fails while "last7days"
        /// passes, and null returns false.
        /// </summary>
        public static bool IsValidName(string reportName) => ReportNames.Contains(reportName);
    }
}
