/*
 * Extends the shared payment method entity operations with lookups by code, for the default method
 * and for active methods, plus a paged listing. ToggleActiveAsync and SetDefaultAsync take only an
 * id and report a bool result.
 */
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.PaymentMethods;

namespace WelbeRa.Sdk.Interfaces.POS;

/// <summary>
/// Client for Payment Method management.
/// </summary>
public interface IPaymentMethodClient : IEntityClient<PaymentMethodDto, CreatePaymentMethodRequest, UpdatePaymentMethodRequest>
{
    Task<Result<PaymentMethodDto>> GetByCodeAsync(string code, CancellationToken cancellationToken = default);
    Task<Result<PaymentMethodDto>> GetDefaultAsync(CancellationToken cancellationToken = default);
    Task<Result<List<PaymentMethodDto>>> GetActiveAsync(CancellationToken cancellationToken = default);

    /// <summary>
    /// Called with no arguments, the listing requests page 1 of 20 ordered by displayOrder
    /// ascending, with no active-status or tenant filter.
    /// </summary>
    Task<Result<PaginatedList<PaymentMethodDto>>> GetAllAsync(
        int pageNumber = 1,
        int pageSize = 20,
        string searchTerm = "",
        string sortBy = "displayOrder",
        bool sortDescending = false,
        bool? isActive = null,
        string? tenantId = null,
        CancellationToken cancellationToken = default);

    Task<Result<bool>> ToggleActiveAsync(Guid id, CancellationToken cancellationToken = default);
    Task<Result<bool>> SetDefaultAsync(Guid id, CancellationToken cancellationToken = default);
}
