namespace WelbeRa.Shared.Models.POS.Delivery;

/// <summary>
/// Saves a branch's settings for several delivery zones at once.
/// </summary>
public class BulkSaveBranchZoneSettingsRequest
{
}
