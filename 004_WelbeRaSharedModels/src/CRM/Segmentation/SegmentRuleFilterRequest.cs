using WelbeRa.Shared.Contracts.Enums.CRM;

namespace WelbeRa.Shared.Models.CRM.Segmentation;

/// <summary>
/// Paging and filter options for listing segment rule records.
/// </summary>
public class SegmentRuleFilterRequest
{
    public int Page { get; set; } = 1;
    public int PageSize { get; set; } = 20;
    public CustomerSegment? TargetSegment { get; set; }
    public bool? IsActive { get; set; }
    public bool? IsSystemRule { get; set; }
}
