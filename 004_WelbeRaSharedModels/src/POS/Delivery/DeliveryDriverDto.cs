using WelbeRa.Shared.Contracts.Enums.POS;

namespace WelbeRa.Shared.Models.POS.Delivery;

/// <summary>
/// A delivery driver with the vehicle and the number of deliveries currently assigned.
/// </summary>
public class DeliveryDriverDto
{
    public Guid Id { get; set; }
    public string FullName { get; set; } = string.Empty;
    public string? PhoneNumber { get; set; }
    public DriverStatus Status { get; set; }
    public bool IsActive { get; set; }
    public int CurrentAssignmentCount { get; set; }
    public string? VehicleType { get; set; }
    public string? VehiclePlateNumber { get; set; }
}
