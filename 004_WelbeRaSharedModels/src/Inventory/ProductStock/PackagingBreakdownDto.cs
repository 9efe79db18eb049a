/*
 * Shapes a packaging breakdown for stock: a base-unit total plus package entries in a string-keyed
 * dictionary, and a summary with package-type counts, a loose-stock flag and the entries as a
 * list. Values are stored as assigned, and nothing here computes them.
 */
namespace WelbeRa.Shared.Models.Inventory.ProductStock;

public class PackagingBreakdownDto
{
    public decimal TotalQuantityInBaseUOM { get; set; }
    /// <summary>
    /// Starts as an empty dictionary, so callers can add entries without a null check.
    /// </summary>
    public Dictionary<string, PackageInfoDto> Packages { get; set; } = [];
}

public class PackageInfoDto
{
    public string UOMCode { get; set; } = null!;
    public string UOMName { get; set; } = null!;
    public decimal Quantity { get; set; }
    public decimal ConversionFactor { get; set; }
    public string? Status { get; set; }
    public decimal QuantityInBaseUOM { get; set; }
}

public class PackageStatusSummaryDto
{
    public int TotalPackageTypes { get; set; }
    public int SealedPackageTypes { get; set; }
    public int OpenedPackageTypes { get; set; }
    public bool HasLooseStock { get; set; }
    public List<PackageInfoDto> Breakdown { get; set; } = [];
}
