/*
 * Sets a driver's status; both the driver id and the new status are required.
 */
using System;
using System.ComponentModel.DataAnnotations;
using WelbeRa.Shared.Contracts.Enums.POS;

namespace WelbeRa.Shared.Models.POS.Delivery;

public class UpdateDriverStatusRequest
{
    [Required]
    public Guid DriverId { get; set; }

    [Required]
    public DriverStatus Status { get; set; }
}
