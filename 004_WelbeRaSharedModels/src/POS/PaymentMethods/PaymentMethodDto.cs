/*
 * Payment method settings as returned to clients, plus the update request. The update request
 * inherits its fields from CreatePaymentMethodRequest and adds the Id of the method to change.
 */
using WelbeRa.Shared.Models.Base;
using WelbeRa.Shared.Models.POS.Payments;
using System;

namespace WelbeRa.Shared.Models.POS.PaymentMethods;

public class PaymentMethodDto : AuditableDto
{
    /// <summary>
    /// The null! initializer only silences nullable warnings, so the value stays null until it is
    /// set.
    /// </summary>
    public string Name { get; set; } = null!;

    public string Code { get; set; } = null!;

    public string? Description { get; set; }

    public bool IsActive { get; set; }

    public bool RequiresApproval { get; set; }

    public bool AllowPartialPayment { get; set; }

    public decimal? MinimumAmount { get; set; }

    public decimal? MaximumAmount { get; set; }

    public bool IsDefault { get; set; } = false;

    public int DisplayOrder { get; set; } = 0;
}

public class UpdatePaymentMethodRequest : CreatePaymentMethodRequest
{
    public Guid Id { get; set; }
}
