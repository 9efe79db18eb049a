/*
 * Holds segment rules that assign customers to a CustomerSegment: the rule record, its create and
 * update requests, and a single field-operator-value condition. A rule's conditions travel as a
 * string rather than as typed objects.
 */
using WelbeRa.Shared.Contracts.Enums.CRM;

namespace WelbeRa.Shared.Models.CRM.Segmentation;

/// <summary>
/// Customer segment rule DTO
/// </summary>
public class CustomerSegmentRuleDto
{
    public Guid Id { get; set; }
    public string Name { get; set; } = null!;
    public string? Description { get; set; }
    public CustomerSegment TargetSegment { get; set; }
    /// <summary>
    /// Defaults to the JSON text for an empty object, so a rule built without conditions still
    /// holds valid JSON rather than null or an empty string.
    /// </summary>
    public string Conditions { get; set; } = "{}";
    public int Priority { get; set; }
    public bool IsActive { get; set; }
    public bool IsSystemRule { get; set; }
    public DateTime CreatedOn { get; set; }
}

/// <summary>
/// Create segment rule request
/// </summary>
public class CreateSegmentRuleRequest
{
    public string Name { get; set; } = null!;
    public string? Description { get; set; }
    public CustomerSegment TargetSegment { get; set; }
    public string Conditions { get; set; } = "{}";
    public int Priority { get; set; }
}

/// <summary>
/// Update segment rule request
/// </summary>
public class UpdateSegmentRuleRequest
{
    public string Name { get; set; } = null!;
    public string? Description { get; set; }
    public CustomerSegment TargetSegment { get; set; }
    public string Conditions { get; set; } = "{}";
    public int Priority { get; set; }
}

/// <summary>
/// Segment rule conditions
/// </summary>
public class SegmentRuleCondition
{
    public string Field { get; set; } = null!; // e.g., "TotalOrders", "TotalSpent", "DaysSinceLastVisit"
    public string Operator { get; set; } = null!; // ">", ">=", "<", "<=", "==", "!="
    /// <summary>
    /// Typed as object, so it can hold a number, a string or another value, and a reader must check
    /// its runtime type before comparing.
    /// </summary>
    public object Value { get; set; } = null!;
}
