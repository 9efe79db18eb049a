/*
 * Declares create, read, update, activate and delete calls for meal plans, each wrapped in Result.
 */
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.CRM.MealPlans;

namespace WelbeRa.Sdk.Interfaces.CRM;

public interface IMealPlanClient
{
    /// <summary>
    /// Inactive plans are excluded unless includeInactive is passed as true.
    /// </summary>
    Task<Result<List<MealPlanDto>>> GetAllAsync(bool includeInactive = false, CancellationToken cancellationToken = default);
    Task<Result<MealPlanDto>> GetByIdAsync(Guid id, CancellationToken cancellationToken = default);
    Task<Result<MealPlanDto>> CreateAsync(CreateMealPlanRequest request, CancellationToken cancellationToken = default);
    Task<Result<MealPlanDto>> UpdateAsync(Guid id, UpdateMealPlanRequest request, CancellationToken cancellationToken = default);
    /// <summary>
    /// The activate flag picks the target state, so one method covers switching a plan both on and
    /// off.
    /// </summary>
    Task<Result<MealPlanDto>> ActivateAsync(Guid id, bool activate, CancellationToken cancellationToken = default);
    /// <summary>
    /// Delete reports its outcome as a bool result rather than returning the removed plan.
    /// </summary>
    Task<Result<bool>> DeleteAsync(Guid id, CancellationToken cancellationToken = default);
}
