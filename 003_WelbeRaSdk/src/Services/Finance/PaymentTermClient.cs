/*
 * Adds two read calls for payment terms to the EntityClient operations: a filtered page of full
 * PaymentTermDto objects and an unpaged list of active terms as summaries. Both GETs go through
 * ExecuteApiCall to produce a Result.
 */
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces.Finance;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Finance.PaymentTerms;

namespace WelbeRa.Sdk.Services.Finance;

public class PaymentTermClient
    : EntityClient<PaymentTermDto, CreatePaymentTermRequest, UpdatePaymentTermRequest>, IPaymentTermClient
{
    private readonly IApiClient _apiClient;
    private const string BaseUrl = "api/finance/paymentterms";

    public PaymentTermClient(IApiClient apiClient) : base(apiClient, BaseUrl)
    {
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    public Task<Result<PaginatedList<PaymentTermDto>>> GetAllAsync(
        PaymentTermFilterRequest request,
        CancellationToken cancellationToken = default)
    {
        // Unlike GetActiveAsync, the page holds full DTOs and is narrowed by the filter request.
        return ExecuteApiCall(() => _apiClient.GetAsync<PaginatedList<PaymentTermDto>>(BaseUrl, request, cancellationToken));
    }

    public Task<Result<List<PaymentTermSummaryDto>>> GetActiveAsync(CancellationToken cancellationToken = default)
    {
        // No query object is sent, and the route api/finance/paymentterms/active yields a plain
        // list with no paging.
        return ExecuteApiCall(() => _apiClient.GetAsync<List<PaymentTermSummaryDto>>($"{BaseUrl}/active", null, cancellationToken));
    }
}
