/*
 * Describes print rules that send an order to a printer when a PrintTrigger fires, narrowed by
 * order type and item category, with a Priority and an optional copies override. Read DTOs show
 * categories as id and name pairs. Create and update requests send bare CategoryIds. The summary
 * shape cuts categories down to a count and order types down to name strings. TriggerOnDisplay
 * comes from the enum member's name, so renaming a member changes the displayed text.
 */
using WelbeRa.Shared.Contracts.Enums.POS;
using WelbeRa.Shared.Models.Base;

namespace WelbeRa.Shared.Models.POS.Printing;

public class PrinterRuleDto : AuditableDto
{
    public string Name { get; set; } = null!;
    public string? Description { get; set; }
    public Guid PrinterId { get; set; }
    public string? PrinterName { get; set; }
    public Guid BranchId { get; set; }
    public int Priority { get; set; }
    public bool IsActive { get; set; }

    /// <summary>When to trigger printing.</summary>
    public PrintTrigger TriggerOn { get; set; }

    /// <summary>Display property for UI.</summary>
    public string TriggerOnDisplay => TriggerOn.ToString();

    /// <summary>Which order types this rule applies to. Empty = all order types.</summary>
    public List<OrderType> OrderTypes { get; set; } = null!;

    /// <summary>Print all order items when true.</summary>
    public bool PrintAllItems { get; set; }

    /// <summary>If set, only items from these categories are included. Ignored if PrintAllItems is true.</summary>
    public List<PrinterRuleCategoryDto> Categories { get; set; } = [];

    /// <summary>Override default copies for prints from this rule.</summary>
    public int? Copies { get; set; }
}

public class PrinterRuleCategoryDto
{
    public Guid CategoryId { get; set; }
    public string? CategoryName { get; set; }
}

public class CreatePrinterRuleRequest
{
    public string Name { get; set; } = null!;
    public string? Description { get; set; }
    public Guid PrinterId { get; set; }
    public Guid BranchId { get; set; }
    public int Priority { get; set; }
    public bool IsActive { get; set; } = true;
    public PrintTrigger TriggerOn { get; set; }
    /// <summary>
    /// OrderTypes and CategoryIds are initialised with null!, so a body that omits them leaves null
    /// despite the non-nullable type. The read DTO's Categories list, by contrast, starts empty.
    /// </summary>
    public List<OrderType> OrderTypes { get; set; } = null!;
    public List<Guid> CategoryIds { get; set; } = null!;
    public bool PrintAllItems { get; set; }
    public int? Copies { get; set; }
}

/// <summary>
/// There is no BranchId here, unlike the create request, so an update cannot move a rule to another
/// branch, though it can change PrinterId.
/// </summary>
public class UpdatePrinterRuleRequest
{
    public string Name { get; set; } = null!;
    public string? Description { get; set; }
    public Guid PrinterId { get; set; }
    public int Priority { get; set; }
    public bool IsActive { get; set; }
    public PrintTrigger TriggerOn { get; set; }
    public List<OrderType> OrderTypes { get; set; } = null!;
    public List<Guid> CategoryIds { get; set; } = null!;
    public bool PrintAllItems { get; set; }
    public int? Copies { get; set; }
}

/// <summary>
/// List row for a rule: CategoryCount stands in for the category list, and OrderTypeNames holds
/// order types as strings and may be null.
/// </summary>
public class PrinterRuleSummaryDto
{
    public Guid Id { get; set; }
    public string Name { get; set; } = null!;
    public string? PrinterName { get; set; }
    public PrintTrigger TriggerOn { get; set; }
    public string TriggerOnDisplay => TriggerOn.ToString();
    public int Priority { get; set; }
    public bool IsActive { get; set; }
    public bool PrintAllItems { get; set; }
    public int CategoryCount { get; set; }
    public List<string>? OrderTypeNames { get; set; }
}
