/*
 * Replaces a driver's profile by Id: names and phone are required, phone and email are
 * format-checked, each text field has a length cap, and UserId is optional.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace WelbeRa.Shared.Models.POS.Delivery;

public class UpdateDeliveryDriverRequest
{
    [Required]
    public Guid Id { get; set; }

    public Guid? UserId { get; set; }

    [Required]
    [StringLength(100)]
    public string FirstName { get; set; } = string.Empty;

    [Required]
    [StringLength(100)]
    public string LastName { get; set; } = string.Empty;

    [Required]
    [StringLength(20)]
    [Phone]
    public string PhoneNumber { get; set; } = string.Empty;

    [StringLength(255)]
    [EmailAddress]
    public string? Email { get; set; }

    [StringLength(50)]
    public string? VehicleType { get; set; }

    [StringLength(20)]
    public string? VehiclePlateNumber { get; set; }

    [StringLength(50)]
    public string? LicenseNumber { get; set; }

    public bool IsActive { get; set; }

    /// <summary>
    /// Validation rejects values outside 1 to 10; a request that omits it gets 5.
    /// </summary>
    [Range(1, 10)]
    public int MaxConcurrentDeliveries { get; set; } = 5;
}
