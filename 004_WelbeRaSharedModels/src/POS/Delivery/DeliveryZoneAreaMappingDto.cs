/*
 * Read models for a zone's area links and for one branch's delivery terms in a zone. An area link
 * carries an optional AreaId beside AreaValue, and the branch setting adds an optional
 * FreeDeliveryThreshold.
 */
using System;
using WelbeRa.Shared.Models.Base;

namespace WelbeRa.Shared.Models.POS.Delivery;

public class DeliveryZoneAreaMappingDto : AuditableDto
{
    public Guid DeliveryZoneId { get; set; }
    public string? ZoneName { get; set; }
    public string? AreaValue { get; set; }
    public Guid? AreaId { get; set; }
}

public class BranchDeliveryZoneSettingDto : AuditableDto
{
    public Guid BranchId { get; set; }
    public string? BranchName { get; set; }
    public Guid DeliveryZoneId { get; set; }
    public string? ZoneName { get; set; }
    public decimal DeliveryFee { get; set; }
    public decimal MinimumOrderAmount { get; set; }
    public int EstimatedDeliveryMinutes { get; set; }
    public bool IsActive { get; set; }
    public decimal? FreeDeliveryThreshold { get; set; }
}
