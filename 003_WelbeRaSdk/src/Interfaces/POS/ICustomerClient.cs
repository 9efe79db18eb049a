/*
 * Declares the customer operations an SDK caller can request on top of the shared create, read,
 * update and delete members from IEntityClient. Each call is asynchronous, accepts an optional
 * cancellation token and returns its data inside a Result wrapper rather than as a bare value.
 */
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.CustomerAddresses;
using WelbeRa.Shared.Models.POS.Customers;

namespace WelbeRa.Sdk.Interfaces.POS;

/// <summary>
/// Client for Customer management.
/// </summary>
public interface ICustomerClient : IEntityClient<CustomerDto, CreateCustomerRequest, UpdateCustomerRequest>
{
    Task<Result<CustomerDto>> GetByEmailAsync(string email, CancellationToken cancellationToken = default);
    Task<Result<CustomerDto>> GetByPhoneAsync(string phoneNumber, CancellationToken cancellationToken = default);
    Task<Result<List<CustomerSearchResultDto>>> SearchCustomersAsync(string searchTerm, int maxResults = 10, CancellationToken cancellationToken = default);
    Task<Result<bool>> UpdateLoyaltyPointsAsync(Guid customerId, UpdateLoyaltyPointsRequest request, CancellationToken cancellationToken = default);
    /// <summary>
    /// Paging, sorting and filters are passed as separate parameters. Called with no arguments, it
    /// requests page 1 of 20 rows sorted by lastName ascending, and a null isBusinessCustomer or
    /// tenantId leaves that filter unset.
    /// </summary>
    Task<Result<PaginatedList<CustomerDto>>> GetAllAsync(
        int pageNumber = 1,
        int pageSize = 20,
        string searchTerm = "",
        string sortBy = "lastName",
        bool sortDescending = false,
        bool? isBusinessCustomer = null,
        string? tenantId = null,
        CancellationToken cancellationToken = default);

    // Address Management
    Task<Result<CustomerAddressDto>> CreateAddressAsync(Guid customerId, CreateCustomerAddressRequest request, CancellationToken cancellationToken = default);
}
