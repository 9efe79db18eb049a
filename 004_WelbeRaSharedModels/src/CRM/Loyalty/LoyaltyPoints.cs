/*
 * Request and result shapes for loyalty point operations: awarding, adjusting, bonus awards,
 * expiry lookup and the points an order total would earn. All point values are whole ints.
 */
namespace WelbeRa.Shared.Models.CRM.Loyalty;

public class AwardPointsRequest
{
    public Guid CustomerId { get; set; }
    public int Points { get; set; }
    public string? Reason { get; set; }
    public string? ReferenceNumber { get; set; }
}

public class AdjustPointsRequest
{
    public Guid CustomerId { get; set; }
    /// <summary>
    /// A signed int, so an adjustment can carry a negative value. No sign rule is enforced here.
    /// </summary>
    public int Points { get; set; }
    public string? Reason { get; set; }
    public string? ReferenceNumber { get; set; }
}

/// <summary>
/// Unlike the award and adjust requests, the bonus request has no ReferenceNumber.
/// </summary>
public class AwardBonusPointsRequest
{
    public Guid CustomerId { get; set; }
    public int Points { get; set; }
    public string? Reason { get; set; }
}

public class PointsExpiryInfoDto
{
    public Guid CustomerId { get; set; }
    public int PointsExpiringSoon { get; set; }
    public DateTime? NextExpiryDate { get; set; }
    public int DaysUntilExpiry { get; set; }
}

public class PointsCalculationResult
{
    public decimal OrderTotal { get; set; }
    public int PointsToEarn { get; set; }
    public decimal PointsPerCurrencyUnit { get; set; }
}
