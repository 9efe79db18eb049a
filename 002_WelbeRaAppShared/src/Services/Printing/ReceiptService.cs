/*
 * Builds ESC/POS byte streams for a receipt printer: customer order receipts, kitchen tickets,
 * void and refund receipts, report slips and a printer test page. Each public generator maps the
 * paper width to a character width. It then appends commands and text from EscPosCommands to one
 * growing byte list in print order and returns that list as an array. The order receipt hands its
 * sections to private builders that each return their own fragment, while the other documents
 * build their sections inline. Shared string helpers pad, truncate, wrap and right-align text to
 * the character width, and no state is kept between calls.
 */
using System.Text;
using WelbeRa.App.Shared.Models.Printing;

namespace WelbeRa.App.Shared.Services.Printing;

/// <summary>
/// Generates ESC/POS receipt data from receipt models using proper formatting
/// </summary>
public class ReceiptService
{
    /// <summary>
    /// Characters per line at normal text size. Only a paperWidth of exactly 58 selects 32; every
    /// other value, including 80 and any unexpected width, selects 48.
    /// </summary>
    private const int PAPER_WIDTH_58MM = 32;
    private const int PAPER_WIDTH_80MM = 48;

    /// <summary>
    /// Converts a timestamp to local time for display. Values whose kind is not Local
    /// are treated as UTC.
    /// </summary>
    internal static DateTime ToLocalTime(DateTime dateTime)
    {
        // Local values pass through unchanged. Utc and Unspecified values are both stamped as Utc
        // and then converted with the machine's time zone, so an Unspecified 12:00 on a machine at
        // UTC+2 prints as 14:00.
        return dateTime.Kind == DateTimeKind.Local
            ? dateTime
            : DateTime.SpecifyKind(dateTime, DateTimeKind.Utc).ToLocalTime();
    }

    /// <summary>
    /// Generates ESC/POS data for an order receipt
    /// </summary>
    public byte[] GenerateOrderReceipt(ReceiptData data, int paperWidth = 80)
    {
        // From here on, the section builders receive charWidth rather than paperWidth, so every
        // column width and rule is measured in characters: 48 for the default of 80.
        var charWidth = paperWidth == 58 ? PAPER_WIDTH_58MM : PAPER_WIDTH_80MM;

        // Each fragment is appended in the order it should print. A style command stays in the
        // stream until a later command reverses it, so every On needs its matching Off or
        // NormalSize further down.
        var bytes = new List<byte>();

        // Initialize printer
        bytes.AddRange(EscPosCommands.Initialize);

        // Generate header
        bytes.AddRange(GenerateHeader(data, charWidth));

        // Order info
        bytes.AddRange(GenerateOrderInfo(data, charWidth));

        // Order items
        bytes.AddRange(GenerateItems(data, charWidth));

        // Totals
        bytes.AddRange(GenerateTotals(data, charWidth));

        // Payment details (if paid and configured)
        if (data.IsPaid && data.ShowPaymentDetails)
        {
            // The payment block needs both flags. An unpaid order, or one with ShowPaymentDetails
            // false, goes straight from the totals to the footer.
            bytes.AddRange(GeneratePayment(data, charWidth));
        }

        // Footer
        bytes.AddRange(GenerateFooter(data, charWidth));

        // Feed and cut
        bytes.AddRange(EscPosCommands.FeedAndCut(data.FeedLinesBeforeCut > 0 ? data.FeedLinesBeforeCut : 3));

        // The array holds the whole job, from initialize to cut. A FeedLinesBeforeCut of zero or
        // less is replaced by 3 feed lines before the cut.
        return bytes.ToArray();
    }

    /// <summary>
    /// Generates ESC/POS data for a kitchen ticket
    /// </summary>
    public byte[] GenerateKitchenTicket(KitchenTicketData data, int paperWidth = 80)
    {
        // Unlike the other documents, the kitchen ticket has no configurable feed length and
        // always feeds 3 lines before cutting.
        var charWidth = paperWidth == 58 ? PAPER_WIDTH_58MM : PAPER_WIDTH_80MM;

        var bytes = new List<byte>();

        // Initialize printer
        bytes.AddRange(EscPosCommands.Initialize);

        // Station name (centered, large, bold)
        bytes.AddRange(EscPosCommands.AlignCenter);
        bytes.AddRange(EscPosCommands.DoubleSizeOn);
        bytes.AddRange(EscPosCommands.BoldOn);
        // A null StationName prints KITCHEN. ToUpper follows the current culture, whereas report
        // section headings use ToUpperInvariant.
        bytes.AddRange(EscPosCommands.Text(data.StationName?.ToUpper() ?? "KITCHEN"));
        bytes.AddRange(EscPosCommands.NewLine);
        // Size and bold are reset right after the station line, so the rule and the order block
        // that follow start from normal style.
        bytes.AddRange(EscPosCommands.NormalSize);
        bytes.AddRange(EscPosCommands.BoldOff);

        // Order number
        bytes.AddRange(EscPosCommands.AlignLeft);
        bytes.AddRange(EscPosCommands.HorizontalLine(charWidth));
        bytes.AddRange(EscPosCommands.NewLine);

        // Only the order number line is printed at double height; NormalSize right after it
        // returns the table, type and time lines to normal size.
        bytes.AddRange(EscPosCommands.DoubleHeightOn);
        bytes.AddRange(EscPosCommands.Text($"Order: {data.OrderNumber}"));
        bytes.AddRange(EscPosCommands.NewLine);
        bytes.AddRange(EscPosCommands.NormalSize);

        // Table
        if (!string.IsNullOrEmpty(data.TableName))
        {
            bytes.AddRange(EscPosCommands.BoldOn);
            bytes.AddRange(EscPosCommands.Text($"Table: {data.TableName}"));
            bytes.AddRange(EscPosCommands.NewLine);
            bytes.AddRange(EscPosCommands.BoldOff);
        }

        // Order type
        bytes.AddRange(EscPosCommands.Text($"Type: {data.OrderType}"));
        bytes.AddRange(EscPosCommands.NewLine);

        // Time
        bytes.AddRange(EscPosCommands.Text($"Time: {ToLocalTime(data.OrderTime):HH:mm:ss}"));
        bytes.AddRange(EscPosCommands.NewLine);

        // Server
        if (!string.IsNullOrEmpty(data.ServerName))
        {
            bytes.AddRange(EscPosCommands.Text($"Server: {data.ServerName}"));
            bytes.AddRange(EscPosCommands.NewLine);
        }

        // Reprint indicator
        if (data.IsReprint)
        {
            // The spaces inside the marker widen the inverted block on either side of the text.
            bytes.AddRange(EscPosCommands.InvertOn);
            bytes.AddRange(EscPosCommands.Text(" *** REPRINT *** "));
            bytes.AddRange(EscPosCommands.InvertOff);
            bytes.AddRange(EscPosCommands.NewLine);
        }

        bytes.AddRange(EscPosCommands.HorizontalLine(charWidth));
        bytes.AddRange(EscPosCommands.NewLine);

        // Items (large for visibility)
        bytes.AddRange(EscPosCommands.DoubleHeightOn);

        // Double height is switched on before the loop and again at the end of every iteration,
        // because each item's modifiers and instructions switch back to NormalSize. Without the
        // re-enable at the end of the loop, only the first item's name would print tall.
        foreach (var item in data.Items)
        {
            // Only this quantity-and-name text goes through TruncateText. The VOID and * markers
            // are emitted before it on the same printed line and are not counted in the width.
            var itemLine = $"{item.Quantity}x {item.Name}";

            // Void indicator
            if (item.IsVoid)
            {
                bytes.AddRange(EscPosCommands.InvertOn);
                bytes.AddRange(EscPosCommands.Text($" VOID "));
                bytes.AddRange(EscPosCommands.InvertOff);
            }

            // New item indicator
            if (item.IsNew)
            {
                bytes.AddRange(EscPosCommands.Text("* "));
            }

            // Example at width 48: a 50-character item line becomes its first 45 characters
            // followed by "...".
            bytes.AddRange(EscPosCommands.Text(TruncateText(itemLine, charWidth)));
            bytes.AddRange(EscPosCommands.NewLine);

            // Modifiers
            bytes.AddRange(EscPosCommands.NormalSize);
            // Modifiers and special instructions print at normal size without truncation, each on
            // its own line, with a two-space indent and a marker.
            foreach (var modifier in item.Modifiers)
            {
                bytes.AddRange(EscPosCommands.Text($"  + {modifier}"));
                bytes.AddRange(EscPosCommands.NewLine);
            }

            // Special instructions
            if (!string.IsNullOrEmpty(item.SpecialInstructions))
            {
                bytes.AddRange(EscPosCommands.BoldOn);
                bytes.AddRange(EscPosCommands.Text($"  >> {item.SpecialInstructions}"));
                bytes.AddRange(EscPosCommands.BoldOff);
                bytes.AddRange(EscPosCommands.NewLine);
            }

            bytes.AddRange(EscPosCommands.DoubleHeightOn);
        }

        // After the last item, normal size is restored so the closing rule and ticket number print
        // small.
        bytes.AddRange(EscPosCommands.NormalSize);
        bytes.AddRange(EscPosCommands.HorizontalLine(charWidth));
        bytes.AddRange(EscPosCommands.NewLine);

        // Ticket number at bottom
        bytes.AddRange(EscPosCommands.AlignCenter);
        bytes.AddRange(EscPosCommands.Text($"Ticket #{data.TicketNumber}"));
        bytes.AddRange(EscPosCommands.NewLine);

        // Feed and cut
        bytes.AddRange(EscPosCommands.FeedAndCut(3));

        return bytes.ToArray();
    }

    /// <summary>
    /// Generates ESC/POS data for a void receipt
    /// </summary>
    public byte[] GenerateVoidReceipt(VoidReceiptData data, int paperWidth = 80)
    {
        var charWidth = paperWidth == 58 ? PAPER_WIDTH_58MM : PAPER_WIDTH_80MM;

        var bytes = new List<byte>();

        // Initialize printer
        bytes.AddRange(EscPosCommands.Initialize);

        // Header
        bytes.AddRange(EscPosCommands.AlignCenter);
        bytes.AddRange(EscPosCommands.DoubleSizeOn);
        bytes.AddRange(EscPosCommands.InvertOn);
        // The spaces around the title pad the inverted, double-size banner on both sides.
        bytes.AddRange(EscPosCommands.Text("  VOID RECEIPT  "));
        bytes.AddRange(EscPosCommands.InvertOff);
        bytes.AddRange(EscPosCommands.NormalSize);
        bytes.AddRange(EscPosCommands.NewLine);
        bytes.AddRange(EscPosCommands.NewLine);

        // Both header lines are optional and are skipped when null or empty; the first one prints
        // bold.
        if (!string.IsNullOrEmpty(data.HeaderLine1))
        {
            bytes.AddRange(EscPosCommands.BoldOn);
            bytes.AddRange(EscPosCommands.Text(data.HeaderLine1));
            bytes.AddRange(EscPosCommands.BoldOff);
            bytes.AddRange(EscPosCommands.NewLine);
        }
        if (!string.IsNullOrEmpty(data.HeaderLine2))
        {
            bytes.AddRange(EscPosCommands.Text(data.HeaderLine2));
            bytes.AddRange(EscPosCommands.NewLine);
        }

        bytes.AddRange(EscPosCommands.HorizontalDoubleLine(charWidth));
        bytes.AddRange(EscPosCommands.NewLine);

        // Order info
        bytes.AddRange(EscPosCommands.AlignLeft);
        bytes.AddRange(EscPosCommands.Text($"Order #: {data.OrderNumber}"));
        bytes.AddRange(EscPosCommands.NewLine);

        if (!string.IsNullOrEmpty(data.TableName))
        {
            bytes.AddRange(EscPosCommands.Text($"Table: {data.TableName}"));
            bytes.AddRange(EscPosCommands.NewLine);
        }

        // In these custom formats "/" is the current culture's date separator, and times come from
        // ToLocalTime, so Utc and Unspecified values are shifted to the machine's zone.
        bytes.AddRange(EscPosCommands.Text($"Order Date: {ToLocalTime(data.OrderDate):dd/MM/yyyy HH:mm}"));
        bytes.AddRange(EscPosCommands.NewLine);
        bytes.AddRange(EscPosCommands.Text($"Void Date: {ToLocalTime(data.VoidDate):dd/MM/yyyy HH:mm}"));
        bytes.AddRange(EscPosCommands.NewLine);

        bytes.AddRange(EscPosCommands.HorizontalLine(charWidth));
        bytes.AddRange(EscPosCommands.NewLine);

        // Void reason
        bytes.AddRange(EscPosCommands.BoldOn);
        bytes.AddRange(EscPosCommands.Text("Void Reason:"));
        bytes.AddRange(EscPosCommands.BoldOff);
        bytes.AddRange(EscPosCommands.NewLine);
        // The reason prints as given, under its own bold label, with no truncation or wrapping.
        bytes.AddRange(EscPosCommands.Text(data.VoidReason));
        bytes.AddRange(EscPosCommands.NewLine);

        if (!string.IsNullOrEmpty(data.VoidedBy))
        {
            bytes.AddRange(EscPosCommands.Text($"Voided By: {data.VoidedBy}"));
            bytes.AddRange(EscPosCommands.NewLine);
        }

        if (!string.IsNullOrEmpty(data.ApprovedBy))
        {
            bytes.AddRange(EscPosCommands.Text($"Approved By: {data.ApprovedBy}"));
            bytes.AddRange(EscPosCommands.NewLine);
        }

        bytes.AddRange(EscPosCommands.HorizontalLine(charWidth));
        bytes.AddRange(EscPosCommands.NewLine);

        // Items
        if (data.Items.Any())
        {
            // The whole items block, including its heading and closing rule, is skipped when the
            // list is empty.
            bytes.AddRange(EscPosCommands.BoldOn);
            bytes.AddRange(EscPosCommands.Text("Voided Items:"));
            bytes.AddRange(EscPosCommands.BoldOff);
            bytes.AddRange(EscPosCommands.NewLine);

            foreach (var item in data.Items)
            {
                // The name is cut to charWidth - 15 (33 at width 48, 17 at width 32) to leave room
                // for the quantity, "x ", " $" and the price. The price follows the name directly,
                // so prices do not line up in a column.
                bytes.AddRange(EscPosCommands.Text($"{item.Quantity}x {TruncateText(item.Name, charWidth - 15)} ${item.TotalPrice:F2}"));
                bytes.AddRange(EscPosCommands.NewLine);
            }

            bytes.AddRange(EscPosCommands.HorizontalLine(charWidth));
            bytes.AddRange(EscPosCommands.NewLine);
        }

        // Original total
        bytes.AddRange(EscPosCommands.DoubleHeightOn);
        bytes.AddRange(EscPosCommands.BoldOn);
        // The headline total prints OriginalTotal at double height and in bold, then both styles
        // are reset before the newline.
        bytes.AddRange(EscPosCommands.Text($"VOID TOTAL: ${data.OriginalTotal:F2}"));
        bytes.AddRange(EscPosCommands.BoldOff);
        bytes.AddRange(EscPosCommands.NormalSize);
        bytes.AddRange(EscPosCommands.NewLine);

        bytes.AddRange(EscPosCommands.HorizontalDoubleLine(charWidth));
        bytes.AddRange(EscPosCommands.NewLine);

        // Manager signature line
        bytes.AddRange(EscPosCommands.NewLine);
        // The underline has a fixed length whatever the paper width, unlike the report slip's
        // signature line, which is sized from charWidth.
        bytes.AddRange(EscPosCommands.Text("Manager Signature: ________________"));
        bytes.AddRange(EscPosCommands.NewLine);

        // Feed and cut
        bytes.AddRange(EscPosCommands.FeedAndCut(data.FeedLinesBeforeCut > 0 ? data.FeedLinesBeforeCut : 3));

        return bytes.ToArray();
    }

    /// <summary>
    /// Generates ESC/POS data for a refund receipt
    /// </summary>
    public byte[] GenerateRefundReceipt(RefundReceiptData data, int paperWidth = 80)
    {
        var charWidth = paperWidth == 58 ? PAPER_WIDTH_58MM : PAPER_WIDTH_80MM;

        var bytes = new List<byte>();

        // Initialize printer
        bytes.AddRange(EscPosCommands.Initialize);

        // Header
        bytes.AddRange(EscPosCommands.AlignCenter);
        bytes.AddRange(EscPosCommands.DoubleSizeOn);
        bytes.AddRange(EscPosCommands.InvertOn);
        bytes.AddRange(EscPosCommands.Text(" REFUND RECEIPT "));
        bytes.AddRange(EscPosCommands.InvertOff);
        bytes.AddRange(EscPosCommands.NormalSize);
        bytes.AddRange(EscPosCommands.NewLine);
        bytes.AddRange(EscPosCommands.NewLine);

        if (!string.IsNullOrEmpty(data.HeaderLine1))
        {
            bytes.AddRange(EscPosCommands.BoldOn);
            bytes.AddRange(EscPosCommands.Text(data.HeaderLine1));
            bytes.AddRange(EscPosCommands.BoldOff);
            bytes.AddRange(EscPosCommands.NewLine);
        }
        if (!string.IsNullOrEmpty(data.HeaderLine2))
        {
            bytes.AddRange(EscPosCommands.Text(data.HeaderLine2));
            bytes.AddRange(EscPosCommands.NewLine);
        }

        bytes.AddRange(EscPosCommands.HorizontalDoubleLine(charWidth));
        bytes.AddRange(EscPosCommands.NewLine);

        // Order info
        bytes.AddRange(EscPosCommands.AlignLeft);
        // The refund receipt quotes the original order's number and date; the refund's own number
        // is printed further down, and only when present.
        bytes.AddRange(EscPosCommands.Text($"Original Order #: {data.OrderNumber}"));
        bytes.AddRange(EscPosCommands.NewLine);

        if (!string.IsNullOrEmpty(data.TableName))
        {
            bytes.AddRange(EscPosCommands.Text($"Table: {data.TableName}"));
            bytes.AddRange(EscPosCommands.NewLine);
        }

        bytes.AddRange(EscPosCommands.Text($"Order Date: {ToLocalTime(data.OrderDate):dd/MM/yyyy HH:mm}"));
        bytes.AddRange(EscPosCommands.NewLine);

        bytes.AddRange(EscPosCommands.HorizontalLine(charWidth));
        bytes.AddRange(EscPosCommands.NewLine);

        // Refund details
        if (!string.IsNullOrEmpty(data.RefundNumber))
        {
            bytes.AddRange(EscPosCommands.Text($"Refund #: {data.RefundNumber}"));
            bytes.AddRange(EscPosCommands.NewLine);
        }

        // RefundDate, RefundType and RefundMethod always print, even when RefundNumber is missing.
        bytes.AddRange(EscPosCommands.Text($"Refund Date: {ToLocalTime(data.RefundDate):dd/MM/yyyy HH:mm}"));
        bytes.AddRange(EscPosCommands.NewLine);

        bytes.AddRange(EscPosCommands.Text($"Refund Type: {data.RefundType}"));
        bytes.AddRange(EscPosCommands.NewLine);

        bytes.AddRange(EscPosCommands.Text($"Refund Method: {data.RefundMethod}"));
        bytes.AddRange(EscPosCommands.NewLine);

        bytes.AddRange(EscPosCommands.HorizontalLine(charWidth));
        bytes.AddRange(EscPosCommands.NewLine);

        // Reason
        bytes.AddRange(EscPosCommands.BoldOn);
        bytes.AddRange(EscPosCommands.Text("Reason:"));
        bytes.AddRange(EscPosCommands.BoldOff);
        bytes.AddRange(EscPosCommands.NewLine);
        bytes.AddRange(EscPosCommands.Text(data.RefundReason));
        bytes.AddRange(EscPosCommands.NewLine);

        if (!string.IsNullOrEmpty(data.ProcessedBy))
        {
            bytes.AddRange(EscPosCommands.Text($"Processed By: {data.ProcessedBy}"));
            bytes.AddRange(EscPosCommands.NewLine);
        }

        if (!string.IsNullOrEmpty(data.ApprovedBy))
        {
            bytes.AddRange(EscPosCommands.Text($"Approved By: {data.ApprovedBy}"));
            bytes.AddRange(EscPosCommands.NewLine);
        }

        bytes.AddRange(EscPosCommands.HorizontalLine(charWidth));
        bytes.AddRange(EscPosCommands.NewLine);

        // Items refunded
        if (data.Items.Any())
        {
            bytes.AddRange(EscPosCommands.BoldOn);
            bytes.AddRange(EscPosCommands.Text("Refunded Items:"));
            bytes.AddRange(EscPosCommands.BoldOff);
            bytes.AddRange(EscPosCommands.NewLine);

            foreach (var item in data.Items)
            {
                // The item lines use the same charWidth - 15 name cut and unaligned price as the
                // void receipt.
                bytes.AddRange(EscPosCommands.Text($"{item.Quantity}x {TruncateText(item.Name, charWidth - 15)} ${item.TotalPrice:F2}"));
                bytes.AddRange(EscPosCommands.NewLine);
            }

            bytes.AddRange(EscPosCommands.HorizontalLine(charWidth));
            bytes.AddRange(EscPosCommands.NewLine);
        }

        // Original total and refund amount
        var labelWidth = charWidth - 12;
        // Twelve characters are reserved for the amount, and the label takes the rest of the line.
        var amountWidth = 12;

        // The "$" takes one of the 12 amount characters. Example at width 48: "Original Total:" is
        // padded to 36, then "$", then 123.45 padded left to 11, giving a 48-character line.
        bytes.AddRange(EscPosCommands.Text("Original Total:".PadRight(labelWidth) + "$" + data.OriginalTotal.ToString("F2").PadLeft(amountWidth - 1)));
        bytes.AddRange(EscPosCommands.NewLine);

        bytes.AddRange(EscPosCommands.HorizontalLine(charWidth));
        bytes.AddRange(EscPosCommands.NewLine);

        bytes.AddRange(EscPosCommands.DoubleHeightOn);
        bytes.AddRange(EscPosCommands.BoldOn);
        // The refund amount is printed as its own double-height bold line, not in the padded
        // label/amount layout used for the original total.
        bytes.AddRange(EscPosCommands.Text($"REFUND: ${data.RefundAmount:F2}"));
        bytes.AddRange(EscPosCommands.BoldOff);
        bytes.AddRange(EscPosCommands.NormalSize);
        bytes.AddRange(EscPosCommands.NewLine);

        bytes.AddRange(EscPosCommands.HorizontalDoubleLine(charWidth));
        bytes.AddRange(EscPosCommands.NewLine);

        // Footer
        bytes.AddRange(EscPosCommands.AlignCenter);
        // Only a single optional footer line is printed, centered; the alignment is set back to
        // left before the signature line.
        if (!string.IsNullOrEmpty(data.FooterLine1))
        {
            bytes.AddRange(EscPosCommands.Text(data.FooterLine1));
            bytes.AddRange(EscPosCommands.NewLine);
        }

        // Signature line
        bytes.AddRange(EscPosCommands.AlignLeft);
        bytes.AddRange(EscPosCommands.NewLine);
        // The line feed just before the signature leaves one blank line above it.
        bytes.AddRange(EscPosCommands.Text("Customer Signature: ______________"));
        bytes.AddRange(EscPosCommands.NewLine);

        // Feed and cut
        bytes.AddRange(EscPosCommands.FeedAndCut(data.FeedLinesBeforeCut > 0 ? data.FeedLinesBeforeCut : 3));

        return bytes.ToArray();
    }

    /// <summary>
    /// Generates ESC/POS data for a report slip (till report truncation warning, etc.)
    /// </summary>
    public byte[] GenerateReportSlip(ReportSlipData data, int paperWidth = 80)
    {
        var charWidth = paperWidth == 58 ? PAPER_WIDTH_58MM : PAPER_WIDTH_80MM;

        var bytes = new List<byte>();

        // This local function appends straight to bytes and reads charWidth from the enclosing
        // method, so each row lands at the current position in the stream. It is used for both the
        // details block and the section rows.
        void Row(ReportSlipRow row)
        {
            // Bold is switched on once, covers every wrapped line of the row, and is switched off
            // after the last one.
            if (row.Bold)
            {
                bytes.AddRange(EscPosCommands.BoldOn);
            }

            // A row with no value is treated as free text and wraps over as many lines as it
            // needs. A row with a value is always a single SlipLine, which shortens the label
            // instead of wrapping it.
            var lines = string.IsNullOrEmpty(row.Value)
                ? WrapText(row.Label, charWidth)
                : new List<string> { SlipLine(row.Label, row.Value, charWidth) };

            foreach (var line in lines)
            {
                bytes.AddRange(EscPosCommands.Text(line));
                bytes.AddRange(EscPosCommands.NewLine);
            }

            if (row.Bold)
            {
                bytes.AddRange(EscPosCommands.BoldOff);
            }
        }

        // Initialize printer
        bytes.AddRange(EscPosCommands.Initialize);

        // Business header
        bytes.AddRange(EscPosCommands.AlignCenter);
        if (!string.IsNullOrEmpty(data.HeaderLine1))
        {
            bytes.AddRange(EscPosCommands.BoldOn);
            bytes.AddRange(EscPosCommands.Text(data.HeaderLine1));
            bytes.AddRange(EscPosCommands.BoldOff);
            bytes.AddRange(EscPosCommands.NewLine);
        }
        if (!string.IsNullOrEmpty(data.HeaderLine2))
        {
            bytes.AddRange(EscPosCommands.Text(data.HeaderLine2));
            bytes.AddRange(EscPosCommands.NewLine);
        }

        // Title
        bytes.AddRange(EscPosCommands.DoubleSizeOn);
        bytes.AddRange(EscPosCommands.Text(data.Title));
        bytes.AddRange(EscPosCommands.NormalSize);
        bytes.AddRange(EscPosCommands.NewLine);

        bytes.AddRange(EscPosCommands.HorizontalDoubleLine(charWidth));
        bytes.AddRange(EscPosCommands.NewLine);

        // Details block
        bytes.AddRange(EscPosCommands.AlignLeft);
        // Detail rows print left-aligned, with no heading, between the title rule and the first
        // section.
        foreach (var row in data.Details)
        {
            Row(row);
        }

        // Sections
        foreach (var section in data.Sections.Where(s => s.Rows.Any()))
        {
            // Sections with no rows are filtered out, so a heading and its rule never print
            // without rows under them.
            bytes.AddRange(EscPosCommands.HorizontalLine(charWidth));
            bytes.AddRange(EscPosCommands.NewLine);

            bytes.AddRange(EscPosCommands.BoldOn);
            bytes.AddRange(EscPosCommands.Text(section.Heading.ToUpperInvariant()));
            bytes.AddRange(EscPosCommands.BoldOff);
            bytes.AddRange(EscPosCommands.NewLine);

            foreach (var row in section.Rows)
            {
                Row(row);
            }
        }

        bytes.AddRange(EscPosCommands.HorizontalDoubleLine(charWidth));
        bytes.AddRange(EscPosCommands.NewLine);

        // Grand total
        if (data.GrandTotal != null)
        {
            bytes.AddRange(EscPosCommands.DoubleHeightOn);
            bytes.AddRange(EscPosCommands.BoldOn);
            // SlipLine measures against normal-width characters even though the line prints at
            // double height.
            bytes.AddRange(EscPosCommands.Text(SlipLine(data.GrandTotal.Label, data.GrandTotal.Value, charWidth)));
            bytes.AddRange(EscPosCommands.BoldOff);
            bytes.AddRange(EscPosCommands.NormalSize);
            bytes.AddRange(EscPosCommands.NewLine);

            bytes.AddRange(EscPosCommands.HorizontalDoubleLine(charWidth));
            bytes.AddRange(EscPosCommands.NewLine);
        }

        // Print timestamp + optional signature line
        bytes.AddRange(EscPosCommands.AlignCenter);
        // The print time is taken from the machine clock when the slip is built, not from the
        // report data.
        bytes.AddRange(EscPosCommands.Text($"Printed {DateTime.Now:dd/MM/yyyy HH:mm}"));
        bytes.AddRange(EscPosCommands.NewLine);

        if (data.SignatureLine)
        {
            bytes.AddRange(EscPosCommands.AlignLeft);
            bytes.AddRange(EscPosCommands.NewLine);
            // "Manager Signature: " is 19 characters, so the underline is 29 characters at width
            // 48 and 13 at width 32. The floor of 8 only applies when the width is below 27.
            bytes.AddRange(EscPosCommands.Text("Manager Signature: " + new string('_', Math.Max(8, charWidth - "Manager Signature: ".Length))));
            bytes.AddRange(EscPosCommands.NewLine);
        }

        // Feed and cut
        bytes.AddRange(EscPosCommands.FeedAndCut(data.FeedLinesBeforeCut > 0 ? data.FeedLinesBeforeCut : 3));

        return bytes.ToArray();
    }

    /// <summary>
    /// Generates ESC/POS data for a test page
    /// </summary>
    public byte[] GenerateTestPage(int paperWidth = 80)
    {
        // The test page takes no data, and like the kitchen ticket it always feeds 3 lines before
        // cutting.
        var charWidth = paperWidth == 58 ? PAPER_WIDTH_58MM : PAPER_WIDTH_80MM;

        var bytes = new List<byte>();

        // Initialize printer
        bytes.AddRange(EscPosCommands.Initialize);

        // Test header
        bytes.AddRange(EscPosCommands.AlignCenter);
        bytes.AddRange(EscPosCommands.DoubleSizeOn);
        bytes.AddRange(EscPosCommands.Text("PRINTER TEST"));
        bytes.AddRange(EscPosCommands.NewLine);
        bytes.AddRange(EscPosCommands.NormalSize);
        bytes.AddRange(EscPosCommands.HorizontalDoubleLine(charWidth));
        bytes.AddRange(EscPosCommands.NewLine);

        // Test contents
        bytes.AddRange(EscPosCommands.AlignLeft);
        // The test page shows the current date and time in year-month-day order, unlike the
        // day-first dates on the receipts.
        bytes.AddRange(EscPosCommands.Text($"Date: {DateTime.Now:yyyy-MM-dd HH:mm:ss}"));
        bytes.AddRange(EscPosCommands.NewLine);
        // The paperWidth is echoed as passed, so a value of 76 prints as "76mm (48 chars)", which
        // shows the fallback width.
        bytes.AddRange(EscPosCommands.Text($"Paper Width: {paperWidth}mm ({charWidth} chars)"));
        bytes.AddRange(EscPosCommands.NewLine);
        bytes.AddRange(EscPosCommands.HorizontalLine(charWidth));
        bytes.AddRange(EscPosCommands.NewLine);

        // Font styles
        bytes.AddRange(EscPosCommands.Text("Normal text"));
        bytes.AddRange(EscPosCommands.NewLine);
        bytes.AddRange(EscPosCommands.BoldOn);
        bytes.AddRange(EscPosCommands.Text("Bold text"));
        bytes.AddRange(EscPosCommands.BoldOff);
        bytes.AddRange(EscPosCommands.NewLine);
        bytes.AddRange(EscPosCommands.DoubleHeightOn);
        bytes.AddRange(EscPosCommands.Text("Double height"));
        bytes.AddRange(EscPosCommands.NormalSize);
        bytes.AddRange(EscPosCommands.NewLine);
        bytes.AddRange(EscPosCommands.DoubleSizeOn);
        bytes.AddRange(EscPosCommands.Text("Double size"));
        bytes.AddRange(EscPosCommands.NormalSize);
        bytes.AddRange(EscPosCommands.NewLine);
        bytes.AddRange(EscPosCommands.HorizontalLine(charWidth));
        bytes.AddRange(EscPosCommands.NewLine);

        // Alignment tests
        bytes.AddRange(EscPosCommands.AlignLeft);
        bytes.AddRange(EscPosCommands.Text("Left aligned"));
        bytes.AddRange(EscPosCommands.NewLine);
        bytes.AddRange(EscPosCommands.AlignCenter);
        bytes.AddRange(EscPosCommands.Text("Center aligned"));
        bytes.AddRange(EscPosCommands.NewLine);
        bytes.AddRange(EscPosCommands.AlignRight);
        bytes.AddRange(EscPosCommands.Text("Right aligned"));
        bytes.AddRange(EscPosCommands.NewLine);

        // The right alignment from the last test is reset before the closing rule, and centered
        // again for the final line.
        bytes.AddRange(EscPosCommands.AlignLeft);
        bytes.AddRange(EscPosCommands.HorizontalDoubleLine(charWidth));
        bytes.AddRange(EscPosCommands.NewLine);
        bytes.AddRange(EscPosCommands.AlignCenter);
        bytes.AddRange(EscPosCommands.Text("TEST COMPLETE"));
        bytes.AddRange(EscPosCommands.NewLine);

        // Feed and cut
        bytes.AddRange(EscPosCommands.FeedAndCut(3));

        return bytes.ToArray();
    }

    /// <summary>
    /// Opening section of the order receipt. Each header line is skipped when empty; HeaderLine1
    /// prints at double size and the other two at normal size. The section always ends with a rule,
    /// even when all three lines are empty.
    /// </summary>
    private byte[] GenerateHeader(ReceiptData data, int charWidth)
    {
        var bytes = new List<byte>();

        bytes.AddRange(EscPosCommands.AlignCenter);

        if (!string.IsNullOrEmpty(data.HeaderLine1))
        {
            bytes.AddRange(EscPosCommands.DoubleSizeOn);
            bytes.AddRange(EscPosCommands.Text(data.HeaderLine1));
            bytes.AddRange(EscPosCommands.NewLine);
            bytes.AddRange(EscPosCommands.NormalSize);
        }

        if (!string.IsNullOrEmpty(data.HeaderLine2))
        {
            bytes.AddRange(EscPosCommands.Text(data.HeaderLine2));
            bytes.AddRange(EscPosCommands.NewLine);
        }

        if (!string.IsNullOrEmpty(data.HeaderLine3))
        {
            bytes.AddRange(EscPosCommands.Text(data.HeaderLine3));
            bytes.AddRange(EscPosCommands.NewLine);
        }

        bytes.AddRange(EscPosCommands.HorizontalLine(charWidth));
        bytes.AddRange(EscPosCommands.NewLine);

        return bytes.ToArray();
    }

    /// <summary>
    /// Each line is controlled by its Show flag. The order number and date depend on their flags
    /// alone, while type, table, cashier and customer are also skipped when their text is null or
    /// empty.
    /// </summary>
    private byte[] GenerateOrderInfo(ReceiptData data, int charWidth)
    {
        var bytes = new List<byte>();

        bytes.AddRange(EscPosCommands.AlignLeft);

        if (data.ShowOrderNumber)
        {
            // FormatLine pushes the value to the right edge, so labels sit on the left and values
            // on the right of a charWidth line.
            bytes.AddRange(EscPosCommands.Text(FormatLine("Order #:", data.OrderNumber, charWidth)));
            bytes.AddRange(EscPosCommands.NewLine);
        }

        if (data.ShowDateTime)
        {
            // The date is converted with ToLocalTime and formatted before it is aligned, so
            // FormatLine only ever sees a string.
            bytes.AddRange(EscPosCommands.Text(FormatLine("Date:", ToLocalTime(data.OrderDate).ToString("dd/MM/yyyy HH:mm"), charWidth)));
            bytes.AddRange(EscPosCommands.NewLine);
        }

        if (data.ShowOrderType && !string.IsNullOrEmpty(data.OrderType))
        {
            bytes.AddRange(EscPosCommands.Text(FormatLine("Type:", data.OrderType, charWidth)));
            bytes.AddRange(EscPosCommands.NewLine);
        }

        if (data.ShowTableName && !string.IsNullOrEmpty(data.TableName))
        {
            bytes.AddRange(EscPosCommands.Text(FormatLine("Table:", data.TableName, charWidth)));
            bytes.AddRange(EscPosCommands.NewLine);
        }

        if (data.ShowCashierName && !string.IsNullOrEmpty(data.CashierName))
        {
            // The cashier's name is printed under the label "Server:".
            bytes.AddRange(EscPosCommands.Text(FormatLine("Server:", data.CashierName, charWidth)));
            bytes.AddRange(EscPosCommands.NewLine);
        }

        if (data.ShowCustomerName && !string.IsNullOrEmpty(data.CustomerName))
        {
            bytes.AddRange(EscPosCommands.Text(FormatLine("Customer:", data.CustomerName, charWidth)));
            bytes.AddRange(EscPosCommands.NewLine);
        }

        bytes.AddRange(EscPosCommands.HorizontalLine(charWidth));
        bytes.AddRange(EscPosCommands.NewLine);

        return bytes.ToArray();
    }

    private byte[] GenerateItems(ReceiptData data, int charWidth)
    {
        var bytes = new List<byte>();

        // Column widths
        int qtyWidth = 4;
        int priceWidth = 10;
        // The name column takes what is left after the quantity and price columns: 48 - 4 - 10 =
        // 34 at width 48, or 18 at width 32.
        int nameWidth = charWidth - qtyWidth - priceWidth;

        // Header
        bytes.AddRange(EscPosCommands.BoldOn);
        // The header row pads each column to its width, so it is exactly charWidth characters
        // long.
        bytes.AddRange(EscPosCommands.Text("Qty".PadRight(qtyWidth) + "Item".PadRight(nameWidth) + "Price".PadLeft(priceWidth)));
        bytes.AddRange(EscPosCommands.NewLine);
        bytes.AddRange(EscPosCommands.BoldOff);

        bytes.AddRange(EscPosCommands.HorizontalLine(charWidth));
        bytes.AddRange(EscPosCommands.NewLine);

        // Items
        foreach (var item in data.Items)
        {
            // The name is cut to one less than its column so at least one space always separates
            // it from the price. At width 32 a 20-character name becomes its first 14 characters
            // plus "...", which is 17, padded to 18.
            var name = TruncateText(item.Name, nameWidth - 1);
            // The price has no currency sign and uses two decimals, so 12.5 becomes "12.50" padded
            // left to 10 characters.
            bytes.AddRange(EscPosCommands.Text(
                item.Quantity.ToString().PadRight(qtyWidth) +
                name.PadRight(nameWidth) +
                item.TotalPrice.ToString("F2").PadLeft(priceWidth)));
            bytes.AddRange(EscPosCommands.NewLine);

            // Modifiers
            if (data.ShowItemModifiers && item.Modifiers.Any())
            {
                foreach (var modifier in item.Modifiers)
                {
                    // The six-character prefix plus a body cut to charWidth - 6 keeps each
                    // modifier line within the width: 42 characters of text at width 48.
                    bytes.AddRange(EscPosCommands.Text("    + " + TruncateText(modifier, charWidth - 6)));
                    bytes.AddRange(EscPosCommands.NewLine);
                }
            }

            // Special instructions
            if (data.ShowSpecialInstructions && !string.IsNullOrEmpty(item.SpecialInstructions))
            {
                // Special instructions use the same six-character indent and truncation as
                // modifiers, with a "*" marker, and depend on ShowSpecialInstructions.
                bytes.AddRange(EscPosCommands.Text("    * " + TruncateText(item.SpecialInstructions, charWidth - 6)));
                bytes.AddRange(EscPosCommands.NewLine);
            }
        }

        bytes.AddRange(EscPosCommands.HorizontalLine(charWidth));
        bytes.AddRange(EscPosCommands.NewLine);

        return bytes.ToArray();
    }

    private byte[] GenerateTotals(ReceiptData data, int charWidth)
    {
        var bytes = new List<byte>();
        // The label column is 36 characters at width 48 and 20 at width 32, and the amount column
        // is always 12.
        var labelWidth = charWidth - 12;
        var amountWidth = 12;

        // Subtotal
        bytes.AddRange(EscPosCommands.Text(FormatAmount("Subtotal:", data.Subtotal, labelWidth, amountWidth)));
        bytes.AddRange(EscPosCommands.NewLine);

        // Tax
        if (data.ShowTaxBreakdown && data.TaxAmount > 0)
        {
            bytes.AddRange(EscPosCommands.Text(FormatAmount("Tax:", data.TaxAmount, labelWidth, amountWidth)));
            bytes.AddRange(EscPosCommands.NewLine);
        }

        // Discount
        if (data.DiscountAmount > 0)
        {
            // The discount is negated for display, so a DiscountAmount of 3 prints as "-3.00".
            bytes.AddRange(EscPosCommands.Text(FormatAmount("Discount:", -data.DiscountAmount, labelWidth, amountWidth)));
            bytes.AddRange(EscPosCommands.NewLine);
        }

        // Tip
        if (data.TipAmount > 0)
        {
            bytes.AddRange(EscPosCommands.Text(FormatAmount("Tip:", data.TipAmount, labelWidth, amountWidth)));
            bytes.AddRange(EscPosCommands.NewLine);
        }

        // Delivery
        if (data.DeliveryCharge > 0)
        {
            bytes.AddRange(EscPosCommands.Text(FormatAmount("Delivery:", data.DeliveryCharge, labelWidth, amountWidth)));
            bytes.AddRange(EscPosCommands.NewLine);
        }

        bytes.AddRange(EscPosCommands.HorizontalLine(charWidth));
        bytes.AddRange(EscPosCommands.NewLine);

        // Total (bold, larger)
        bytes.AddRange(EscPosCommands.DoubleHeightOn);
        bytes.AddRange(EscPosCommands.BoldOn);
        // The total always prints, at double height and in bold. The line feed comes before both
        // styles are reset.
        bytes.AddRange(EscPosCommands.Text(FormatAmount("TOTAL:", data.TotalAmount, labelWidth, amountWidth)));
        bytes.AddRange(EscPosCommands.NewLine);
        bytes.AddRange(EscPosCommands.BoldOff);
        bytes.AddRange(EscPosCommands.NormalSize);

        bytes.AddRange(EscPosCommands.HorizontalDoubleLine(charWidth));
        bytes.AddRange(EscPosCommands.NewLine);

        return bytes.ToArray();
    }

    private byte[] GeneratePayment(ReceiptData data, int charWidth)
    {
        var bytes = new List<byte>();
        var labelWidth = charWidth - 12;
        var amountWidth = 12;

        if (!string.IsNullOrEmpty(data.PaymentMethod))
        {
            bytes.AddRange(EscPosCommands.Text("Payment: " + data.PaymentMethod));
            bytes.AddRange(EscPosCommands.NewLine);
        }

        // Amount Paid always prints once this block is included, even when PaymentMethod is empty.
        bytes.AddRange(EscPosCommands.Text(FormatAmount("Amount Paid:", data.AmountPaid, labelWidth, amountWidth)));
        bytes.AddRange(EscPosCommands.NewLine);

        // Change only prints when it is positive, and it prints in bold.
        if (data.ChangeAmount > 0)
        {
            bytes.AddRange(EscPosCommands.BoldOn);
            bytes.AddRange(EscPosCommands.Text(FormatAmount("Change:", data.ChangeAmount, labelWidth, amountWidth)));
            bytes.AddRange(EscPosCommands.BoldOff);
            bytes.AddRange(EscPosCommands.NewLine);
        }

        if (!string.IsNullOrEmpty(data.AuthorizationCode))
        {
            bytes.AddRange(EscPosCommands.Text("Auth: " + data.AuthorizationCode));
            bytes.AddRange(EscPosCommands.NewLine);
        }

        bytes.AddRange(EscPosCommands.HorizontalLine(charWidth));
        bytes.AddRange(EscPosCommands.NewLine);

        return bytes.ToArray();
    }

    /// <summary>
    /// The footer prints only the non-empty lines, centered, and adds no closing rule; the feed and
    /// cut come from the caller.
    /// </summary>
    private byte[] GenerateFooter(ReceiptData data, int charWidth)
    {
        var bytes = new List<byte>();

        bytes.AddRange(EscPosCommands.AlignCenter);

        if (!string.IsNullOrEmpty(data.FooterLine1))
        {
            bytes.AddRange(EscPosCommands.Text(data.FooterLine1));
            bytes.AddRange(EscPosCommands.NewLine);
        }

        if (!string.IsNullOrEmpty(data.FooterLine2))
        {
            bytes.AddRange(EscPosCommands.Text(data.FooterLine2));
            bytes.AddRange(EscPosCommands.NewLine);
        }

        if (!string.IsNullOrEmpty(data.FooterLine3))
        {
            bytes.AddRange(EscPosCommands.Text(data.FooterLine3));
            bytes.AddRange(EscPosCommands.NewLine);
        }

        return bytes.ToArray();
    }

    /// <summary>
    /// Example at width 48: "Order #:" is 8 characters, so the value is padded left to 39 and the
    /// line totals 8 + 1 + 39 = 48. PadLeft never shortens, so a value longer than the padding
    /// makes the line longer.
    /// </summary>
    private string FormatLine(string label, string value, int width)
    {
        var spaces = width - label.Length - 1;
        return label + " " + value.PadLeft(spaces);
    }

    /// <summary>
    /// Formats a "Label .... Value" line with the value right-aligned against the right edge
    /// of the printable area, truncating the label to keep the gap.
    /// </summary>
    private string SlipLine(string label, string value, int width)
    {
        // The label gets whatever the value and one separating space leave over. With a
        // 9-character value at width 48, the label column is 38. The floor of 4 keeps room for at
        // least one character plus TruncateText's "...".
        var labelWidth = Math.Max(4, width - value.Length - 1);
        label = TruncateText(label, labelWidth);
        return label.PadRight(labelWidth) + " " + value;
    }

    /// <summary>Soft-wraps text into lines that fit the printable width.</summary>
    private static List<string> WrapText(string text, int width)
    {
        // Words are packed greedily into lines of at most width characters. Example at width 10:
        // "Cash drawer opened" yields "Cash", "drawer", "opened", because each join would exceed
        // 10.
        var lines = new List<string>();
        var current = new StringBuilder();
        // RemoveEmptyEntries collapses runs of spaces, and empty or all-space text produces no
        // lines, so such a row prints nothing.
        foreach (var word in text.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            var remaining = word;
            // Hard-split any single word wider than the paper
            while (remaining.Length > width)
            {
                // The partly built line is flushed before the hard-split pieces, so the words stay
                // in their original order.
                if (current.Length > 0)
                {
                    lines.Add(current.ToString());
                    current.Clear();
                }
                // Example at width 5: "ABCDEFGHIJKL" emits "ABCDE" and "FGHIJ", and the leftover
                // "KL" becomes the start of the next line.
                lines.Add(remaining.Substring(0, width));
                remaining = remaining.Substring(width);
            }

            // The + 1 accounts for the space that would join the word to the current line.
            if (current.Length > 0 && current.Length + 1 + remaining.Length > width)
            {
                lines.Add(current.ToString());
                current.Clear();
            }

            if (current.Length > 0)
            {
                current.Append(' ');
            }
            current.Append(remaining);
        }

        // Flushes the last partial line, which the loop never emits on its own.
        if (current.Length > 0)
        {
            lines.Add(current.ToString());
        }

        return lines;
    }

    private string FormatAmount(string label, decimal amount, int labelWidth, int amountWidth)
    {
        // Example at width 48: "Subtotal:" is padded to 36 and 24.5 becomes "24.50" padded left to
        // 12, giving a 48-character line. No currency sign is added.
        return label.PadRight(labelWidth) + amount.ToString("F2").PadLeft(amountWidth);
    }

    private string TruncateText(string text, int maxLength)
    {
        // Null and empty text both become an empty string, so callers can pad or concatenate the
        // result without checks.
        if (string.IsNullOrEmpty(text))
            return "";

        // Text that fits is returned unchanged, with no padding added.
        if (text.Length <= maxLength)
            return text;

        // The result is exactly maxLength characters: maxLength 10 turns "Margherita Pizza" into
        // "Margher...".
        return text.Substring(0, maxLength - 3) + "...";
    }
}
