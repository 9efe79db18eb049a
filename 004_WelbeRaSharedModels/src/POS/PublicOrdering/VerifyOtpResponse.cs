namespace WelbeRa.Shared.Models.POS.PublicOrdering;

public sealed class VerifyOtpResponse
{
    public string AccessToken { get; set; } = null!;
    /// <summary>
    /// The DateTime kind is not fixed by this type. Callers must agree on UTC or local.
    /// </summary>
    public DateTime ExpiresAt { get; set; }
    public Guid CustomerAccountId { get; set; }

    /// <summary>
    /// True when the just-signed-in customer's profile is filled out enough to fast-track checkout
    /// (currently: at least one delivery address). Ordering-web uses this to skip the contact-details
    /// step on checkout. Existing/new user distinction is intentionally not exposed.
    /// </summary>
    public bool ProfileComplete { get; set; }
}
