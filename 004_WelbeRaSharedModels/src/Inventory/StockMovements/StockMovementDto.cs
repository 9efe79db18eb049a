using WelbeRa.Shared.Models.Base;
using System;
using System.Collections.Generic;

namespace WelbeRa.Shared.Models.Inventory.StockMovements
{
    /// <summary>
    /// Read model for one stock movement, carrying names and codes alongside ids so a list can
    /// render without further lookups. Quantity, UnitPrice and TotalValue are set by the producer;
    /// nothing here recomputes TotalValue from the other two.
    /// </summary>
    public class StockMovementDto : AuditableDto
    {
        public Guid ProductId { get; set; }
        public Guid? ProductVariantId { get; set; }
        public string ProductName { get; set; }
        public string ProductCode { get; set; }

        public Guid? WarehouseId { get; set; }
        public string WarehouseName { get; set; }

        public Guid? SourceWarehouseId { get; set; }
        public string SourceWarehouseName { get; set; }

        public Guid UnitOfMeasureId { get; set; }
        public string UnitOfMeasureName { get; set; }
        public string UnitOfMeasureCode { get; set; }

        public decimal Quantity { get; set; }
        public decimal UnitPrice { get; set; }
        public decimal TotalValue { get; set; }
        
        /// <summary>
        /// Null when the producer did not record a running balance, so callers must not treat null
        /// as zero stock.
        /// </summary>
        public decimal? BalanceAfter { get; set; }
        
        /// <summary>
        /// Average cost after this movement (for FIFO/WeightedAverage tracking)
        /// </summary>
        public decimal? AverageCostAfter { get; set; }

        /// <summary>
        /// Plain int rather than an enum, so MovementTypeDisplay is the only readable form on this
        /// contract and must be kept in step with it.
        /// </summary>
        public int MovementType { get; set; }
        public string MovementTypeDisplay { get; set; }
        public string Reference { get; set; }
        public string Notes { get; set; }
        public DateTime MovementDate { get; set; }
        
        // Batch information
        public Guid? BatchId { get; set; }
        public string BatchNumber { get; set; }
    }

    /// <summary>
    /// Stock receipt input. It has no validation attributes, so zero or negative Quantity and
    /// UnitPrice are not rejected by model binding.
    /// </summary>
    public class ReceiveStockRequest
    {
        public Guid ProductId { get; set; }
        public Guid WarehouseId { get; set; }
        
        /// <summary>
        /// Optional - specify a specific bin for stock receipt.
        /// Bin must belong to the same warehouse.
        /// </summary>
        public Guid? BinId { get; set; }
        public Guid UnitOfMeasureId { get; set; }
        public decimal Quantity { get; set; }
        public decimal UnitPrice { get; set; }
        public string? Reference { get; set; }
        public string? Notes { get; set; }
        public DateTime? MovementDate { get; set; }
        
        // Batch information (optional)
        public Guid? BatchId { get; set; }
        
        // Partial stock entry - for variant-tracked products with different sell UOMs
        public bool UseCustomBreakdown { get; set; }
        /// <summary>
        /// Only meaningful alongside UseCustomBreakdown; keys are strings and are not checked
        /// against any UOM list here.
        /// </summary>
        public Dictionary<string, decimal>? CustomBreakdown { get; set; }
    }

    /// <summary>
    /// Issue input carries no unit of measure or batch, unlike receipts, so the quantity is taken
    /// in whatever unit the consumer assumes.
    /// </summary>
    public class IssueStockRequest
    {
        public Guid ProductId { get; set; }
        public Guid WarehouseId { get; set; }
        public decimal Quantity { get; set; }
        public string? Reference { get; set; }
        public string? Notes { get; set; }
        public DateTime? MovementDate { get; set; }
    }

    /// <summary>
    /// Adjustment is keyed by ProductVariantId rather than ProductId, unlike the other movement
    /// requests.
    /// </summary>
    public class AdjustStockRequest
    {
        /// <summary>
        /// ProductVariant to adjust
        /// </summary>
        public Guid ProductVariantId { get; set; }
        
        public Guid WarehouseId { get; set; }
        
        /// <summary>
        /// Optional - specify a batch ID to adjust stock in a specific batch.
        /// If not provided with EnableBatchTracking=true, adjustment affects FIFO stock (no batch).
        /// </summary>
        public Guid? BatchId { get; set; }
        
        /// <summary>
        /// Signed delta, not a target level; with NewBreakdown present it is the total equivalent
        /// of the breakdown, as the example below shows.
        /// </summary>
        public decimal AdjustmentQuantity { get; set; }
        public string? Reason { get; set; }
        public string? Notes { get; set; }
        public DateTime? MovementDate { get; set; }
        
        /// <summary>
        /// UOM breakdown for partial stock entry. 
        /// When provided, AdjustmentQuantity is the total equivalent and this specifies the actual units in each UOM.
        /// Example: { "BOX": 10, "CRATE": 0 } means 10 boxes with 0 crates, total = 10 * unitsPerBox
        /// </summary>
        public Dictionary<string, decimal>? NewBreakdown { get; set; }
    }

    /// <summary>
    /// Request to open a package for sub-unit sales.
    /// Converts full packages to loose stock at base UOM (Unit).
    /// </summary>
    public class OpenPackageRequest
    {
        /// <summary>
        /// PackageCount defaults to 1, and being an int it allows only whole packages; zero or
        /// negative values are not rejected here.
        /// </summary>
        public Guid ProductId { get; set; }
        public Guid WarehouseId { get; set; }
        
        /// <summary>
        /// Number of packages to open (e.g., 1 Box)
        /// </summary>
        public int PackageCount { get; set; } = 1;

        /// <summary>
        /// The UOM code of the package to open. 
        /// Must be a packaging UOM (e.g. BOX, CARTON). 
        /// If null, defaults to the Smallest Sell Unit (legacy behaviour).
        /// </summary>
        public string? PackageUOMCode { get; set; }

        public string? Notes { get; set; }
    }

    /// <summary>
    /// Reason is non-nullable by type but carries no Required attribute, so an absent reason binds
    /// as null.
    /// </summary>
    public class ReverseStockMovementRequest
    {
        public Guid MovementId { get; set; }
        public string Reason { get; set; }
    }

    /// <summary>
    /// Request to transfer stock between two warehouses
    /// </summary>
    public class TransferStockRequest
    {
        /// <summary>
        /// Product to transfer
        /// </summary>
        public Guid ProductId { get; set; }
        
        /// <summary>
        /// Source warehouse to transfer from
        /// </summary>
        public Guid SourceWarehouseId { get; set; }
        
        /// <summary>
        /// Destination warehouse to transfer to
        /// </summary>
        public Guid DestinationWarehouseId { get; set; }
        
        /// <summary>
        /// Quantity to transfer
        /// </summary>
        public decimal Quantity { get; set; }
        
        /// <summary>
        /// Optional reference number for the transfer
        /// </summary>
        public string? Reference { get; set; }
        
        /// <summary>
        /// Optional notes about the transfer
        /// </summary>
        public string? Notes { get; set; }
        
        /// <summary>
        /// Optional movement date (defaults to current date)
        /// </summary>
        public DateTime? MovementDate { get; set; }
    }

    /// <summary>
    /// Request to update an existing stock movement
    /// </summary>
    /// <remarks>
    /// If the movement has already been reconciled, updating will:
    /// 1. Mark the movement as UNRECONCILED
    /// 2. Delete existing reconciliation records
    /// 3. Recalculate stock from ALL movements
    /// 4. Require re-reconciliation before expense posting
    /// This maintains financial integrity by forcing re-validation after changes.
    /// </remarks>
    public class UpdateStockMovementRequest
    {
        /// <summary>
        /// ID of the movement to update
        /// </summary>
        public Guid Id { get; set; }
        
        /// <summary>
        /// Product for this movement (can be changed)
        /// </summary>
        public Guid ProductId { get; set; }
        
        /// <summary>
        /// Warehouse for receipt/adjustment (required for those types)
        /// </summary>
        public Guid? WarehouseId { get; set; }
        
        /// <summary>
        /// Source warehouse for transfers (required for Transfer type)
        /// </summary>
        public Guid? SourceWarehouseId { get; set; }
        
        /// <summary>
        /// Unit of measure for quantity
        /// </summary>
        public Guid UnitOfMeasureId { get; set; }
        
        /// <summary>
        /// Quantity (positive for receipt/adjustment-increase, negative for issue/adjustment-decrease)
        /// </summary>
        public decimal Quantity { get; set; }
        
        /// <summary>
        /// Unit price for cost calculation
        /// </summary>
        public decimal UnitPrice { get; set; }
        
        /// <summary>
        /// Movement type (Receipt, Issue, Adjustment)
        /// </summary>
        public int MovementType { get; set; }
        
        /// <summary>
        /// Reference number (e.g., PO number, invoice)
        /// </summary>
        public string? Reference { get; set; }
        
        /// <summary>
        /// Additional notes about this movement
        /// </summary>
        public string? Notes { get; set; }
        
        /// <summary>
        /// Movement date (defaults to current UTC date if not specified)
        /// </summary>
        public DateTime? MovementDate { get; set; }
        
        /// <summary>
        /// Batch ID for batch tracking (optional)
        /// </summary>
        public Guid? BatchId { get; set; }
    }
}
