/*
 * Describes a printer configured for a branch, plus the request shapes that create or edit one. A
 * connection is given by a free-form ConnectionType string together with IpAddress and Port,
 * LocalPrinterName or BluetoothAddress. A printer can be tied to an optional KitchenStationId, and
 * it has ESC/POS cut and cash-drawer flags. Neither request carries BluetoothAddress.
 * UpdatePrinterRequest also has no BranchId, so this shape cannot move a printer to another
 * branch.
 */
using WelbeRa.Shared.Contracts.Enums.POS;
using WelbeRa.Shared.Models.Base;

namespace WelbeRa.Shared.Models.POS.Printing;

public class PrinterDto : AuditableDto
{
    public string Name { get; set; } = null!;
    public string? Description { get; set; }
    public Guid BranchId { get; set; }

    public PrinterType PrinterType { get; set; }
    public bool IsActive { get; set; }
    public bool IsDefault { get; set; }
    public int DisplayOrder { get; set; }

    // Connection
    public string ConnectionType { get; set; } = "Network";
    public string? IpAddress { get; set; }
    public int? Port { get; set; }
    public string? LocalPrinterName { get; set; }
    public string? BluetoothAddress { get; set; }

    // Print settings
    public int PaperWidth { get; set; }
    public int DefaultCopies { get; set; }

    // Kitchen routing
    public Guid? KitchenStationId { get; set; }
    /// <summary>
    /// Display name paired with KitchenStationId; the request shapes carry only the id.
    /// </summary>
    public string? KitchenStationName { get; set; }

    // ESC/POS options
    public bool AutoCut { get; set; }
    public bool OpenCashDrawer { get; set; }

    // Status
    public DateTime? LastUsedAt { get; set; }
    public string? LastError { get; set; }
}

public class CreatePrinterRequest
{
    public string Name { get; set; } = null!;
    public string? Description { get; set; }
    public Guid BranchId { get; set; }
    public PrinterType PrinterType { get; set; }
    /// <summary>
    /// If the body omits them, create starts with IsActive true, ConnectionType Network, Port 9100,
    /// PaperWidth 80, DefaultCopies 1 and AutoCut true.
    /// </summary>
    public bool IsActive { get; set; } = true;
    public bool IsDefault { get; set; }
    public int DisplayOrder { get; set; }

    public string ConnectionType { get; set; } = "Network";
    public string? IpAddress { get; set; }
    /// <summary>
    /// Port is nullable but preset, so only an explicit null in the body leaves it empty.
    /// </summary>
    public int? Port { get; set; } = 9100;
    public string? LocalPrinterName { get; set; }

    public int PaperWidth { get; set; } = 80;
    public int DefaultCopies { get; set; } = 1;
    public Guid? KitchenStationId { get; set; }
    public bool AutoCut { get; set; } = true;
    public bool OpenCashDrawer { get; set; }
}

/// <summary>
/// Unlike the create request, no numeric or flag field here has an initializer. A field omitted
/// from the body arrives as 0, false or null; only ConnectionType falls back, to Network.
/// </summary>
public class UpdatePrinterRequest
{
    public string Name { get; set; } = null!;
    public string? Description { get; set; }
    public PrinterType PrinterType { get; set; }
    public bool IsActive { get; set; }
    public bool IsDefault { get; set; }
    public int DisplayOrder { get; set; }

    public string ConnectionType { get; set; } = "Network";
    public string? IpAddress { get; set; }
    public int? Port { get; set; }
    public string? LocalPrinterName { get; set; }

    public int PaperWidth { get; set; }
    public int DefaultCopies { get; set; }
    public Guid? KitchenStationId { get; set; }
    public bool AutoCut { get; set; }
    public bool OpenCashDrawer { get; set; }
}
