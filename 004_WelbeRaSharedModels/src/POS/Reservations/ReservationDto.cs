/*
 * Reservation payloads: a full read shape plus separate request shapes for creating, updating,
 * seating, cancelling and adding a note. Each request type carries only the fields its action
 * accepts. For example, an update cannot change the branch, table, status or customer link, and
 * seating takes only a table id.
 */
using System;
using System.ComponentModel.DataAnnotations;
using WelbeRa.Shared.Contracts.Enums.POS;

namespace WelbeRa.Shared.Models.POS.Reservations;

public class ReservationDto
{
    public Guid Id { get; set; }
    public string ReservationNumber { get; set; }
    public Guid BranchId { get; set; }
    public DateTime ReservationDateTime { get; set; }
    public int PartySize { get; set; }
    /// <summary>
    /// Nullable link to a customer record. GuestName, PhoneNumber and Email are separate strings,
    /// so a reservation can carry contact details with no customer id.
    /// </summary>
    public Guid? CustomerId { get; set; }
    public string CustomerName { get; set; }
    public string GuestName { get; set; }
    public string PhoneNumber { get; set; }
    public string Email { get; set; }
    public ReservationStatus Status { get; set; }
    public Guid? TableId { get; set; }
    public string TableName { get; set; }
    public int ExpectedDurationMinutes { get; set; }
    public string SpecialRequests { get; set; }
    public string InternalNotes { get; set; }
    public string Source { get; set; }
    /// <summary>
    /// Each lifecycle timestamp is nullable and independent; the type does not require ArrivedAt,
    /// SeatedAt and CompletedAt to be set in that order.
    /// </summary>
    public DateTime? ArrivedAt { get; set; }
    public DateTime? SeatedAt { get; set; }
    public DateTime? CompletedAt { get; set; }
    public string CancellationReason { get; set; }
    public bool ReminderSent { get; set; }
    public bool ConfirmationSent { get; set; }
}

public class CreateReservationDto
{
    public Guid BranchId { get; set; }
    public DateTime ReservationDateTime { get; set; }
    public int PartySize { get; set; }
    public string GuestName { get; set; }
    public string PhoneNumber { get; set; }
    public string Email { get; set; }
    public Guid? CustomerId { get; set; }
    /// <summary>
    /// Defaults to 90 when the caller does not set it. An explicit 0 or a negative value is not
    /// rejected by this type.
    /// </summary>
    public int ExpectedDurationMinutes { get; set; } = 90;
    public string SpecialRequests { get; set; }
    public string Source { get; set; }
    public Guid? TableId { get; set; }
}

public class UpdateReservationDto
{
    public DateTime ReservationDateTime { get; set; }
    public int PartySize { get; set; }
    public string GuestName { get; set; }
    public string PhoneNumber { get; set; }
    public string Email { get; set; }
    /// <summary>
    /// Unlike the create request, this has no default, so leaving it unset sends 0.
    /// </summary>
    public int ExpectedDurationMinutes { get; set; }
    public string SpecialRequests { get; set; }
}

public class SeatReservationDto
{
    /// <summary>
    /// Non-nullable, so a missing table id arrives as Guid.Empty rather than null.
    /// </summary>
    public Guid TableId { get; set; }
}

public class CancelReservationDto
{
    public string Reason { get; set; }
}

public class AddReservationNoteDto
{
    public string Note { get; set; }
}
