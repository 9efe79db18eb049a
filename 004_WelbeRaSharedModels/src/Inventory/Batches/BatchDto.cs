namespace WelbeRa.Shared.Models.Inventory.Batches;

/// <summary>
/// A batch as the API returns it.
/// </summary>
public class BatchDto
{
}
