/*
 * Declares shift calls: lookups by id, branch or employee, opening and closing a shift, starting
 * and ending breaks, and clocking someone in or out on their behalf. Closing a shift and clocking
 * out on behalf share CloseShiftDto as their request. The break, close and clock-out calls all
 * take the id of an existing shift.
 */
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.Shifts;

namespace WelbeRa.Sdk.Interfaces.POS;

public interface IShiftClient
{
    Task<Result<ShiftDto>> GetByIdAsync(Guid shiftId, CancellationToken cancellationToken = default);
    Task<Result<ShiftDto>> GetActiveShiftAsync(Guid branchId, CancellationToken cancellationToken = default);
    /// <summary>
    /// fromDate and toDate default to null, and activeOnly defaults to false.
    /// </summary>
    Task<Result<List<ShiftDto>>> GetByBranchAsync(Guid branchId, DateTime? fromDate = null, DateTime? toDate = null, bool activeOnly = false, CancellationToken cancellationToken = default);
    Task<Result<List<ShiftDto>>> GetByEmployeeAsync(Guid employeeId, DateTime? fromDate = null, DateTime? toDate = null, CancellationToken cancellationToken = default);
    Task<Result<ShiftDto>> OpenShiftAsync(CreateShiftDto request, CancellationToken cancellationToken = default);
    Task<Result<ShiftDto>> CloseShiftAsync(Guid shiftId, CloseShiftDto request, CancellationToken cancellationToken = default);
    Task<Result<ShiftDto>> StartBreakAsync(Guid shiftId, CancellationToken cancellationToken = default);
    Task<Result<ShiftDto>> EndBreakAsync(Guid shiftId, CancellationToken cancellationToken = default);
    /// <summary>
    /// Unlike OpenShiftAsync, this call takes a ClockInOnBehalfRequest, while its clock-out
    /// counterpart reuses CloseShiftDto.
    /// </summary>
    Task<Result<ShiftDto>> ClockInOnBehalfAsync(ClockInOnBehalfRequest request, CancellationToken cancellationToken = default);
    Task<Result<ShiftDto>> ClockOutOnBehalfAsync(Guid shiftId, CloseShiftDto request, CancellationToken cancellationToken = default);
}
