/*
 * Carries promotion offers between callers. PromotionOfferDto is the read shape, and
 * CreatePromotionOfferRequest and UpdatePromotionOfferRequest are write shapes with the same offer
 * fields. ValidatePromotionRequest pairs a code, an optional customer and an order total, and
 * PromotionValidationResult is its answer. EligiblePromotionDto and AppliedPromotionDto are
 * slimmer per-order views. The types hold data only; the one computed member is OfferTypeName.
 */
using WelbeRa.Shared.Contracts.Enums.CRM;

namespace WelbeRa.Shared.Models.CRM.Promotions;

/// <summary>
/// Shared DTO matching the CRM PromotionOfferDto.
/// </summary>
public class PromotionOfferDto
{
    public Guid Id { get; set; }
    public string? Name { get; set; }
    public string? Code { get; set; }
    public string? Description { get; set; }
    public OfferType OfferType { get; set; }
    /// <summary>
    /// Computed on each read by calling ToString on OfferType, so it has no setter and always
    /// matches OfferType; an OfferType value with no enum name gives its number as text.
    /// </summary>
    public string OfferTypeName => OfferType.ToString();
    /// <summary>
    /// DiscountValue and DiscountPercent are both nullable, so an offer may set either, both or
    /// neither; nothing in this type ties them to OfferType.
    /// </summary>
    public decimal? DiscountValue { get; set; }
    public decimal? DiscountPercent { get; set; }
    public decimal? MinimumOrderValue { get; set; }
    public decimal? MaxDiscountAmount { get; set; }
    public Guid? MenuItemId { get; set; }
    /// <summary>
    /// MenuItemName exists only on this read shape; the create and update requests carry just
    /// MenuItemId.
    /// </summary>
    public string? MenuItemName { get; set; }
    public int? BuyQuantity { get; set; }
    public int? GetQuantity { get; set; }
    public DateTime ValidFrom { get; set; }
    public DateTime ValidUntil { get; set; }
    public int? MaxUsesTotal { get; set; }
    public int? MaxUsesPerCustomer { get; set; }
    /// <summary>
    /// The usage limits are nullable, but CurrentUses is always a number, zero when not set.
    /// </summary>
    public int CurrentUses { get; set; }
    public bool IsActive { get; set; }
    public bool IsPublic { get; set; }
    /// <summary>
    /// IsValid is a stored flag, not computed from ValidFrom, ValidUntil or IsActive, so it holds
    /// whatever the sender set and does not change as time passes.
    /// </summary>
    public bool IsValid { get; set; }

    // Automation fields
    public PromotionTrigger Trigger { get; set; }
    public PromotionAudience Audience { get; set; }
    public CustomerSegment? AudienceSegment { get; set; }
    public int? MinDaysInactive { get; set; }
    /// <summary>
    /// Customer ids, category ids and bundle item ids are each held in one string rather than a
    /// list, so readers must parse them.
    /// </summary>
    public string? AudienceCustomerIds { get; set; }
    public PromotionStackGroup StackGroup { get; set; }
    public string? ApplicableCategoryIds { get; set; }
    public string? BundleItemIds { get; set; }
    /// <summary>
    /// StartHour, EndHour and DaysOfWeekMask are each nullable on their own, so an offer can carry
    /// an hour window without a day mask, or the reverse.
    /// </summary>
    public int? StartHour { get; set; }
    public int? EndHour { get; set; }
    public int? DaysOfWeekMask { get; set; }

    public DateTime CreatedOn { get; set; }
    public DateTime LastModifiedOn { get; set; }
}

/// <summary>
/// Write shape for a new offer: it has no Id, CurrentUses, IsValid or timestamps, so the caller
/// does not supply them.
/// </summary>
public class CreatePromotionOfferRequest
{
    public string? Name { get; set; }
    public string? Code { get; set; }
    public string? Description { get; set; }
    public OfferType OfferType { get; set; }
    public decimal? DiscountValue { get; set; }
    public decimal? DiscountPercent { get; set; }
    public decimal? MinimumOrderValue { get; set; }
    public decimal? MaxDiscountAmount { get; set; }
    public Guid? MenuItemId { get; set; }
    public int? BuyQuantity { get; set; }
    public int? GetQuantity { get; set; }
    public DateTime ValidFrom { get; set; }
    public DateTime ValidUntil { get; set; }
    public int? MaxUsesTotal { get; set; }
    public int? MaxUsesPerCustomer { get; set; }
    public bool IsPublic { get; set; }
    /// <summary>
    /// Defaults to true, so a create body that omits IsActive carries true;
    /// UpdatePromotionOfferRequest has no such default.
    /// </summary>
    public bool IsActive { get; set; } = true;

    // Automation fields
    public PromotionTrigger? Trigger { get; set; }
    /// <summary>
    /// The automation fields are nullable here, as Trigger above is, though they are non-nullable
    /// on PromotionOfferDto, so a request can leave them unset.
    /// </summary>
    public PromotionAudience? Audience { get; set; }
    public CustomerSegment? AudienceSegment { get; set; }
    public int? MinDaysInactive { get; set; }
    public string? AudienceCustomerIds { get; set; }
    public PromotionStackGroup? StackGroup { get; set; }
    public string? ApplicableCategoryIds { get; set; }
    public string? BundleItemIds { get; set; }
    public int? StartHour { get; set; }
    public int? EndHour { get; set; }
    public int? DaysOfWeekMask { get; set; }
}

public class UpdatePromotionOfferRequest
{
    public string? Name { get; set; }
    public string? Code { get; set; }
    public string? Description { get; set; }
    public OfferType OfferType { get; set; }
    public decimal? DiscountValue { get; set; }
    public decimal? DiscountPercent { get; set; }
    public decimal? MinimumOrderValue { get; set; }
    public decimal? MaxDiscountAmount { get; set; }
    public Guid? MenuItemId { get; set; }
    public int? BuyQuantity { get; set; }
    public int? GetQuantity { get; set; }
    public DateTime ValidFrom { get; set; }
    public DateTime ValidUntil { get; set; }
    public int? MaxUsesTotal { get; set; }
    public int? MaxUsesPerCustomer { get; set; }
    /// <summary>
    /// No default here: an update body that omits IsActive carries false, unlike
    /// CreatePromotionOfferRequest.
    /// </summary>
    public bool IsActive { get; set; }
    public bool IsPublic { get; set; }

    // Automation fields
    public PromotionTrigger? Trigger { get; set; }
    public PromotionAudience? Audience { get; set; }
    public CustomerSegment? AudienceSegment { get; set; }
    public int? MinDaysInactive { get; set; }
    public string? AudienceCustomerIds { get; set; }
    public PromotionStackGroup? StackGroup { get; set; }
    public string? ApplicableCategoryIds { get; set; }
    public string? BundleItemIds { get; set; }
    public int? StartHour { get; set; }
    public int? EndHour { get; set; }
    public int? DaysOfWeekMask { get; set; }
}

/// <summary>
/// Input for checking a code against an order; CustomerId is optional, so a check can be made with
/// no known customer.
/// </summary>
public class ValidatePromotionRequest
{
    public string? Code { get; set; }
    public Guid? CustomerId { get; set; }
    public decimal OrderTotal { get; set; }
}

/// <summary>
/// Answer to a validation check: Promotion and ErrorMessage are both nullable, and DiscountAmount
/// is zero when not set.
/// </summary>
public class PromotionValidationResult
{
    public bool IsValid { get; set; }
    public string? ErrorMessage { get; set; }
    public PromotionOfferDto? Promotion { get; set; }
    public decimal DiscountAmount { get; set; }
}

/// <summary>
/// A promotion that is eligible to be applied to the current order.
/// </summary>
public class EligiblePromotionDto
{
    /// <summary>
    /// Subset of the offer fields for display against an order; it leaves out usage counts,
    /// audience details and the automation window.
    /// </summary>
    public Guid Id { get; set; }
    public string? Name { get; set; }
    public string? Description { get; set; }
    public string? Code { get; set; }
    public OfferType OfferType { get; set; }
    public PromotionTrigger Trigger { get; set; }
    public PromotionStackGroup StackGroup { get; set; }
    public decimal? DiscountPercent { get; set; }
    public decimal? DiscountValue { get; set; }
    public decimal? MinimumOrderValue { get; set; }
    public decimal? MaxDiscountAmount { get; set; }
    public DateTime ValidUntil { get; set; }
    public bool RequiresSignIn { get; set; }
}

/// <summary>
/// Result of applying eligible promotions to an order.
/// </summary>
public class AppliedPromotionDto
{
    /// <summary>
    /// Each entry carries its own StackGroup and DiscountAmount, so a list of applied promotions
    /// can be summed or grouped without looking the offers up again.
    /// </summary>
    public Guid PromotionId { get; set; }
    public string? Name { get; set; }
    public string? Code { get; set; }
    public OfferType OfferType { get; set; }
    public PromotionStackGroup StackGroup { get; set; }
    public decimal DiscountAmount { get; set; }
}
