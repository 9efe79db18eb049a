/*
 * Shapes tip data sent between client and server. It covers single tips as stored and as created,
 * and daily or per-shift pools shared among employees. It also covers requests to split a pool,
 * and totals by day and by employee. CreateTipDto is the input form of TipDto, leaving out the id,
 * the original amount and the distribution fields. DistributeTipsDto names a pool and gives points
 * or hours for each employee. TipPoolDistributionDto holds one employee's share with those inputs
 * plus an amount, a percentage and payout state.
 */
using WelbeRa.Shared.Contracts.Enums.POS;

namespace WelbeRa.Shared.Models.POS.Tips;

public class TipDto
{
    public Guid Id { get; set; }
    public Guid BranchId { get; set; }
    public Guid OrderId { get; set; }
    public Guid? PaymentId { get; set; }
    public Guid? EmployeeId { get; set; }
    public decimal Amount { get; set; }
    /// <summary>
    /// OriginalAmount is kept beside Amount so the two can differ; CreateTipDto has no such field,
    /// so it is never sent on creation.
    /// </summary>
    public decimal OriginalAmount { get; set; }
    public bool IsCardTip { get; set; }
    /// <summary>
    /// Defaults to an empty string, so a tip without a method carries "" rather than null.
    /// </summary>
    public string TipMethod { get; set; } = string.Empty;
    public TipDistributionType DistributionType { get; set; }
    public bool IsDistributed { get; set; }
    public DateTime? DistributedAt { get; set; }
    public Guid? TipPoolId { get; set; }
    public DateTime TipDate { get; set; }
    public Guid? ShiftId { get; set; }
    public string? Notes { get; set; }
}

public class CreateTipDto
{
    public Guid BranchId { get; set; }
    public Guid OrderId { get; set; }
    public Guid? PaymentId { get; set; }
    public Guid? EmployeeId { get; set; }
    public decimal Amount { get; set; }
    public bool IsCardTip { get; set; }
    public string TipMethod { get; set; } = string.Empty;
    public TipDistributionType DistributionType { get; set; }
    public Guid? ShiftId { get; set; }
    public string? Notes { get; set; }
}

public class TipPoolDto
{
    public Guid Id { get; set; }
    public Guid BranchId { get; set; }
    public DateTime PoolDate { get; set; }
    public Guid? ShiftId { get; set; }
    public decimal TotalAmount { get; set; }
    public decimal DistributedAmount { get; set; }
    /// <summary>
    /// Total, distributed and remaining are three separate values; nothing here keeps Remaining
    /// equal to Total minus Distributed (100, 60 and 40 agree only if the sender made them so).
    /// </summary>
    public decimal RemainingAmount { get; set; }
    public bool IsClosed { get; set; }
    public DateTime? ClosedAt { get; set; }
    public string? Notes { get; set; }
    public List<TipPoolDistributionDto> Distributions { get; set; } = [];
}

public class TipPoolDistributionDto
{
    public Guid Id { get; set; }
    public Guid TipPoolId { get; set; }
    public Guid BranchId { get; set; }
    public Guid EmployeeId { get; set; }
    public decimal Amount { get; set; }
    /// <summary>
    /// Points and HoursWorked are both nullable, so a share may carry either, both or neither.
    /// </summary>
    public decimal? Points { get; set; }
    public decimal? HoursWorked { get; set; }
    public decimal Percentage { get; set; }
    public bool IsPaidOut { get; set; }
    public DateTime? PaidOutAt { get; set; }
    public string? PayoutMethod { get; set; }
    public string? Notes { get; set; }
}

public class DistributeTipsDto
{
    public Guid TipPoolId { get; set; }
    public List<EmployeeDistributionDto> Distributions { get; set; } = [];
}

public class EmployeeDistributionDto
{
    public Guid EmployeeId { get; set; }
    /// <summary>
    /// Either input may be null; the request does not say which one a split must use.
    /// </summary>
    public decimal? Points { get; set; }
    public decimal? HoursWorked { get; set; }
    public string? Notes { get; set; }
}

public class TipSummaryDto
{
    public DateTime Date { get; set; }
    public decimal TotalTips { get; set; }
    public decimal CardTips { get; set; }
    public decimal CashTips { get; set; }
    public decimal DistributedTips { get; set; }
    public decimal UndistributedTips { get; set; }
    public int TipCount { get; set; }
}

public class EmployeeTipSummaryDto
{
    public Guid EmployeeId { get; set; }
    public string EmployeeName { get; set; } = string.Empty;
    public decimal DirectTips { get; set; }
    public decimal PooledTips { get; set; }
    public decimal TotalTips { get; set; }
    public decimal UnpaidTips { get; set; }
}
