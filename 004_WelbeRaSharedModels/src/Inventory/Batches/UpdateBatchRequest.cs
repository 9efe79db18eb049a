namespace WelbeRa.Shared.Models.Inventory.Batches;

/// <summary>
/// Changes to an existing batch.
/// </summary>
public class UpdateBatchRequest
{
}
