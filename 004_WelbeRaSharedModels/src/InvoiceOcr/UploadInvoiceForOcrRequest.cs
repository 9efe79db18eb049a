/*
 * Upload options: TargetType is Both unless set, and a warehouse is optional.
 */
using WelbeRa.Shared.Contracts.Enums.Common;

namespace WelbeRa.Shared.Models.InvoiceOcr;

public class UploadInvoiceForOcrRequest
{
    public InvoiceOcrTargetType TargetType { get; set; } = InvoiceOcrTargetType.Both;
    public Guid? WarehouseId { get; set; }
}
