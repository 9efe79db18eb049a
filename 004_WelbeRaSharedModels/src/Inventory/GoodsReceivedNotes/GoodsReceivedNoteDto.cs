namespace WelbeRa.Shared.Models.Inventory.GoodsReceivedNotes;

/// <summary>
/// A goods received note as the API returns it.
/// </summary>
public class GoodsReceivedNoteDto
{
}
