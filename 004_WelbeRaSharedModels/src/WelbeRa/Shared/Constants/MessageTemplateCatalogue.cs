using System.Collections.Generic;
using System.Linq;
using WelbeRa.Shared.Contracts.Enums.Messaging;

namespace WelbeRa.Shared.Constants;

/// <summary>
/// One message template: the text of a WhatsApp message the tenant has had
/// Meta approve, with <c>{{1}}</c>, <c>{{2}}</c>, ... for the variables the
/// app fills in when it sends.
///
/// The NAME must equal what the app registers with Meta, because that is how
/// a send finds the approved text.
/// </summary>
public sealed record MessageTemplateDefinition(
    string Name,
    MessagePurpose Purpose,
    MessageTemplateCategory Category,
    string Language,
    string Body,
    IReadOnlyList<string> Examples)
{
    /// <summary>
    /// How many variables the body has, which is what a send must supply.
    /// Declared examples for every variable, or Meta rejects the template at
    /// submission rather than rendering a wrong message.
    /// </summary>
    public int VariableCount => Examples.Count;
}

/// <summary>
/// Every template this product sends, as one list.
///
/// These live in code rather than as rows the tenant authors, deliberately.
/// A template's text is what Meta reviews and approves, and what a send puts
/// to a customer, so a tenant editing <c>Hello {{1}}, your order is confirmed</c>
/// into something that reads as a marketing message no longer has wording
/// Meta approved - and the send then fails or arrives under the wrong
/// category.
/// </summary>
public static class MessageTemplateCatalogue
{
    /// <summary>
    /// Every Examples array has one entry per {{n}} placeholder, in order, because VariableCount is
    /// read from Examples and not from the body. Adding a placeholder without an example makes a
    /// send supply too few values.
    /// </summary>
    public static IReadOnlyList<MessageTemplateDefinition> All { get; } = new[]
    {
        new MessageTemplateDefinition(
            "order_confirmed",
            MessagePurpose.OrderConfirmed,
            MessageTemplateCategory.Utility,
            "en",
            "Thanks for your order! We have received order {{1}} and will "
            + "let you know when it is on its way. Total: {{2}}",
            new[] { "ORD-1042", "450.00" }),

        new MessageTemplateDefinition(
            "payment_received",
            MessagePurpose.PaymentReceipt,
            MessageTemplateCategory.Utility,
            "en",
            "Payment received for order {{1}}. Amount paid: {{2}}. Thank you!",
            new[] { "ORD-1042", "450.00" }),

        new MessageTemplateDefinition(
            "out_for_delivery",
            MessagePurpose.OutForDelivery,
            MessageTemplateCategory.Utility,
            "en",
            "Your order {{1}} is on its way and should arrive by about {{2}}.",
            new[] { "ORD-1042", "7:15pm" }),

        new MessageTemplateDefinition(
            "order_ready",
            MessagePurpose.OrderReady,
            MessageTemplateCategory.Utility,
            "en",
            "Order {{1}} is ready. {{2}}",
            new[] { "ORD-1042", "Please collect it at the counter." }),
    };

    /// <summary>
    /// The definition a purpose sends with.
    ///
    /// At most one template per purpose: there is one out-for-delivery
    /// message, not a choice of phrasings.
    /// </summary>
    public static MessageTemplateDefinition? ForPurpose(MessagePurpose purpose)
        => All.FirstOrDefault(t => t.Purpose == purpose);
}
