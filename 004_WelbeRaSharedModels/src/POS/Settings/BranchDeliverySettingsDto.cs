using System.Collections.Generic;
using WelbeRa.Shared.Models.POS.BusinessDays;

namespace WelbeRa.Shared.Models.POS.Settings;

/// <summary>
/// Per-branch online-delivery defaults.
/// </summary>
public class BranchDeliverySettingsDto
{
    public bool AcceptsDelivery { get; set; }
    /// <summary>
    /// Flat fee charged when zones are not used or no zone rule applies.
    /// </summary>
    public decimal DefaultDeliveryFee { get; set; }
    public decimal DefaultMinimumOrderAmount { get; set; }
    public int DefaultEstimatedDeliveryMinutes { get; set; }
    /// <summary>
    /// Null means no free-delivery threshold; an order at or above a set value gets free delivery.
    /// </summary>
    public decimal? DefaultFreeDeliveryThreshold { get; set; }

    /// <summary>
    /// When <c>true</c>, deliveries are restricted to the configured delivery
    /// zones. When <c>false</c>, every delivery falls back to the same
    /// flat branch defaults above.
    /// </summary>
    public bool RestrictDeliveryToZones { get; set; }
}

public class UpdateBranchDeliverySettingsRequest
{
    /// <summary>
    /// Update carries every field in full, so fields left out of the payload reset to their
    /// defaults.
    /// </summary>
    public bool AcceptsDelivery { get; set; }
    public decimal DefaultDeliveryFee { get; set; }
    public decimal DefaultMinimumOrderAmount { get; set; }
    public int DefaultEstimatedDeliveryMinutes { get; set; }
    public decimal? DefaultFreeDeliveryThreshold { get; set; }
    public bool RestrictDeliveryToZones { get; set; }
}

/// <summary>
/// Drawer-float configuration tab payload.
/// </summary>
public class DrawerFloatConfigDto
{
    /// <summary>
    /// Sum of the denominations, sent to the client; the update request omits it, so it is derived
    /// rather than set directly.
    /// </summary>
    public decimal Total { get; set; }
    public List<FloatDenominationItemDto> Denominations { get; set; } = new();

    /// <summary>
    /// When <c>true</c>, the cashier is asked to verify the drawer float
    /// before starting the business day.
    /// </summary>
    public bool RequireFloatVerification { get; set; } = true;
}

public class UpdateDrawerFloatRequest
{
    /// <summary>
    /// Float is given only as denomination counts; the total is worked out from them.
    /// </summary>
    public List<FloatDenominationItemDto> Denominations { get; set; } = new();

    /// <summary>
    /// When <c>true</c>, the cashier is asked to verify the drawer float
    /// before starting the business day.
    /// </summary>
    public bool RequireFloatVerification { get; set; } = true;
}
