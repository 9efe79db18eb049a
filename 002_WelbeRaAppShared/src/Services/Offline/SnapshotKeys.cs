using WelbeRa.Shared.Contracts.Enums.POS;

namespace WelbeRa.App.Shared.Services.Offline;

/// <summary>
/// The keys the till stores its copies of server data under, kept in one place.
/// </summary>
public static class SnapshotKeys
{
    /// <summary>The branch's menu for this order type.</summary>
    public static string Menu(Guid branchId, OrderType orderType)
        => $"menu/{branchId}/{orderType}";

    /// <summary>The payment methods the branch accepts.</summary>
    public static string PaymentMethods(Guid branchId)
        => $"payment-methods/{branchId}";

    /// <summary>The coins and notes of the given currency.</summary>
    public static string Denominations(Guid branchId, string currencyCode)
        => $"denominations/{branchId}/{currencyCode}";

    /// <summary>The printers set up at the branch.</summary>
    public static string Printers(Guid branchId)
        => $"printers/{branchId}";

    /// <summary>The receipt layout.</summary>
    public static string ReceiptSettings(Guid branchId)
        => $"receipt-settings/{branchId}";

    /// <summary>The tenant settings.</summary>
    public static string TenantSettings(Guid branchId)
        => $"tenant-settings/{branchId}";

    /// <summary>The branch's tables.</summary>
    public static string Tables(Guid branchId)
        => $"tables/{branchId}";

    /// <summary>The sections the branch's tables are grouped in.</summary>
    public static string TableSections(Guid branchId)
        => $"table-sections/{branchId}";

    /// <summary>The branch's open orders.</summary>
    public static string ActiveOrders(Guid branchId)
        => $"active-orders/{branchId}";
}
