using System;
using System.ComponentModel.DataAnnotations;
using WelbeRa.Shared.Contracts.Enums.POS;

namespace WelbeRa.Shared.Models.POS.Settings;

public class PosTenantSettingDto
{
    public Guid Id { get; set; }
    public string TenantId { get; set; }
    public bool EnableShiftManagement { get; set; }
    public bool EnableTipManagement { get; set; }
    public bool EnableTipPooling { get; set; }
    public bool EnableBusinessDayTracking { get; set; }
    public bool AllowCustomPrice { get; set; }
    public bool RequireShiftForOrders { get; set; }
    public int? AutoCloseShiftAfterHours { get; set; }
    public bool RequireGuestCountForDineIn { get; set; }
    public bool EnableBlindCount { get; set; }
    /// <summary>
    /// Drawer difference allowed before a variance is flagged; the request sets a default of 5.00.
    /// </summary>
    public decimal CashVarianceThreshold { get; set; }
    public bool RequireManagerApprovalForVariance { get; set; }
    public DeliveryZoneMappingField DeliveryZoneMappingField { get; set; }
    /// <summary>
    /// Minutes an online order may wait for acceptance; the update request limits this to 5 through
    /// 1440 (one day).
    /// </summary>
    public int OnlineOrderAcceptanceTimeoutMinutes { get; set; }

    /// <summary>
    /// IANA timezone identifier (e.g., "Pacific/Honolulu") used to determine
    /// the local business date.
    /// </summary>
    public string TimeZoneId { get; set; } = "UTC";

    /// <summary>
    /// When true, the cashier is reminded to close an open business day that
    /// has crossed its midnight boundary in the tenant's timezone.
    /// </summary>
    public bool AutoCloseStaleBusinessDays { get; set; }

    /// <summary>
    /// Drives the framing copy and CTA on the startup countdown banner.
    /// <see cref="StaleBusinessDayPolicy.HardForce"/> = "your day is closing now",
    /// <see cref="StaleBusinessDayPolicy.Remind"/> = "consider closing soon",
    /// <see cref="StaleBusinessDayPolicy.Off"/> = silent (no countdown).
    /// </summary>
    public StaleBusinessDayPolicy StaleBusinessDayPolicy { get; set; }
}

public class UpdatePosTenantSettingRequest
{
    /// <summary>
    /// Defaults here are what a new tenant gets when fields are left out, and they are not the same
    /// as the DTO's, where every flag is false.
    /// </summary>
    public bool EnableShiftManagement { get; set; } = true;
    public bool EnableTipManagement { get; set; } = true;
    public bool EnableTipPooling { get; set; }
    public bool EnableBusinessDayTracking { get; set; } = true;
    public bool AllowCustomPrice { get; set; }
    public bool RequireShiftForOrders { get; set; }
    public int? AutoCloseShiftAfterHours { get; set; }
    public bool RequireGuestCountForDineIn { get; set; } = true;
    public bool EnableBlindCount { get; set; }
    public decimal CashVarianceThreshold { get; set; } = 5.00m;
    public bool RequireManagerApprovalForVariance { get; set; } = true;
    public DeliveryZoneMappingField DeliveryZoneMappingField { get; set; }
    /// <summary>
    /// Range validation fires only where data annotations are checked; a value of 0 from an omitted
    /// field falls outside the range and fails.
    /// </summary>
    [Range(5, 1440)]
    public int OnlineOrderAcceptanceTimeoutMinutes { get; set; }
    public string TimeZoneId { get; set; } = "UTC";
    public bool AutoCloseStaleBusinessDays { get; set; } = true;
    /// <summary>
    /// Omitted policy means HardForce, the strictest setting.
    /// </summary>
    public StaleBusinessDayPolicy StaleBusinessDayPolicy { get; set; } = StaleBusinessDayPolicy.HardForce;
}
