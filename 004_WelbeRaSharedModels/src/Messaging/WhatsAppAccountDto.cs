using WelbeRa.Shared.Contracts.Enums.Messaging;

namespace WelbeRa.Shared.Models.Messaging;

/// <summary>One whitelabeled company's connected official-WhatsApp account, as exposed to the admin UI.</summary>
public class WhatsAppAccountDto
{
    /// <summary>
    /// There may be several accounts per company; IsDefault and BranchId pick which one is used.
    /// </summary>
    public Guid Id { get; set; }
    public string WabaId          { get; set; } = default!;
    public string PhoneNumberId   { get; set; } = default!;
    public string DisplayPhoneNumber { get; set; } = default!;
    public string DisplayName     { get; set; } = default!;
    public WhatsAppAccountStatus Status   { get; set; }
    public MessageProvider       Provider { get; set; }

    /// <summary>Meta's quality rating (GREEN/YELLOW/RED) — drives the user-facing connection health.</summary>
    public string? QualityRating         { get; set; }
    /// <summary>Meta's messaging limit tier (e.g. TIER_250) — throughput guidance.</summary>
    public string? MessagingLimitTier    { get; set; }

    /// <summary>
    /// Null means the account is not tied to a single branch.
    /// </summary>
    public Guid?   BranchId    { get; set; }
    public bool    IsDefault   { get; set; }

    /// <summary>True when the account is connected and can deliver a send right now.</summary>
    public bool CanSend { get; set; }

    public DateTime? ConnectedOn     { get; set; }
    public DateTime? DisconnectedOn  { get; set; }
    public DateTime CreatedOn        { get; set; }
    public DateTime? LastModifiedOn  { get; set; }
}

/// <summary>
/// Input to connecting a brand's WhatsApp account via the Embedded Signup <see cref="Code"/>.
/// </summary>
public class ConnectWhatsAppAccountRequest
{
    /// <summary>
    /// Every field is nullable, so a missing value must be rejected by the server rather than by
    /// this type.
    /// </summary>
    public string? Code          { get; set; }
    public string? WabaId        { get; set; }
    public string? PhoneNumberId { get; set; }
    /// <summary>6-digit PIN for the two-step <b>Register</b> call the server issues after the code exchange.</summary>
    public string? Pin           { get; set; }
    public Guid?   BranchId      { get; set; }
    /// <summary>
    /// Defaults to true, so a new connection becomes the default unless the client says otherwise.
    /// </summary>
    public bool    IsDefault     { get; set; } = true;
}

/// <summary>Toggles whether a brand auto-sends one event's template. See <see cref="MessagingEventDto.CanEnable"/>.</summary>
public class SetMessagingEventEnabledRequest
{
    /// <summary>
    /// Turning this on is expected to follow CanEnable, but nothing in this request checks it.
    /// </summary>
    public bool IsEnabled { get; set; }
}
