/*
 * Gathers the delivery read models and filters: an assignment record with lifecycle timestamps and
 * display fields, a dashboard that groups assignments by stage beside available drivers and the
 * day's statistics, and filter requests for zones, drivers and assignments. The zone detail type
 * extends the zone record with its area mappings and per-branch settings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using WelbeRa.Shared.Contracts.Enums.POS;
using WelbeRa.Shared.Models.Base;
using WelbeRa.Shared.Models.Common;

namespace WelbeRa.Shared.Models.POS.Delivery;

public class DeliveryAssignmentDto : AuditableDto
{
    public Guid OrderId { get; set; }
    public Guid? DriverId { get; set; }
    public Guid? ZoneId { get; set; }
    public DeliveryStatus Status { get; set; }
    /// <summary>
    /// IsThirdParty is true exactly when this has a value; setting ThirdPartyOrderId alone does not
    /// mark the assignment as third party.
    /// </summary>
    public ThirdPartyProvider? ThirdPartyProvider { get; set; }
    public string? ThirdPartyOrderId { get; set; }
    /// <summary>
    /// Each lifecycle timestamp is nullable, so a stage not yet reached can be left unset.
    /// </summary>
    public DateTime? AssignedAt { get; set; }
    public DateTime? PickedUpAt { get; set; }
    public DateTime? DeliveredAt { get; set; }
    public DateTime? FailedAt { get; set; }
    public string? FailureReason { get; set; }
    public string? Notes { get; set; }
    public decimal? ActualDeliveryFee { get; set; }

    // Computed properties
    public bool IsThirdParty => ThirdPartyProvider.HasValue;

    // Navigation properties
    public string? OrderNumber { get; set; }
    public string? CustomerName { get; set; }
    public string? CustomerPhone { get; set; }
    public string? DeliveryAddress { get; set; }
    public string? DriverName { get; set; }
    public string? DriverPhone { get; set; }
    public string? ZoneName { get; set; }
    public decimal? OrderTotal { get; set; }
    public int ItemCount { get; set; }
    /// <summary>
    /// Latitude and longitude are nullable separately, so a consumer needs both before placing the
    /// address on a map.
    /// </summary>
    public double? DeliveryLatitude { get; set; }
    public double? DeliveryLongitude { get; set; }
    public bool IsPaid { get; set; }
}

/// <summary>
/// Every list and Stats start initialized, so a freshly built dashboard holds empty collections
/// rather than nulls.
/// </summary>
public class DeliveryDashboardDto
{
    public List<DeliveryAssignmentDto> PendingDeliveries { get; set; } = new();
    public List<DeliveryAssignmentDto> AssignedDeliveries { get; set; } = new();
    public List<DeliveryAssignmentDto> InTransitDeliveries { get; set; } = new();
    public List<DeliveryDriverDto> AvailableDrivers { get; set; } = new();
    public DeliveryStatsDto Stats { get; set; } = new();
}

/// <summary>
/// Separate counts cover the pending, assigned and in-transit stages, DeliveriesByStatus gives a
/// breakdown keyed by status, and the average is a double so fractional minutes are kept.
/// </summary>
public class DeliveryStatsDto
{
    public int TotalDeliveriesToday { get; set; }
    public int DeliveredToday { get; set; }
    public int FailedToday { get; set; }
    public int PendingCount { get; set; }
    public int AssignedCount { get; set; }
    public int InTransitCount { get; set; }
    public double AverageDeliveryTimeMinutes { get; set; }
    public Dictionary<DeliveryStatus, int> DeliveriesByStatus { get; set; } = new();
}

public class DeliveryZoneFilterRequest : MultitenantFilterRequest
{
    public string? SearchTerm { get; set; }
    public bool? IsActive { get; set; }
}

public class DeliveryDriverFilterRequest : MultitenantFilterRequest
{
    public string? SearchTerm { get; set; }
    public DriverStatus? Status { get; set; }
    public bool? IsActive { get; set; }
}

/// <summary>
/// IsThirdParty filters by category while ThirdPartyProvider picks one provider; FromDate and
/// ToDate bound a date range.
/// </summary>
public class DeliveryAssignmentFilterRequest : MultitenantFilterRequest
{
    public string? SearchTerm { get; set; }
    public Guid? BranchId { get; set; }
    public DeliveryStatus? Status { get; set; }
    public Guid? DriverId { get; set; }
    public Guid? ZoneId { get; set; }
    public ThirdPartyProvider? ThirdPartyProvider { get; set; }
    public bool? IsThirdParty { get; set; }
    public DateTime? FromDate { get; set; }
    public DateTime? ToDate { get; set; }
}

/// <summary>
/// Inherits the zone's own fields and adds its area mappings and per-branch settings, both starting
/// as empty lists.
/// </summary>
public class DeliveryZoneDetailDto : DeliveryZoneDto
{
    public List<DeliveryZoneAreaMappingDto> AreaMappings { get; set; } = new();
    public List<BranchDeliveryZoneSettingDto> BranchSettings { get; set; } = new();
}
