/*
 * Holds a tenant's receipt layout as plain settable properties with no logic of its own; the six
 * header and footer lines are nullable strings, and the ten Show flags and two printer numbers get
 * their values from initializers when an instance is created.
 */
namespace WelbeRa.Shared.Models.POS.Printing;

/// <summary>
/// A tenant's receipt layout: branding lines, which sections print, and thermal printer settings.
/// Like UpdateReceiptSettingsRequest, every section starts switched on.
/// </summary>
public class ReceiptSettingsDto
{
    public Guid Id { get; set; }
    public string? LogoUrl { get; set; }
    public string? HeaderLine1 { get; set; }
    public string? HeaderLine2 { get; set; }
    public string? HeaderLine3 { get; set; }
    public string? FooterLine1 { get; set; }
    public string? FooterLine2 { get; set; }
    public string? FooterLine3 { get; set; }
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
    /// <summary>
    /// A deserializer that leaves these two fields out keeps 80 and 3 rather than zero, because the
    /// initializers run before any property is set.
    /// </summary>
    public int DefaultPaperWidth { get; set; } = 80;
    public int FeedLinesBeforeCut { get; set; } = 3;
}
