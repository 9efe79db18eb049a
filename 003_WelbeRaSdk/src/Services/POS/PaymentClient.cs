/*
 * Wraps the payment endpoints under api/pos/payments. Generic entity operations come from
 * EntityClient, which gets the same base path, and this class adds lookup by order, void, process
 * and a filtered, paged listing. Each method builds a path from BaseUrl and passes a lambda
 * calling the injected IApiClient to ExecuteApiCall, which returns the Task<Result<T>>.
 */
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces.POS;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.Payments;

namespace WelbeRa.Sdk.Services.POS;

/// <summary>
/// HTTP client for Payment operations
/// </summary>
public class PaymentClient : EntityClient<PaymentDto, CreatePaymentRequest, UpdatePaymentRequest>, IPaymentClient
{
    private readonly IApiClient _apiClient;
    /// <summary>
    /// A constant, so it can be passed in the base constructor call, where instance members are not
    /// allowed.
    /// </summary>
    private const string BaseUrl = "api/pos/payments";

    /// <summary>
    /// Initializes a new instance of PaymentClient
    /// </summary>
    /// <param name="apiClient">API client for HTTP operations</param>
    public PaymentClient(IApiClient apiClient)
        : base(apiClient, BaseUrl)
    {
        // A null client makes construction throw ArgumentNullException instead of failing at the
        // first request.
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }
    
    /// <summary>
    /// Gets all payments for a specific order
    /// </summary>
    public Task<Result<List<PaymentDto>>> GetByOrderIdAsync(Guid orderId, CancellationToken cancellationToken = default)
    {
        // The lambda defers the request until ExecuteApiCall runs it. The order id travels in the
        // path, so no query object is sent.
        return ExecuteApiCall(() => 
            _apiClient.GetAsync<List<PaymentDto>>($"{BaseUrl}/order/{orderId}", null, cancellationToken));
    }
    
    /// <summary>
    /// Voids a payment
    /// </summary>
    public Task<Result<bool>> VoidAsync(
        Guid id, 
        VoidPaymentRequest request, 
        CancellationToken cancellationToken = default)
    {
        // Returns only a success flag, not the updated payment, so callers must refetch to see the
        // new state.
        return ExecuteApiCall(() =>
            _apiClient.PostAsync<VoidPaymentRequest, bool>($"{BaseUrl}/{id}/void", request, cancellationToken));
    }
    
    /// <summary>
    /// Processes a payment
    /// </summary>
    public Task<Result<PaymentDto>> ProcessAsync(
        Guid id,
        ProcessPaymentRequest request,
        CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() =>
            _apiClient.PostAsync<ProcessPaymentRequest, PaymentDto>($"{BaseUrl}/{id}/process", request, cancellationToken));
    }
    
    /// <summary>
    /// Gets all payments with pagination, sorting, and optional filtering
    /// </summary>
    public Task<Result<PaginatedList<PaymentDto>>> GetAllAsync(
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
        CancellationToken cancellationToken = default)
    {
        // With the defaults, this asks for page 1 of 20, sorted by "date" descending, with an
        // empty search term and no other filters.
        var queryParams = new
        {
            pageNumber,
            pageSize,
            searchTerm,
            sortBy,
            sortDescending,
            status,
            paymentMethodId,
            startDate,
            endDate,
            tenantId
        };

        return ExecuteApiCall(() =>
            _apiClient.GetAsync<PaginatedList<PaymentDto>>(BaseUrl, queryParams, cancellationToken));
    }
}
