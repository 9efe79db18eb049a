/*
 * Extends the shared payment entity operations with lookup by order, voiding, processing and a
 * filtered paged listing, all returning Result wrappers.
 */
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.Payments;

namespace WelbeRa.Sdk.Interfaces.POS;

/// <summary>
/// Client for Payment management.
/// </summary>
public interface IPaymentClient : IEntityClient<PaymentDto, CreatePaymentRequest, UpdatePaymentRequest>
{
    Task<Result<List<PaymentDto>>> GetByOrderIdAsync(Guid orderId, CancellationToken cancellationToken = default);
    Task<Result<bool>> VoidAsync(Guid id, VoidPaymentRequest request, CancellationToken cancellationToken = default);
    Task<Result<PaymentDto>> ProcessAsync(Guid id, ProcessPaymentRequest request, CancellationToken cancellationToken = default);

    /// <summary>
    /// Defaults differ from the other listings here: sorting is by date descending, so the newest
    /// payments come first. The status, payment method and date range filters stay null unless
    /// given.
    /// </summary>
    Task<Result<PaginatedList<PaymentDto>>> GetAllAsync(
        int pageNumber = 1,
        int pageSize = 20,
        string searchTerm = "",
        string sortBy = "date",
        bool sortDescending = true,
        PaymentStatusDto? status = null,
        Guid? paymentMethodId = null,
        DateTime? startDate = null,
        DateTime? endDate = null,
        string? tenantId = null,
        CancellationToken cancellationToken = default);
}
