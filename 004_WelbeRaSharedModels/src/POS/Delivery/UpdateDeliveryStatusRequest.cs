/*
 * Moves a delivery assignment to a new status, with an optional failure reason of up to 500
 * characters and a ForcePickup flag.
 */
using System;
using System.ComponentModel.DataAnnotations;
using WelbeRa.Shared.Contracts.Enums.POS;

namespace WelbeRa.Shared.Models.POS.Delivery;

public class UpdateDeliveryStatusRequest
{
    [Required]
    public Guid DeliveryAssignmentId { get; set; }

    [Required]
    public DeliveryStatus Status { get; set; }

    [StringLength(500)]
    public string? FailureReason { get; set; }

    public bool ForcePickup { get; set; }
}
