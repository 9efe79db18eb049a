namespace WelbeRa.Shared.Models.POS.BusinessDays;

/// <summary>
/// Output of closing a day.
/// </summary>
public class BusinessDayCloseResultDto
{
    public BusinessDayDto BusinessDay { get; set; } = default!;
    /// <summary>Total cash tracked in drawer floats (the opening cash count).</summary>
    public decimal DrawerFloatTotal { get; set; }
    /// <summary>Denomination breakdown of the drawer float, combined from all drawers.</summary>
    public List<FloatDenominationItemDto> FloatDenominations { get; set; } = new();
    /// <summary>Amount to physically take out of the drawer: ActualCash - DrawerFloatTotal</summary>
    public decimal AmountToDeposit { get; set; }
    /// <summary>True when ActualCash was not provided and the cashier must count now.</summary>
    public bool IsBlindClose { get; set; }
}
