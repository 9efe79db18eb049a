/*
 * Echoes the phone and channel of an OTP request, with its expiry and resend countdowns in
 * seconds.
 */
namespace WelbeRa.Shared.Models.POS.PublicOrdering;

public sealed class RequestOtpResponse
{
    public string Phone { get; set; } = null!;
    public OtpChannelDto Channel { get; set; }
    public int ExpiresInSeconds { get; set; }
    public int ResendAvailableInSeconds { get; set; }
}
