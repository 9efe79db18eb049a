/*
 * Holds every branch field that BranchDto has, under the same names and types, so a loaded
 * BranchDto maps straight into it.
 */
using WelbeRa.Shared.Contracts.Enums.Common;

namespace WelbeRa.Shared.Models.Common.Branches;

/// <summary>
/// Replaces a branch's editable fields; Id must equal the id in the route.
/// </summary>
public class UpdateBranchRequest
{
    public Guid Id { get; set; }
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
    /// <summary>
    /// The four flags default to false and the optional strings to null, so a request built from
    /// scratch instead of from the current BranchDto sends false or null for every field left
    /// unset.
    /// </summary>
    public bool IsActive { get; set; }
    public bool TracksInventory { get; set; }
    public bool IsDeliverySupported { get; set; }
    public bool IsPickupSupported { get; set; }
}
