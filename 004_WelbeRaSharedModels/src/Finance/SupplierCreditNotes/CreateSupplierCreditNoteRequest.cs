namespace WelbeRa.Shared.Models.Finance.SupplierCreditNotes;

/// <summary>
/// Input for creating a supplier credit note.
/// </summary>
public class CreateSupplierCreditNoteRequest
{
}
