/*
 * Carries the two ids needed to attach a driver to an existing delivery assignment.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace WelbeRa.Shared.Models.POS.Delivery;

public class AssignDriverRequest
{
    [Required]
    public Guid DeliveryAssignmentId { get; set; }

    [Required]
    public Guid DriverId { get; set; }
}
