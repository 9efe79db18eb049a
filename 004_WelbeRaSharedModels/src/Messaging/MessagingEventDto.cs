using WelbeRa.Shared.Contracts.Enums.Messaging;

namespace WelbeRa.Shared.Models.Messaging;

/// <summary>
/// One automated customer event and the template bound to send for it — the per-event surface of
/// the Messaging module's decoupled admin. A row exists for every catalogued event the moment a
/// WhatsApp account is connected (returned without a <see cref="Template"/> until one is submitted).
///
/// Shared is the DTO-only transport layer, so display text (<see cref="DisplayName"/>,
/// <see cref="Body"/>) is resolved server-side from the catalogue and shipped with the DTO —
/// keeping it out of every frontend's i18n concern.
/// </summary>
public class MessagingEventDto
{
    /// <summary>
    /// Identifies the event; there is one row for each catalogued purpose.
    /// </summary>
    public MessagePurpose          Purpose  { get; set; }
    public string                  DisplayName { get; set; } = default!;
    /// <summary>
    /// Body is catalogue text resolved on the server and sent as is, not the body of the submitted
    /// template.
    /// </summary>
    public string                  Body        { get; set; } = default!;
    public MessageTemplateCategory Category    { get; set; }
    /// <summary>
    /// Language applies to the catalogue entry; the template carries its own.
    /// </summary>
    public string                  Language    { get; set; } = default!;

    /// <summary>The currently active submission for this event (any approval status), or <c>null</c> if never submitted.</summary>
    public MessageTemplateDto? Template { get; set; }

    /// <summary>True if no active (non-rejected) submission exists — "Submit for Approval" is allowed.</summary>
    public bool CanSubmit { get; set; }

    /// <summary>True when sends for this event are enabled (the opt-in switch).</summary>
    public bool IsEnabled { get; set; }

    /// <summary>True when an account is connected and the submission is approved — the switch can be turned on.</summary>
    public bool CanEnable { get; set; }

    /// <summary>
    /// True once an approved submission's sends are wired end-to-end — only then may the switch be
    /// turned on. False blocks enablement until the event is genuinely wired, so an approved template
    /// can never look "live" while logging instead of actually delivering.
    /// </summary>
    public bool EventIsLive { get; set; }
}
