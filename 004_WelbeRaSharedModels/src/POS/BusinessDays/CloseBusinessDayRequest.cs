namespace WelbeRa.Shared.Models.POS.BusinessDays;

public class CloseBusinessDayRequest
{
    /// <summary>
    /// ActualCash is a plain value with no default other than 0.
    /// </summary>
    public decimal ActualCash { get; set; }
    public string? ClosingNotes { get; set; }
    public Guid? ManagerUserId { get; set; }

    // Denomination breakdown keyed by denomination value (empty dictionary = no count entered)
    public Dictionary<decimal, int>? DenominationCounts { get; set; }
}
