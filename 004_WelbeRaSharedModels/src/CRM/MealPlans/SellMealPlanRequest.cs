using WelbeRa.Shared.Contracts.Enums.POS;
using WelbeRa.Shared.Models.POS.CustomerAddresses;
using WelbeRa.Shared.Models.POS.Customers;

namespace WelbeRa.Shared.Models.CRM.MealPlans;

/// <summary>
/// Either CustomerId or NewCustomer identifies the buyer. No deliver flag set means a dining-only
/// subscription.
/// </summary>
public class SellMealPlanRequest
{
    /// <summary>When selling to an existing customer, supply <see cref="CustomerId"/>. Otherwise supply <see cref="NewCustomer"/>.</summary>
    public Guid? CustomerId { get; set; }

    /// <summary>Used when <see cref="CustomerId"/> is null — a new customer is created from this payload.</summary>
    public CreateCustomerRequest? NewCustomer { get; set; }

    public Guid MealPlanId { get; set; }

    /// <summary>Defaults to <c>DateTime.Today</c> when not supplied.</summary>
    public DateTime? StartDate { get; set; }

    public Guid BranchId { get; set; }

    public OrderSource Source { get; set; }

    public string? Notes { get; set; }

    // --- Delivery (empty/false = dining only, no delivery) ---

    public bool DeliverBreakfast { get; set; }
    /// <summary>
    /// Each flag is independent, so any mix of meal periods can be delivered.
    /// </summary>
    public bool DeliverLunch { get; set; }
    public bool DeliverDinner { get; set; }

    /// <summary>Flat daily delivery charge — staff can waive it.</summary>
    public decimal DeliveryFee { get; set; }

    /// <summary>Existing saved address. Wins over <see cref="NewDeliveryAddress"/> when both are supplied.</summary>
    public Guid? DeliveryAddressId { get; set; }

    /// <summary>Inline address creation — used when the customer doesn't have a matching address yet.</summary>
    public CreateCustomerAddressRequest? NewDeliveryAddress { get; set; }

    // --- Containers ---

    public bool IncludesContainers { get; set; }

    // --- Payment ---

    public SellMealPlanPaymentRequest Payment { get; set; } = null!;
}

/// <summary>
/// Payment details for the order created by the sale.
/// </summary>
public class SellMealPlanPaymentRequest
{
    public Guid PaymentMethodId { get; set; }

    /// <summary>Cash tendered; must be >= order total. Null for non-cash methods.</summary>
    public decimal? Amount { get; set; }

    /// <summary>
    /// Optional, for example to hold a card or transfer reference.
    /// </summary>
    public string? ReferenceNumber { get; set; }
}
