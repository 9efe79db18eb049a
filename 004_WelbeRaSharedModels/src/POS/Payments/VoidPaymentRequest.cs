namespace WelbeRa.Shared.Models.POS.Payments;

public class VoidPaymentRequest
{
    /// <summary>
    /// Defaults to empty, so a body without a reason still deserializes.
    /// </summary>
    public string VoidReason { get; set; } = string.Empty;

    /// <summary>
    /// Optional tenant slug, kept for back-compat.
    /// </summary>
    public string? TenantId { get; set; }
}
