/*
 * Request for a guest token, carrying only an optional device fingerprint.
 */
using System.ComponentModel.DataAnnotations;

namespace WelbeRa.Shared.Models.POS.PublicOrdering;

public class IssueGuestTokenRequest
{
    public string? DeviceFingerprint { get; set; }
}
