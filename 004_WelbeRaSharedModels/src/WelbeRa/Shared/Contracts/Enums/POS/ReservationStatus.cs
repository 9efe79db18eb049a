namespace WelbeRa.Shared.Contracts.Enums.POS;

/// <summary>The state of a table reservation.</summary>
public enum ReservationStatus
{
}
