namespace WelbeRa.Shared.Models.POS.Settings;

/// <summary>
/// Kitchen-display toggle exposed via the POS module's tenant-settings
/// surface.
/// </summary>
public class KdsSettingsDto
{
    /// <summary>
    /// One switch turns the kitchen display on or off for the whole tenant.
    /// </summary>
    public bool EnableKitchenDisplay { get; set; }
}

public class UpdateKdsSettingsRequest
{
    public bool EnableKitchenDisplay { get; set; }
}
