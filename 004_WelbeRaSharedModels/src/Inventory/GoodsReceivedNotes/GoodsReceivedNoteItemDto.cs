namespace WelbeRa.Shared.Models.Inventory.GoodsReceivedNotes;

/// <summary>
/// One line of a goods received note.
/// </summary>
public class GoodsReceivedNoteItemDto
{
}
