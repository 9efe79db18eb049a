namespace WelbeRa.Shared.Models.Inventory.Batches;

/// <summary>
/// Paging and filter options for listing batch records.
/// </summary>
public class BatchFilterRequest
{
}
