using WelbeRa.Shared.Models.Base;

namespace WelbeRa.Shared.Models.Inventory.ProductionOrders;

public record CompleteProductionOrderRequest
{
    public Guid Id { get; init; }
    public decimal ActualQuantity { get; init; }

    /// <summary>Accounting date for stock movements. Defaults to today if null.</summary>
    public DateTime? ProducedOn { get; init; }

    /// <summary>
    /// Defaults to an empty list, never null.
    /// </summary>
    public List<ProductionOrderInputActual> Inputs { get; init; } = [];

    /// <summary>Optional notes to append to the production order on completion.</summary>
    public string? Notes { get; init; }
}

public record ProductionOrderInputActual
{
    public Guid InputId { get; init; }
    public decimal ActualQuantity { get; init; }
}
