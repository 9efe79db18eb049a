/*
 * Closing input: the counted amount, optional counts keyed by denomination id, notes, and a
 * manager id and PIN.
 */
namespace WelbeRa.Shared.Models.POS.CashDrawers;

public class CloseCashDrawerRequest
{
    public decimal ActualAmount { get; set; }
    public Dictionary<Guid, int>? DenominationCounts { get; set; }
    public string? ClosingNotes { get; set; }
    public Guid? ManagerUserId { get; set; }
    public string? ManagerPin { get; set; }
}
