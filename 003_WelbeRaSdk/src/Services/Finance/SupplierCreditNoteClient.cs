/*
 * Covers supplier credit note endpoints beyond EntityClient: listing all notes, finding the bills
 * a supplier's notes can be allocated to, allocating and unallocating a note, and cancelling it.
 * The state changes are POSTs under api/finance/suppliercreditnotes/{id}, and each returns the
 * updated SupplierCreditNoteDto. A null response becomes InvalidOperationException inside the
 * delegate given to ExecuteApiCall.
 */
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces.Finance;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.Finance.SupplierCreditNotes;

namespace WelbeRa.Sdk.Services.Finance;

public class SupplierCreditNoteClient
    : EntityClient<SupplierCreditNoteDto, CreateSupplierCreditNoteRequest, UpdateSupplierCreditNoteRequest>, ISupplierCreditNoteClient
{
    private readonly IApiClient _apiClient;
    private const string BaseUrl = "api/finance/suppliercreditnotes";

    public SupplierCreditNoteClient(IApiClient apiClient) : base(apiClient, BaseUrl)
    {
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    public Task<Result<IEnumerable<SupplierCreditNoteDto>>> GetAllAsync(CancellationToken cancellationToken = default)
    {
        // No filter is applied: null is passed as the query and the notes come back as an
        // IEnumerable.
        return ExecuteApiCall(() => _apiClient.GetAsync<IEnumerable<SupplierCreditNoteDto>>(BaseUrl, null, cancellationToken));
    }

    public Task<Result<IEnumerable<AllocatableBillDto>>> GetAllocatableBillsAsync(
        Guid supplierId,
        CancellationToken cancellationToken = default)
    {
        // Keyed by supplier id, not credit note id; for supplier S the route is
        // api/finance/suppliercreditnotes/allocatable-bills/S.
        return ExecuteApiCall(() => _apiClient.GetAsync<IEnumerable<AllocatableBillDto>>($"{BaseUrl}/allocatable-bills/{supplierId}", null, cancellationToken));
    }

    public async Task<Result<SupplierCreditNoteDto>> AllocateAsync(
        Guid id,
        AllocateSupplierCreditNoteRequest request,
        CancellationToken cancellationToken = default)
    {
        // The caller's AllocateSupplierCreditNoteRequest is sent as the POST body.
        return await ExecuteApiCall(async () =>
            await _apiClient.PostAsync<AllocateSupplierCreditNoteRequest, SupplierCreditNoteDto>($"{BaseUrl}/{id}/allocate", request, cancellationToken)
                ?? throw new InvalidOperationException("API returned null"));
    }

    public async Task<Result<SupplierCreditNoteDto>> UnallocateAsync(
        Guid id,
        Guid allocationId,
        CancellationToken cancellationToken = default)
    {
        // Both ids go in the route, so note N and allocation A give
        // api/finance/suppliercreditnotes/N/unallocate/A, and the body is an empty object.
        return await ExecuteApiCall(async () =>
            await _apiClient.PostAsync<object, SupplierCreditNoteDto>($"{BaseUrl}/{id}/unallocate/{allocationId}", new { }, cancellationToken)
                ?? throw new InvalidOperationException("API returned null"));
    }

    public async Task<Result<SupplierCreditNoteDto>> CancelAsync(
        Guid id,
        CancellationToken cancellationToken = default)
    {
        // Same empty-body POST shape as UnallocateAsync, ending in /cancel.
        return await ExecuteApiCall(async () =>
            await _apiClient.PostAsync<object, SupplierCreditNoteDto>($"{BaseUrl}/{id}/cancel", new { }, cancellationToken)
                ?? throw new InvalidOperationException("API returned null"));
    }
}
