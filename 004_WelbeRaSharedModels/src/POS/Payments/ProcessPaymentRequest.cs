/*
 * Request bodies to record a processor's result on a payment, and to update a payment. The update
 * request reuses every CreatePaymentRequest field and adds the payment's Id.
 */
using System;

namespace WelbeRa.Shared.Models.POS.Payments;

public class ProcessPaymentRequest
{
    public string ProcessorTransactionId { get; set; } = string.Empty;

    public string? AuthorizationCode { get; set; }

    public string? ProcessorResponseCode { get; set; }

    public string? ProcessorResponseMessage { get; set; }

    /// <summary>
    /// Optional tenant slug, kept for back-compat.
    /// </summary>
    public string? TenantId { get; set; }
}

public class UpdatePaymentRequest : CreatePaymentRequest
{
    public Guid Id { get; set; }
}
