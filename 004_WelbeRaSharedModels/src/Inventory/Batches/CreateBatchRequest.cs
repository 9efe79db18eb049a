namespace WelbeRa.Shared.Models.Inventory.Batches;

/// <summary>
/// Input for creating a batch.
/// </summary>
public class CreateBatchRequest
{
}
