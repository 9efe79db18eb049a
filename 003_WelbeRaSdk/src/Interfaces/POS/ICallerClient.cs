using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.Callers;

namespace WelbeRa.Sdk.Interfaces.POS;

/// <summary>
/// API client interface for caller operations.
/// The backend is the source of truth for "who is actually on shift" — POS login
/// identifies a branch, not a person, so the open-shift caller must be picked here.
/// </summary>
public interface ICallerClient
{
    /// <summary>
    /// Gets the callers actually checked in on an open business day at a branch.
    /// Returns one entry per open shift; an employee checked into several shifts at the
    /// same branch appears once per shift (each carries its <c>CashDrawerId</c>).
    /// </summary>
    Task<Result<List<ActiveCallerDto>>> GetActiveCallersAsync(
        Guid branchId,
        CancellationToken cancellationToken = default);
}
