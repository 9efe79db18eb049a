namespace WelbeRa.Shared.Contracts.Enums.Messaging;

/// <summary>The business event a message template sends for; formatted into routes by name.</summary>
public enum MessagePurpose
{
    OrderConfirmed,
    PaymentReceipt,
    OutForDelivery,
    OrderReady
}
