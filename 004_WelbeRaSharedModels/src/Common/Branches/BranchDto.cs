/*
 * Carries one branch as read from the API, as plain properties with no behaviour;
 * UpdateBranchRequest has the same seventeen properties, so a loaded branch can be copied into it
 * field by field.
 */
using WelbeRa.Shared.Contracts.Enums.Common;

namespace WelbeRa.Shared.Models.Common.Branches;

/// <summary>
/// A branch of the tenant, with its address and contact details.
/// </summary>
public class BranchDto
{
    public Guid Id { get; set; }
    /// <summary>
    /// Name and Code start as empty strings rather than null; an unset BranchType is the enum's
    /// zero value.
    /// </summary>
    public string Name { get; set; } = string.Empty;
    public string Code { get; set; } = string.Empty;
    public BranchType BranchType { get; set; }
    public string? Description { get; set; }
    public string? Address { get; set; }
    public string? City { get; set; }
    public string? State { get; set; }
    public string? Country { get; set; }
    public string? PostalCode { get; set; }
    public string? ContactPerson { get; set; }
    public string? ContactPhone { get; set; }
    public string? ContactEmail { get; set; }
    public bool IsActive { get; set; }
    public bool TracksInventory { get; set; }
    public bool IsDeliverySupported { get; set; }
    public bool IsPickupSupported { get; set; }
}
