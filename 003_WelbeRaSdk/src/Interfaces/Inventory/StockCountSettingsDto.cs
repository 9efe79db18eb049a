/*
 * Plain settings objects for inventory: stock counting, reservations, low-stock and expiry alerts,
 * and returns. Each integer mode or frequency is paired with a Display string carrying its
 * readable form. The classes hold no logic and are only filled and read by other code.
 */
namespace WelbeRa.Sdk.Interfaces.Inventory;

public class StockCountSettingsDto
{
    public int StockCountMode { get; set; }
    public string StockCountModeDisplay { get; set; }
    public int StockCountVisibility { get; set; }
    public string StockCountVisibilityDisplay { get; set; }
    public decimal VarianceAutoApproveThreshold { get; set; }
    public bool RequireApprovalForAllCounts { get; set; }
}

public class ReservationSettingsDto
{
    public int ReservationExpiryHours { get; set; }
    public bool AutoReleaseExpiredReservations { get; set; }
    public bool StockReservationEnabled { get; set; }
}

public class AlertSettingsDto
{
    /// <summary>
    /// Both alert sections are created with the object, so a new AlertSettingsDto never has a null
    /// LowStock or Expiry unless one is set to null afterwards.
    /// </summary>
    public LowStockAlertSettingsDto LowStock { get; set; } = new();
    public ExpiryAlertSettingsDto Expiry { get; set; } = new();
}

public class LowStockAlertSettingsDto
{
    public bool LowStockAlertEnabled { get; set; }
    public int LowStockAlertFrequency { get; set; }
    public string LowStockAlertFrequencyDisplay { get; set; }
    public string? LowStockAlertRecipients { get; set; }
    public int LowStockAlertCooldownHours { get; set; }
}

public class ExpiryAlertSettingsDto
{
    public bool ExpiryAlertEnabled { get; set; }
    public int ExpiryAlertDays { get; set; }
    public int ExpiryAlertCriticalDays { get; set; }
    public int ExpiryAlertFrequency { get; set; }
    public string ExpiryAlertFrequencyDisplay { get; set; }
    public string? ExpiryAlertRecipients { get; set; }
}

public class ReturnsSettingsDto
{
    public bool SupplierReturnRequiresApproval { get; set; }
    public bool CustomerReturnRequiresApproval { get; set; }
    public int ReturnAuthorizationValidDays { get; set; }
}
