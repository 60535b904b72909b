/*
 * Response summarizing a date range with its total minutes and number of sessions.
 */
using System;

namespace CentralizedAPI.Responses
{
    public class SumUpReportResponse
    {
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public double TotalMinutes { get; set; }
        public int TotalSessions { get; set; }

    }
}
