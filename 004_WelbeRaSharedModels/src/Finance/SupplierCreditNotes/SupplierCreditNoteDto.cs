namespace WelbeRa.Shared.Models.Finance.SupplierCreditNotes;

/// <summary>
/// A supplier credit note as the API returns it.
/// </summary>
public class SupplierCreditNoteDto
{
}
