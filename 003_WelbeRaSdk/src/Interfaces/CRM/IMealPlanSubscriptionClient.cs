/*
 * Declares operations on meal-plan subscriptions. These cover a filtered, paged listing and
 * per-customer and per-day status views. They also cover selling, cancelling and deleting a
 * subscription, changing its delivery, and recording or voiding individual meals served against
 * it.
 */
using WelbeRa.Shared.Contracts.Enums.CRM;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.CRM.MealPlans;

namespace WelbeRa.Sdk.Interfaces.CRM;

public interface IMealPlanSubscriptionClient
{
    /// <summary>
    /// Paging defaults to page 1 of 20. Every filter, including year and month, is nullable, so an
    /// unset filter is passed as null.
    /// </summary>
    Task<Result<PaginatedList<MealPlanSubscriptionDto>>> GetAllAsync(int pageNumber = 1, int pageSize = 20, Guid? customerId = null, Guid? mealPlanId = null, MealPlanSubscriptionStatus? status = null, int? year = null, int? month = null, string? searchTerm = null, CancellationToken cancellationToken = default);
    Task<Result<MealPlanSubscriptionDto>> GetByIdAsync(Guid id, CancellationToken cancellationToken = default);
    /// <summary>
    /// This call and GetDaySummaryAsync both take an optional date: a caller can name a specific
    /// day or leave it null.
    /// </summary>
    Task<Result<CustomerMealPlanStatusDto>> GetCustomerStatusAsync(Guid customerId, DateTime? date = null, CancellationToken cancellationToken = default);
    Task<Result<MealPlanDaySummaryDto>> GetDaySummaryAsync(DateTime? date = null, CancellationToken cancellationToken = default);
    Task<Result<MealPlanSubscriptionDto>> SellAsync(SellMealPlanRequest request, CancellationToken cancellationToken = default);
    Task<Result<MealPlanSubscriptionDto>> CancelAsync(Guid id, CancelMealPlanSubscriptionRequest request, CancellationToken cancellationToken = default);
    Task<Result<bool>> DeleteAsync(Guid id, CancellationToken cancellationToken = default);
    Task<Result<MealPlanSubscriptionDto>> UpdateDeliveryAsync(Guid id, UpdateMealPlanDeliveryRequest request, CancellationToken cancellationToken = default);
    /// <summary>
    /// Recording a meal yields a redemption DTO. Voiding a meal later takes both the subscription
    /// id and a redemption id.
    /// </summary>
    Task<Result<MealPlanRedemptionDto>> RecordMealAsync(Guid id, RecordMealServiceRequest request, CancellationToken cancellationToken = default);
    Task<Result<bool>> VoidMealAsync(Guid id, Guid redemptionId, CancellationToken cancellationToken = default);
}
