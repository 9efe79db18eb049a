using WelbeRa.Shared.Contracts.Enums.POS;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.CashDrawers;

namespace WelbeRa.Sdk.Interfaces.POS;

/// <summary>
/// API client interface for cash drawer management endpoints and operations.
/// </summary>
public interface ICashDrawerClient
{
    /// <summary>
    /// Gets a cash drawer by ID.
    /// </summary>
    Task<Result<CashDrawerDto>> GetByIdAsync(
        Guid cashDrawerId,
        bool includeExpectedAmount = true,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets all open cash drawers for the current tenant.
    /// </summary>
    Task<Result<List<CashDrawerListDto>>> GetOpenDrawersAsync(
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets cash drawers with optional filtering and pagination.
    /// </summary>
    Task<Result<PaginatedList<CashDrawerListDto>>> GetAllAsync(
        int pageNumber = 1,
        int pageSize = 20,
        string? searchTerm = null,
        CashDrawerStatus? status = null,
        Guid? employeeId = null,
        DateTime? startDate = null,
        DateTime? endDate = null,
        string? sortBy = null,
        bool sortDescending = false,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Gets cash transactions with optional filtering and pagination.
    /// </summary>
    Task<Result<PaginatedList<CashTransactionDto>>> GetTransactionsAsync(
        Guid? cashDrawerId = null,
        CashTransactionType? transactionType = null,
        DateTime? startDate = null,
        DateTime? endDate = null,
        int pageNumber = 1,
        int pageSize = 20,
        string? sortBy = null,
        bool sortDescending = true,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Creates a new cash drawer (unassigned, not open).
    /// </summary>
    Task<Result<CashDrawerDto>> CreateAsync(
        CreateCashDrawerRequest request,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Opens a cash drawer for its caller, using the details in the
    /// <see cref="OpenCashDrawerRequest"/>.
    /// </summary>
    Task<Result<CashDrawerDto>> OpenAsync(
        Guid cashDrawerId,
        OpenCashDrawerRequest request,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Opens a cash drawer for the caller at the branch described by the request,
    /// without naming a specific drawer.
    /// </summary>
    Task<Result<CashDrawerDto>> OpenForBranchAsync(
        OpenCashDrawerRequest request,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Closes an open cash drawer, using the details in the
    /// <see cref="CloseCashDrawerRequest"/>.
    /// </summary>
    Task<Result<CashDrawerDto>> CloseAsync(
        Guid cashDrawerId,
        CloseCashDrawerRequest request,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Records a cash safe drop for an open cash drawer.
    /// </summary>
    Task<Result<CashTransactionDto>> RecordDropAsync(
        Guid cashDrawerId,
        CashDropRequest request,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Records a cash pickup for an open cash drawer.
    /// </summary>
    Task<Result<CashTransactionDto>> RecordPickupAsync(
        Guid cashDrawerId,
        CashPickupRequest request,
        CancellationToken cancellationToken = default);
}
