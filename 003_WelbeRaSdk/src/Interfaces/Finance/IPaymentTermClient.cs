using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Finance.PaymentTerms;

namespace WelbeRa.Sdk.Interfaces.Finance;

/// <summary>
/// Client interface for payment term management operations.
/// </summary>
public interface IPaymentTermClient : IEntityClient<PaymentTermDto, CreatePaymentTermRequest, UpdatePaymentTermRequest>
{
    /// <summary>
    /// Gets paginated payment terms with optional filtering.
    /// </summary>
    Task<Result<PaginatedList<PaymentTermDto>>> GetAllAsync(
        PaymentTermFilterRequest request,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets active payment terms for dropdown lists.
    /// </summary>
    Task<Result<List<PaymentTermSummaryDto>>> GetActiveAsync(
        CancellationToken cancellationToken = default);
}
