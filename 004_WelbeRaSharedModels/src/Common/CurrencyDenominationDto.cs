/*
 * Describes one cash denomination of a currency: its face value, its kind, a display position and
 * an optional label.
 */
using WelbeRa.Shared.Contracts.Enums.Common;

namespace WelbeRa.Shared.Models.Common;

public class CurrencyDenominationDto
{
    public Guid Id { get; set; }
    public string CurrencyCode { get; set; } = null!;
    public decimal Value { get; set; }
    public DenominationType Type { get; set; }
    public int DisplayOrder { get; set; }
    public string? Label { get; set; }
}
