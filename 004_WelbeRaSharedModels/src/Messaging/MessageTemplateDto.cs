using WelbeRa.Shared.Contracts.Enums.Messaging;

namespace WelbeRa.Shared.Models.Messaging;

/// <summary>One business message template plus its live WhatsApp (Meta) approval status.</summary>
public class MessageTemplateDto
{
    public Guid Id { get; set; }
    public Guid WhatsAppAccountId { get; set; }

    /// <summary>
    /// Null until the template has been submitted to Meta.
    /// </summary>
    public string? MetaTemplateId      { get; set; }
    public string  Name                { get; set; } = default!;
    public string  Language            { get; set; } = default!;
    public MessageTemplateCategory Category { get; set; }
    public MessageTemplateStatus   Status   { get; set; }

    /// <summary>The business <see cref="MessagePurpose"/> this template sends for.</summary>
    public MessagePurpose Purpose { get; set; }

    public string BodyPreview            { get; set; } = default!;
    /// <summary>
    /// Number of placeholders in the body; sends need to supply this many values.
    /// </summary>
    public int    VariableCount          { get; set; }
    public string? RejectionReason       { get; set; }

    public DateTime? SubmittedOn { get; set; }
    public DateTime? ApprovedOn  { get; set; }

    /// <summary>True once Meta has approved it and it can be sent.</summary>
    public bool IsUsable { get; set; }
}
