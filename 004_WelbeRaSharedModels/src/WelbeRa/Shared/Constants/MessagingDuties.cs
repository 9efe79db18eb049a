using System.Collections.Generic;

namespace WelbeRa.Shared.Constants;

/// <summary>
/// The duties the Messaging module adds to a tenant's catalogue.
///
/// Three, and the split is who is allowed to change things about how the
/// business talks to its customers, not one duty for all of messaging.
/// </summary>
public static class MessagingDuties
{
    // Messaging duties belong to no module code, so their ModuleCode is null.

    public const string ManageWhatsAppConnection = "Messaging.ManageWhatsAppConnection";
    /// <summary>
    /// Authoring templates is separate from choosing which events send them, which is
    /// ManageCustomerNotifications.
    /// </summary>
    public const string ManageMessageTemplates = "Messaging.ManageMessageTemplates";
    /// <summary>
    /// Grants only Messages.View on the log, so whoever holds it can read what was sent but not
    /// send anything.
    /// </summary>
    public const string ManageCustomerNotifications = "Messaging.ManageCustomerNotifications";

    /// <summary>
    /// Uses collection expressions and target-typed new, unlike the other duty files. The resulting
    /// list is read the same way. Sort orders from 400 put Messaging after Finance's 300s.
    /// </summary>
    public static IReadOnlyList<DutyDefinition> All { get; } =
    [
        // Connecting the number changes where every message the business
        // sends comes from, so it sits with the people who own the setup
        // rather than with staff.
        new(
            Code: ManageWhatsAppConnection,
            Description: "Manage WhatsApp Connection",
            Summary: "Connect the business WhatsApp number, see its health with Meta, and disconnect it.",
            ModuleCode: null,
            SortOrder: 400,
            PermissionCodes:
            [
                "Messaging.WhatsApp.View",
                "Messaging.WhatsApp.Manage",
            ]),

        new(
            Code: ManageMessageTemplates,
            Description: "Manage Message Templates",
            Summary: "Author the message templates and submit them to Meta for approval.",
            ModuleCode: null,
            SortOrder: 401,
            PermissionCodes:
            [
                "Messaging.Templates.View",
                "Messaging.Templates.Manage",
            ]),

        // Whether a customer is messaged about an order, and the record of
        // who was sent what. The middle duty, and the one a manager holds to
        // settle a complaint about a message ("we never received your order
        // text") without being trusted to re-shape the number itself.
        new(
            Code: ManageCustomerNotifications,
            Description: "Manage Customer Notifications",
            Summary: "Choose which events message a customer, and read the log of what was sent.",
            ModuleCode: null,
            SortOrder: 402,
            PermissionCodes:
            [
                "Messaging.Preferences.View",
                "Messaging.Preferences.Manage",
                "Messaging.Messages.View",
            ]),
    ];
}
