namespace WelbeRa.Shared.Models.Finance.PaymentTerms;

/// <summary>
/// Paging and filter options for listing payment term records.
/// </summary>
public class PaymentTermFilterRequest
{
}
