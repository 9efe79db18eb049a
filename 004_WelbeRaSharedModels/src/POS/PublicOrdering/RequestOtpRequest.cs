using System.ComponentModel.DataAnnotations;

namespace WelbeRa.Shared.Models.POS.PublicOrdering;

// No [RegularExpression] attribute on Phone — the backend BrowsingValidationBehavior runs
// FluentValidation, and the canonical PhoneVal rule uses libphonenumber per the issuing
// country. The DataAnnotations the blazorShared form runs locally are a UX nicety only;
// trusting them into the request shape would let a regex pass while FluentValidation
// rejects with a worse message.
public sealed class RequestOtpRequest
{
    public string Phone { get; set; } = null!;
    /// <summary>
    /// When the client omits it, the channel defaults to Sms.
    /// </summary>
    public OtpChannelDto Channel { get; set; } = OtpChannelDto.Sms;

    /// <summary>
    /// An optional Turnstile token. The request is still valid if it is left out.
    /// </summary>
    public string? TurnstileToken { get; set; }
}
