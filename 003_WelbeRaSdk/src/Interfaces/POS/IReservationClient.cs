/*
 * Declares the reservation lifecycle: fetching by id, by branch and date, or upcoming within an
 * hour window, creating one, and moving one through confirm, seat and cancel. Every lifecycle call
 * returns the resulting reservation.
 */
using WelbeRa.Shared.Models.Common;
using WelbeRa.Shared.Models.POS.Reservations;

namespace WelbeRa.Sdk.Interfaces.POS;

public interface IReservationClient
{
    Task<Result<ReservationDto>> GetByIdAsync(Guid id, CancellationToken cancellationToken = default);
    Task<Result<List<ReservationDto>>> GetByDateAsync(Guid branchId, DateTime date, CancellationToken cancellationToken = default);
    /// <summary>
    /// hoursAhead defaults to 4 when omitted.
    /// </summary>
    Task<Result<List<ReservationDto>>> GetUpcomingAsync(Guid branchId, int hoursAhead = 4, CancellationToken cancellationToken = default);
    Task<Result<ReservationDto>> CreateAsync(CreateReservationDto request, CancellationToken cancellationToken = default);
    Task<Result<ReservationDto>> ConfirmAsync(Guid id, CancellationToken cancellationToken = default);
    /// <summary>
    /// Seating needs the id of the table to assign as well as the reservation id.
    /// </summary>
    Task<Result<ReservationDto>> SeatAsync(Guid id, Guid tableId, CancellationToken cancellationToken = default);
    /// <summary>
    /// The cancellation reason is optional and defaults to null.
    /// </summary>
    Task<Result<ReservationDto>> CancelAsync(Guid id, string? reason = null, CancellationToken cancellationToken = default);
}
