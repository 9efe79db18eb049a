/*
 * A payment as returned to clients, with processor outcome fields and a voided flag added to
 * AuditableDto's audit data.
 */
using WelbeRa.Shared.Models.Base;
using WelbeRa.Shared.Models.POS.Orders;
using System;

namespace WelbeRa.Shared.Models.POS.Payments;

public class PaymentDto : AuditableDto
{
    public Guid OrderId { get; set; }
    /// <summary>
    /// An int here while the order's OrderNumber is a string, so copying between the two needs a
    /// conversion.
    /// </summary>
    public int OrderNumber { get; set; }
    public Guid PaymentMethodId { get; set; }
    public string PaymentMethodName { get; set; } = string.Empty;
    public decimal Amount { get; set; }
    public string ReferenceNumber { get; set; } = string.Empty;
    public string Notes { get; set; }
    public PaymentStatusDto Status { get; set; }
    public DateTime PaymentDate { get; set; }
    public string? ProcessorTransactionId { get; set; }
    public string? AuthorizationCode { get; set; }
    public DateTime? ProcessedOn { get; set; }
    public string? ProcessorResponseCode { get; set; }
    public string? ProcessorResponseMessage { get; set; }
    public bool IsVoided { get; set; }
}
