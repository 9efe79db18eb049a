/*
 * Opening input: an optional business date, starting cash with counts keyed by denomination id,
 * and the float check result, including any discrepancy and counted amount.
 */
namespace WelbeRa.Shared.Models.POS.BusinessDays;

public class OpenBusinessDayRequest
{
    public DateOnly? BusinessDate { get; set; }
    public string? OpeningNotes { get; set; }
    public decimal OpeningCashBalance { get; set; }
    public Dictionary<Guid, int>? DenominationCounts { get; set; }

    // Float Verification at Opening
    public bool FloatVerified { get; set; }
    public bool HasFloatDiscrepancy { get; set; }
    public string? FloatDiscrepancyNotes { get; set; }
    public decimal? ActualFloatAmount { get; set; }
}
