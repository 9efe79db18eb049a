/*
 * Wraps the shift endpoints under api/pos/shifts: lookups, opening and closing shifts, breaks, and
 * clocking in or out for another user. Unlike the sibling clients, it does not route calls through
 * ExecuteApiCall. Instead, each method asks IApiClient to deserialize the response body itself as
 * Result<T>, so the server's own envelope reaches the caller unchanged. Nothing thrown by
 * IApiClient is caught here. Query values are passed to IApiClient as anonymous objects.
 */
using WelbeRa.Sdk.Common;
using WelbeRa.Sdk.Interfaces.POS;
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.Shifts;
using System.Globalization;
using System.Net.Http.Json;

namespace WelbeRa.Sdk.Services.POS;

/// <summary>
/// SDK client for managing shifts
/// </summary>
public class ShiftClient : BaseSdkClient, IShiftClient
{
    private readonly IApiClient _apiClient;
    private const string BaseUrl = "api/pos/shifts";

    public ShiftClient(IApiClient apiClient)
    {
        _apiClient = apiClient ?? throw new ArgumentNullException(nameof(apiClient));
    }

    /// <summary>
    /// Get shift by ID
    /// </summary>
    public async Task<Result<ShiftDto?>> GetByIdAsync(Guid shiftId, CancellationToken cancellationToken = default)
    {
        return await _apiClient.GetAsync<Result<ShiftDto?>>($"{BaseUrl}/{shiftId}", cancellationToken: cancellationToken);
    }

    /// <summary>
    /// Get active shift for cashier at a branch
    /// </summary>
    public async Task<Result<ShiftDto?>> GetActiveShiftAsync(Guid branchId, CancellationToken cancellationToken = default)
    {
        // Only the branch is sent. The literal path equals BaseUrl plus /active, so a change to
        // BaseUrl does not reach it.
        return await _apiClient.GetAsync<Result<ShiftDto?>>($"api/pos/shifts/active", new { branchId }, cancellationToken);
    }

    /// <summary>
    /// Get shifts for a branch with optional filters
    /// </summary>
    public async Task<Result<List<ShiftDto>>> GetByBranchAsync(
        Guid branchId, 
        DateTime? fromDate = null, 
        DateTime? toDate = null, 
        bool activeOnly = false, 
        CancellationToken cancellationToken = default)
    {
        // Dates are reduced to invariant yyyy-MM-dd strings, so the time part is not sent. An
        // absent date stays null instead of becoming an empty string, and activeOnly is always
        // included.
        return await _apiClient.GetAsync<Result<List<ShiftDto>>>(
            $"{BaseUrl}/branch/{branchId}",
            new { fromDate = fromDate?.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), toDate = toDate?.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), activeOnly },
            cancellationToken);
    }

    /// <summary>
    /// Get shifts for an employee
    /// </summary>
    public async Task<Result<List<ShiftDto>>> GetByEmployeeAsync(Guid employeeId, DateTime? fromDate = null, DateTime? toDate = null, CancellationToken cancellationToken = default)
    {
        // Dates are handled the same way as in GetByBranchAsync, without the activeOnly flag.
        return await _apiClient.GetAsync<Result<List<ShiftDto>>>(
            $"{BaseUrl}/employee/{employeeId}",
            new { fromDate = fromDate?.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), toDate = toDate?.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) },
            cancellationToken);
    }

    /// <summary>
    /// Open a new shift (for cashier)
    /// </summary>
    public async Task<Result<ShiftDto>> OpenShiftAsync(CreateShiftDto request, CancellationToken cancellationToken = default)
    {
        // This uses a literal path rather than BaseUrl, and the whole CreateShiftDto is the body.
        return await _apiClient.PostAsync<CreateShiftDto, Result<ShiftDto>>("api/pos/shifts/open", request, cancellationToken);
    }

    /// <summary>
    /// Close a shift
    /// </summary>
    public async Task<Result<ShiftDto>> CloseShiftAsync(Guid shiftId, CloseShiftDto request, CancellationToken cancellationToken = default)
    {
        // The shift id goes in the path and the closing details in the body.
        return await _apiClient.PostAsync<CloseShiftDto, Result<ShiftDto>>($"{BaseUrl}/{shiftId}/close", request, cancellationToken);
    }

    /// <summary>
    /// Start a break
    /// </summary>
    public async Task<Result<ShiftDto>> StartBreakAsync(Guid shiftId, CancellationToken cancellationToken = default)
    {
        // The break calls need only the shift id, so an empty anonymous object fills the body
        // argument.
        return await _apiClient.PostAsync<object, Result<ShiftDto>>($"{BaseUrl}/{shiftId}/break/start", new { }, cancellationToken);
    }

    /// <summary>
    /// End a break
    /// </summary>
    public async Task<Result<ShiftDto>> EndBreakAsync(Guid shiftId, CancellationToken cancellationToken = default)
    {
        return await _apiClient.PostAsync<object, Result<ShiftDto>>($"{BaseUrl}/{shiftId}/break/end", new { }, cancellationToken);
    }

    /// <summary>
    /// Clock in on behalf of another user.
    /// </summary>
    public async Task<Result<ShiftDto>> ClockInOnBehalfAsync(ClockInOnBehalfRequest request, CancellationToken cancellationToken = default)
    {
        // No shift id is taken; everything is in the request body, posted to a literal path.
        return await _apiClient.PostAsync<ClockInOnBehalfRequest, Result<ShiftDto>>("api/pos/shifts/clock-in-on-behalf", request, cancellationToken);
    }

    /// <summary>
    /// Clock out on behalf of another user.
    /// </summary>
    public async Task<Result<ShiftDto>> ClockOutOnBehalfAsync(Guid shiftId, CloseShiftDto request, CancellationToken cancellationToken = default)
    {
        // This reuses CloseShiftDto as in CloseShiftAsync but posts to the on-behalf endpoint, so
        // the two differ only in the path.
        return await _apiClient.PostAsync<CloseShiftDto, Result<ShiftDto>>($"{BaseUrl}/{shiftId}/clock-out-on-behalf", request, cancellationToken);
    }
}
