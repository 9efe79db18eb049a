using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.Customers;
using WelbeRa.Shared.Models.POS.CustomerAddresses;
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces.POS;

namespace WelbeRa.Sdk.Services.POS;

/// <summary>
/// SDK client for Customer operations.
/// </summary>
public class CustomerClient : EntityClient<CustomerDto, CreateCustomerRequest, UpdateCustomerRequest>, ICustomerClient
{
    /// <summary>
    /// This keeps its own handle to the same IApiClient passed to the base class, so the custom
    /// routes below can call it directly.
    /// </summary>
    private readonly IApiClient  _apiClient;
    private const   string       BaseUrl = "api/pos/customers";

    /// <summary>
    /// Initializes a new instance of the <see cref="CustomerClient"/> class.
    /// </summary>
    /// <param name="apiClient">The API client.</param>
    public CustomerClient(IApiClient apiClient) : base(apiClient, BaseUrl)
    {
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    /// <summary>
    /// Gets a customer by email.
    /// </summary>
    /// <param name="email">The customer's email.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns>A result containing the customer.</returns>
    public Task<Result<CustomerDto>> GetByEmailAsync(string email, CancellationToken cancellationToken = default)
    {
        // The service replies with a bare CustomerDto, not a Result. ExecuteApiCall wraps it into
        // one. The email is escaped, so '+' and '@' arrive unchanged.
        return ExecuteApiCall(() => _apiClient.GetAsync<CustomerDto>($"{BaseUrl}/by-email?email={Uri.EscapeDataString(email)}", null, cancellationToken));
    }

    /// <summary>
    /// Gets a customer by phone number.
    /// </summary>
    /// <param name="phoneNumber">The customer's phone number.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns>A result containing the customer.</returns>
    public Task<Result<CustomerDto>> GetByPhoneAsync(string phoneNumber, CancellationToken cancellationToken = default)
    {
        // Phone numbers are escaped, so a leading '+' is not read as a space.
        return ExecuteApiCall(() => _apiClient.GetAsync<CustomerDto>($"{BaseUrl}/by-phone?phoneNumber={Uri.EscapeDataString(phoneNumber)}", null, cancellationToken));
    }

    /// <summary>
    /// Searches for customers by name, email, or phone number.
    /// </summary>
    /// <param name="searchTerm">The search term.</param>
    /// <param name="maxResults">The maximum number of results to return.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns>A result containing a list of customer search results.</returns>
    public Task<Result<List<CustomerSearchResultDto>>> SearchCustomersAsync(string searchTerm, int maxResults = 10, CancellationToken cancellationToken = default)
    {
        // maxResults is an int and needs no escaping. It is sent as given, and no bounds check is
        // made here.
        return ExecuteApiCall(() => _apiClient.GetAsync<List<CustomerSearchResultDto>>($"{BaseUrl}/search?searchTerm={Uri.EscapeDataString(searchTerm)}&maxResults={maxResults}", null, cancellationToken));
    }

    /// <summary>
    /// Updates a customer's loyalty points.
    /// </summary>
    /// <param name="customerId">The customer's ID.</param>
    /// <param name="request">The update request.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns>A result containing a boolean indicating success.</returns>
    public Task<Result<bool>> UpdateLoyaltyPointsAsync(Guid customerId, UpdateLoyaltyPointsRequest request, CancellationToken cancellationToken = default)
    {
        // This POST returns a bare bool. The Result shows whether the call worked, and its value
        // is whatever the server sent.
        return ExecuteApiCall(() => _apiClient.PostAsync<UpdateLoyaltyPointsRequest, bool>($"{BaseUrl}/{customerId}/loyalty-points", request, cancellationToken));
    }

    /// <summary>
    /// Gets all customers with pagination, sorting and filtering.
    /// </summary>
    public new Task<Result<PaginatedList<CustomerDto>>> GetAllAsync(
        int pageNumber = 1,
        int pageSize = 20,
        string searchTerm = "",
        string sortBy = "lastName",
        bool sortDescending = false,
        bool? isBusinessCustomer = null,
        string? tenantId = null,
        CancellationToken cancellationToken = default)
    {
        // isBusinessCustomer is put into the query to filter business or private customers. An
        // empty searchTerm and a "lastName" sort are sent by default.
        var queryParams = new
        {
            pageNumber,
            pageSize,
            searchTerm,
            sortBy,
            sortDescending,
            isBusinessCustomer,
            tenantId
        };

        return ExecuteApiCall(() =>
            _apiClient.GetAsync<PaginatedList<CustomerDto>>(BaseUrl, queryParams, cancellationToken)
        );
    }

    /// <summary>
    /// The address is created under the customer's route. The server takes the owning customer from
    /// the path id.
    /// </summary>
    public Task<Result<CustomerAddressDto>> CreateAddressAsync(Guid customerId, CreateCustomerAddressRequest request, CancellationToken cancellationToken = default)
    {
        return ExecuteApiCall(() => 
            _apiClient.PostAsync<CreateCustomerAddressRequest, CustomerAddressDto>(
                $"{BaseUrl}/{customerId}/addresses", 
                request, 
                cancellationToken));
    }
}
