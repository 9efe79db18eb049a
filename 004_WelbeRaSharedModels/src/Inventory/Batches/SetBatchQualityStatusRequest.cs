namespace WelbeRa.Shared.Models.Inventory.Batches;

/// <summary>
/// Input for setting the quality status of a batch.
/// </summary>
public class SetBatchQualityStatusRequest
{
}
