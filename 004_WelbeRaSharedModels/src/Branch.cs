namespace WelbeRa.Shared.Models;

/// <summary>
/// A branch as the branch management page lists and edits it; Code is generated as BR-nnn when left blank.
/// </summary>
public class Branch
{
    public string? Code { get; set; }
    public string Name { get; set; } = string.Empty;
    public string? Address { get; set; }
    public string? ManagerName { get; set; }
    public bool IsDeliverySupported { get; set; }
    public bool IsPickupSupported { get; set; }
    public bool IsActive { get; set; }
}
