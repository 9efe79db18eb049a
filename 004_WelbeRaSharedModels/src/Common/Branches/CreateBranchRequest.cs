/*
 * Holds the fields sent to create a branch, fewer than BranchDto has: no Id, BranchType, city,
 * description or contact phone and email.
 */
namespace WelbeRa.Shared.Models.Common.Branches;

/// <summary>
/// Creates a branch.
/// </summary>
public class CreateBranchRequest
{
    public string Code { get; set; } = string.Empty;
    public string Name { get; set; } = string.Empty;
    public string? Address { get; set; }
    public string? ContactPerson { get; set; }
    /// <summary>
    /// The request carries false here unless the caller sets it.
    /// </summary>
    public bool IsActive { get; set; }
    public bool IsDeliverySupported { get; set; }
    public bool IsPickupSupported { get; set; }
}
