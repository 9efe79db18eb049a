/*
 * Payment states numbered implicitly from zero, so Pending is the default value.
 */
namespace WelbeRa.Shared.Models.POS.Payments;

public enum PaymentStatusDto
{
    Pending,
    Completed,
    Failed,
    Voided,
    Refunded
}
