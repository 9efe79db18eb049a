/*
 * Opening input: branch, assigned employee, starting amount, optional counts keyed by denomination
 * id, and notes.
 */
namespace WelbeRa.Shared.Models.POS.CashDrawers;

public class OpenCashDrawerRequest
{
    public Guid BranchId { get; set; }
    public Guid AssignedEmployeeId { get; set; }
    public decimal StartingAmount { get; set; }
    public Dictionary<Guid, int>? DenominationCounts { get; set; }
    public string? Notes { get; set; }
}
