using System.Collections.Generic;

namespace WelbeRa.App.Shared.Models.Printing
{
    /// <summary>
    /// A labelled condensed thermal slip for a management report — the
    /// "copy of the day" totals, an X report, or a Z close-out.
    /// </summary>
    public class ReportSlipData
    {
        /// <summary>
        /// The heading that names the report, printed above the header lines.
        /// </summary>
        public string Title { get; set; } = string.Empty;

        public string? HeaderLine1 { get; set; }

        public string? HeaderLine2 { get; set; }

        /// <summary>
        /// The top block — period, totals, tax, expenses etc. — as
        /// label/value rows.
        /// </summary>
        public List<ReportSlipRow> Details { get; set; } = new();

        /// <summary>
        /// Breakdown sections (sales by type, by payment, cash movement…)
        /// each with its own small heading.
        /// </summary>
        public List<ReportSlipSection> Sections { get; set; } = new();

        /// <summary>
        /// The bottom-line figure (Over/Short, drawer close, net), printed
        /// at the foot of the slip.
        /// </summary>
        public ReportSlipRow? GrandTotal { get; set; }

        /// <summary>
        /// True when the slip ends with a signature line.
        /// </summary>
        public bool SignatureLine { get; set; }

        /// <summary>
        /// Blank lines fed after the last row so the cutter clears the printed text. The default of
        /// 3 matches the void and refund slips.
        /// </summary>
        public int FeedLinesBeforeCut { get; set; } = 3;
    }

    /// <summary>
    /// A titled group of rows printed below the details block, in list order.
    /// </summary>
    public class ReportSlipSection
    {
        public string Heading { get; set; } = string.Empty;

        public List<ReportSlipRow> Rows { get; set; } = new();
    }

    public class ReportSlipRow
    {
        /// <summary>
        /// The value is already formatted text, so the slip does no number or currency formatting
        /// of its own. Bold defaults to false, so only rows that ask for emphasis stand out.
        /// </summary>
        public ReportSlipRow(string label, string value, bool Bold = false)
        {
            Label = label;
            Value = value;
            this.Bold = Bold;
        }

        public string Label { get; set; }

        public string Value { get; set; }

        public bool Bold { get; set; }
    }
}
