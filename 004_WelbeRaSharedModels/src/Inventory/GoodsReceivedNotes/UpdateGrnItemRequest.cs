namespace WelbeRa.Shared.Models.Inventory.GoodsReceivedNotes;

/// <summary>
/// Changes to one line of a goods received note.
/// </summary>
public class UpdateGrnItemRequest
{
}
