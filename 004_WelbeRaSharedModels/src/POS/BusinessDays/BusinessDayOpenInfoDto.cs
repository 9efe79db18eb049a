namespace WelbeRa.Shared.Models.POS.BusinessDays;

/// <summary>
/// Sent before opening so the client can prefill and check the float.
/// </summary>
public class BusinessDayOpenInfoDto
{
    /// <summary>
    /// Total float tracked in all drawers on the last closed business day.
    /// 0 when this is the first business day ever opened.
    /// </summary>
    public decimal DrawerFloatTotal { get; set; }

    /// <summary>Denomination breakdown of the drawer float from the last business day.</summary>
    public List<FloatDenominationItemDto> FloatDenominations { get; set; } = new();

    /// <summary>Whether the branch requires the float to be verified before opening.</summary>
    public bool RequireFloatVerification { get; set; }

    /// <summary>Whether the cashier should count cash blind (hiding the expected amount).</summary>
    public bool EnableBlindCount { get; set; }
}

/// <summary>
/// Type defaults to "Bill" when not given.
/// </summary>
public class FloatDenominationItemDto
{
    public string Type { get; set; } = "Bill";
    public decimal Value { get; set; }
    public int Count { get; set; }
    /// <summary>
    /// Computed as Value times Count; for example, 5 times 10 gives 50.
    /// </summary>
    public decimal Total => Value * Count;
}
