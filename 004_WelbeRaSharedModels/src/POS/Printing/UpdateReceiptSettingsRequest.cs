/*
 * Request body for receipt layout settings: a logo, up to three header and three footer lines,
 * content toggles, and thermal printer values. Every toggle defaults to true, so a body that omits
 * them leaves each one set to true.
 */
namespace WelbeRa.Shared.Models.POS.Printing;

public class UpdateReceiptSettingsRequest
{
    // Branding
    public string? LogoUrl { get; set; }
    public string? HeaderLine1 { get; set; }
    public string? HeaderLine2 { get; set; }
    public string? HeaderLine3 { get; set; }
    public string? FooterLine1 { get; set; }
    public string? FooterLine2 { get; set; }
    public string? FooterLine3 { get; set; }

    // Content Toggles
    public bool ShowOrderType { get; set; } = true;
    public bool ShowTableName { get; set; } = true;
    public bool ShowCashierName { get; set; } = true;
    public bool ShowItemModifiers { get; set; } = true;
    public bool ShowSpecialInstructions { get; set; } = true;
    public bool ShowTaxBreakdown { get; set; } = true;
    public bool ShowOrderNumber { get; set; } = true;
    public bool ShowDateTime { get; set; } = true;
    public bool ShowCustomerName { get; set; } = true;
    public bool ShowPaymentDetails { get; set; } = true;

    // Thermal Printer Settings
    public int DefaultPaperWidth { get; set; } = 80;
    public int FeedLinesBeforeCut { get; set; } = 3;
}
