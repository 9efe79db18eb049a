using WelbeRa.Shared.Models.POS.Orders;
using System;

namespace WelbeRa.Shared.Models.POS.Payments;

/// <summary>
/// Base for UpdatePaymentRequest, so a field added here is also accepted on update.
/// </summary>
public class CreatePaymentRequest
{
    /// <summary>
    /// Tenant slug (e.g. "demo"). Optional; kept for back-compat with older clients.
    /// </summary>
    public string? TenantId { get; set; }
    public Guid OrderId { get; set; }

    public Guid PaymentMethodId { get; set; }
    /// <summary>
    /// Amount is a plain decimal with no sign or range check in this contract.
    /// </summary>
    public decimal Amount { get; set; }
    public string ReferenceNumber { get; set; } = string.Empty;
    public string? Notes { get; set; }
}
