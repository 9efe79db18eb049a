namespace WelbeRa.Shared.Models.Finance.SupplierCreditNotes;

/// <summary>
/// Input for allocating a supplier credit note to bills.
/// </summary>
public class AllocateSupplierCreditNoteRequest
{
}
