/*
 * Tallies one alert-sending run: alerts generated, emails sent and failed, and lists of failed
 * recipients and error messages.
 */
using System;
using System.Collections.Generic;

namespace WelbeRa.Shared.Models.Inventory.StockAlerts
{
    public class SendAlertsResult
    {
        public int TotalAlertsGenerated { get; set; }
        public int EmailsSentSuccessfully { get; set; }
        public int EmailsFailed { get; set; }
        public List<string> FailedRecipients { get; set; } = new();
        public List<string> Errors { get; set; } = new();
        /// <summary>
        /// Set to the UTC time when the result object is created.
        /// </summary>
        public DateTime ProcessedAt { get; set; } = DateTime.UtcNow;
    }
}
