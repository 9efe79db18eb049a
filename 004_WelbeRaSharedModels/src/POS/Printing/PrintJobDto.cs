/*
 * Data shapes for print jobs. PrintJobDto reports a queued job's printer, kind, status, timing and
 * retry counters, and three request types ask for a generic job, a receipt for an order, or a
 * kitchen ticket for an order. Only the generic request carries printable Content; the receipt and
 * ticket requests name an order instead.
 */
using WelbeRa.Shared.Contracts.Enums.POS;
using WelbeRa.Shared.Models.Base;

namespace WelbeRa.Shared.Models.POS.Printing;

public class PrintJobDto : AuditableDto
{
    public Guid PrinterId { get; set; }
    public string? PrinterName { get; set; }
    public Guid BranchId { get; set; }

    public PrintJobType JobType { get; set; }
    public PrintJobStatus Status { get; set; }

    public Guid? ReferenceId { get; set; }
    public string? ReferenceType { get; set; }
    public int Copies { get; set; }
    public int Priority { get; set; }

    public DateTime QueuedAt { get; set; }
    /// <summary>
    /// Nullable, unlike QueuedAt, so a job with no start or completion time can carry none.
    /// </summary>
    public DateTime? StartedAt { get; set; }
    public DateTime? CompletedAt { get; set; }
    public int RetryCount { get; set; }
    public int MaxRetries { get; set; }
    public string? ErrorMessage { get; set; }
}

public class CreatePrintJobRequest
{
    public Guid PrinterId { get; set; }
    public Guid BranchId { get; set; }
    public PrintJobType JobType { get; set; }
    public string Content { get; set; } = null!;
    public int Copies { get; set; } = 1;
    public int Priority { get; set; }
    public Guid? ReferenceId { get; set; }
    public string? ReferenceType { get; set; }
    /// <summary>
    /// If the body omits them, MaxRetries stays at 3 and Copies stays at 1.
    /// </summary>
    public int MaxRetries { get; set; } = 3;
}

public class PrintReceiptRequest
{
    public Guid OrderId { get; set; }
    /// <summary>
    /// Optional here, unlike PrinterId on CreatePrintJobRequest, so a receipt request may omit the
    /// printer.
    /// </summary>
    public Guid? PrinterId { get; set; }
    public int Copies { get; set; } = 1;
    public bool OpenCashDrawer { get; set; }
    public bool IncludeTip { get; set; } = true;
}

public class PrintKitchenTicketRequest
{
    public Guid OrderId { get; set; }
    public Guid? KitchenStationId { get; set; }
    public int Copies { get; set; } = 1;
    public int Priority { get; set; }
}
