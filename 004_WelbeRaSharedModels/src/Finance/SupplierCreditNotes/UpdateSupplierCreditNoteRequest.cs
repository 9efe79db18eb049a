namespace WelbeRa.Shared.Models.Finance.SupplierCreditNotes;

/// <summary>
/// Changes to an existing supplier credit note.
/// </summary>
public class UpdateSupplierCreditNoteRequest
{
}
