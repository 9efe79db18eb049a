/*
 * Wraps the payment-method endpoints under one base path. Standard create, read, update and delete
 * come from EntityClient, which is built with the same IApiClient and base path. This class adds
 * lookups by code, the default and the active sets, a filtered page query, and two POST actions.
 * Each added call is a delegate handed to the inherited ExecuteApiCall, which yields the Result
 * returned to the caller.
 */
using System.Net.Http.Json;
using System.Web;
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces.POS;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.PaymentMethods;

namespace WelbeRa.Sdk.Services.POS;

/// <summary>
/// Payment Method client implementation
/// </summary>
public class PaymentMethodClient : EntityClient<PaymentMethodDto, CreatePaymentMethodRequest, UpdatePaymentMethodRequest>, IPaymentMethodClient
{
    private readonly IApiClient _apiClient;
    private const string BaseUrl = "api/pos/payment-methods";

    public PaymentMethodClient(IApiClient apiClient)
        : base(apiClient, BaseUrl)
    {
        // The base constructor runs before this body, so it receives apiClient before this null
        // check can throw.
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    public Task<Result<PaymentMethodDto>> GetByCodeAsync(string code, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(async () => await _apiClient.GetAsync<PaymentMethodDto>($"{BaseUrl}/by-code/{code}", cancellationToken: cancellationToken));
    }

    public Task<Result<PaymentMethodDto>> GetDefaultAsync(CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(async () => await _apiClient.GetAsync<PaymentMethodDto>($"{BaseUrl}/default", cancellationToken: cancellationToken));
    }

    public Task<Result<List<PaymentMethodDto>>> GetActiveAsync(CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(async () => await _apiClient.GetAsync<List<PaymentMethodDto>>($"{BaseUrl}/active", cancellationToken: cancellationToken));
    }

    public Task<Result<PaginatedList<PaymentMethodDto>>> GetAllAsync(int pageNumber = 1, int pageSize = 20, string searchTerm = "", string sortBy = "displayOrder", bool sortDescending = false, bool? isActive = null, string? tenantId = null, CancellationToken cancellationToken = default)
    {
        // The anonymous object's property names become the query keys. With no arguments the
        // request asks for page 1 of 20, sorted by displayOrder ascending, with isActive and
        // tenantId left null.
        var queryParams = new
        {
            pageNumber,
            pageSize,
            searchTerm,
            sortBy,
            sortDescending,
            isActive,
            tenantId
        };
        return ExecuteApiCall(async () => await _apiClient.GetAsync<PaginatedList<PaymentMethodDto>>(BaseUrl, queryParams, cancellationToken));
    }

    // Override Update to validate that the route ID matches the request body
    public override Task<Result<PaymentMethodDto>> UpdateAsync(Guid id, UpdatePaymentMethodRequest request, CancellationToken cancellationToken = default)
    {
        // A mismatch is reported as a failed Result before any request is sent, so a route id A
        // with a body id B never reaches the server.
        if (id != request.Id)
        {
            return Task.FromResult(Result<PaymentMethodDto>.Failure("Payment Method ID in URL does not match request body"));
        }
        
        return base.UpdateAsync(id, request, cancellationToken);
    }

    public Task<Result<bool>> ToggleActiveAsync(Guid id, CancellationToken cancellationToken = default)
    {
        // An empty object is posted as the body, and the server's bool answer becomes the Result
        // value.
        return ExecuteApiCall(async () => await _apiClient.PostAsync<object, bool>($"{BaseUrl}/{id}/toggle", new { }, cancellationToken));
    }

    public Task<Result<bool>> SetDefaultAsync(Guid id, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(async () => await _apiClient.PostAsync<object, bool>($"{BaseUrl}/{id}/set-default", null!, cancellationToken));
    }
}
