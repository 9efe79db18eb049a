namespace WelbeRa.Shared.Models.Inventory.GoodsReceivedNotes;

/// <summary>
/// Changes to an existing goods received note.
/// </summary>
public class UpdateGoodsReceivedNoteRequest
{
}
