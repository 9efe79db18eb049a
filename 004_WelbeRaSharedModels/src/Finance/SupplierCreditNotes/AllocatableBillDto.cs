namespace WelbeRa.Shared.Models.Finance.SupplierCreditNotes;

/// <summary>
/// A vendor bill of a supplier that a credit note can still be allocated to.
/// </summary>
public class AllocatableBillDto
{
}
