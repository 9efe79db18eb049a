/*
 * Access token issued to a guest, with its expiry; IsGuest defaults to true.
 */
namespace WelbeRa.Shared.Models.POS.PublicOrdering;

public class GuestTokenResponse
{
    public string AccessToken { get; set; } = null!;
    public DateTime ExpiresAt { get; set; }
    public bool IsGuest { get; set; } = true;
}
