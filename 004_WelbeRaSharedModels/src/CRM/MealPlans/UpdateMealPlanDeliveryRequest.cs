using WelbeRa.Shared.Models.POS.CustomerAddresses;

namespace WelbeRa.Shared.Models.CRM.MealPlans;

/// <summary>Used when a customer who purchased as a dining-only subscription later requests delivery — converts the active subscription without requiring a new purchase.</summary>
public class UpdateMealPlanDeliveryRequest
{
    /// <summary>
    /// Setting every flag to false converts the subscription back to dining only.
    /// </summary>
    public bool DeliverBreakfast { get; set; }
    public bool DeliverLunch { get; set; }
    public bool DeliverDinner { get; set; }
    public decimal DeliveryFee { get; set; }

    /// <summary>Must be set when at least one deliver* flag is true. Existing saved address wins over <see cref="NewDeliveryAddress"/> when both are supplied.</summary>
    public Guid? DeliveryAddressId { get; set; }

    /// <summary>
    /// Used only when DeliveryAddressId is not supplied.
    /// </summary>
    public CreateCustomerAddressRequest? NewDeliveryAddress { get; set; }
}
