/*
 * Phone number and the one-time code submitted to verify it.
 */
using System.ComponentModel.DataAnnotations;

namespace WelbeRa.Shared.Models.POS.PublicOrdering;

public sealed class VerifyOtpRequest
{
    public string Phone { get; set; } = null!;

    public string Code { get; set; } = null!;
}
